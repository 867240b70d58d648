/*
 * Drives a device with a motorized cover and a flat-panel light from the command line through
 * FlipFlatLib. The first argument is either a COM port number or "A", which only lists detected
 * devices. With a port, the program enumerates devices, picks the one whose ComPort matches,
 * connects with retries, and sets the cover and lamp capability flags from the product ID. Each
 * later argument is a command letter applied in order: some actions are sent at once, and the last
 * open, close, light-on or light-off choice is kept for a final wait that polls the device state.
 * Messages collect in one buffer printed to the console and another appended to FFLog.txt, and the
 * process returns -1 on any setup or command error and 0 otherwise.
 */
using System;

using FlipFlatLibrary;
using System.IO;

namespace RalvaLix
{
    class ffCommand
    {
        static int Main(string[] args)
        {
            // IsFlat means the device has a lamp and IsFlip means it has a motorized cover. Both
            // stay false until the product ID switch sets them, so an unrecognized ID rejects
            // every lamp and cover command.
            bool IsFlat = false;
            bool IsFlip = false;

            // countdown is reused by every wait loop below, and each loop reassigns it. After a
            // poll loop, a non-zero value means the awaited state arrived.
            int countdown = 30;
            // Command structure for ffCommand
            // AACmd <ComPort #> <variable number of command letters and values> Return Code

            String ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // With no arguments there is no port to use, so the program warns, pauses so the
            // message can be read, and exits with -1.
            if (args.Length == 0)
            {
                Console.WriteLine("WARNING No COM port\r\n specified or incorrect format.\r\n");
                // delay for 3 seconds
                for (; countdown != 0; countdown--)
                {
                    System.Threading.Thread.Sleep(100);
                }

                return (-1);
            }

            // This single library instance holds the whole session: the device list, the selected
            // DevIndex and ProdIDNum, the connection, and the state properties polled at the end.
            // Disconnect is called on it before exit on both the normal path and the command-error
            // path.
            FlipFlatLib ff = new FlipFlatLib();
            String Resp = String.Empty;
            // consoleText is printed to the console, and logText gathers everything that is appended
            // to the log file. silentText is printed only in silent mode.
            System.Text.StringBuilder consoleText = new System.Text.StringBuilder();
            System.Text.StringBuilder silentText = new System.Text.StringBuilder();
            System.Text.StringBuilder logText = new System.Text.StringBuilder();

            // Fail is appended to the buffers when every connection attempt returns false. It is
            // printed after the exception text when ConnectOnPort throws.
            String Fail = "WARNING Could not \r\nconnect to Minotro Product.\r\n";

            // SleepTime is the poll interval for the final state waits, so 30 polls give about 15
            // seconds and 6 polls about 3 seconds.
            int SleepTime = 500;

            Resp = "\r\nMinotro Astro Flip-Flat/Flat-Man Controller\r\n";
            consoleText.Append(Resp);
            logText.Append(Resp);
            Resp = String.Empty;

            DateTime dt = DateTime.Now;
            Resp = dt.ToString() + "\r\n";
            consoleText.Append(Resp);
            logText.Append(Resp);
            Resp = String.Empty;

            String cmdstr = String.Empty;
            String portNumber = String.Empty;
            int incnt = 0;
            int retry = 0;

            // Only a whole integer counts as a port. For example, "3" becomes COMPORT:3 and later
            // "COM3", while "A" and anything else fall into the else branch.
            bool success = Int32.TryParse(args[0], out incnt);

            if (success)
            {
                portNumber = args[0];
            }
            else
            {
                // "A" lists devices without connecting. "No Devices Found" appears only when
                // AaDevices is null, so an empty non-null list prints a count of 0 with no
                // entries.
                if (args[0].ToUpper() == "A")
                {
                    try
                    {
                        // An enumeration exception is printed but is not fatal; the listing then
                        // reads AaDevices as the library left it.
                        ff.popAADevListUsing(false);
                    }
                    catch (Exception e)
                    {
                        System.Console.Write(e.Message);
                    }

                    System.Text.StringBuilder LogStr = new System.Text.StringBuilder();
                    if (ff.AaDevices != null)
                    {
                        LogStr.Append(ff.AaDevices.Count.ToString() + " Minotro Device(s) Found:\n");
                        foreach (device d in ff.AaDevices)
                        {
                            LogStr.Append(d.AAProdIDName);
                            LogStr.Append(" on ");
                            LogStr.Append(d.ComPort);
                            LogStr.Append(",\n");
                        }
                    }
                    else
                    {
                        LogStr.Append("No Devices Found");
                    }
                    Resp = LogStr.ToString();
                    System.Console.WriteLine(Resp);

                    // delay for 3 seconds
                    for (countdown = 30; countdown != 0; countdown--)
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    return (0);
                }
                // Any other non-numeric first argument is rejected with -1, so command letters are
                // only read when a port comes first.
                Resp = args[0].ToString() + " WARNING No COM port specified \r\nor incorrect format.\r\n";
                Console.WriteLine(Resp);

                // delay for 3 seconds
                for (countdown = 30; countdown != 0; countdown--)
                {
                    System.Threading.Thread.Sleep(100);
                }

                return (-1);
            }

            consoleText.Append(Resp);
            logText.Append(Resp);
            Resp = String.Empty;

            Resp = "COMPORT:" + portNumber + "\r\n";
            consoleText.Append(Resp);
            logText.Append(Resp);
            Resp = String.Empty;

            try
            {
                // The device list is rebuilt for the port path with the same non-fatal exception
                // handling, and the lookup below depends on it.
                ff.popAADevListUsing(false);
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
            }

            // CPort is matched by exact string equality with each device's ComPort. An argument
            // like "03" yields "COM03" and matches only a device whose ComPort text is exactly
            // that.
            String CPort = "COM" + portNumber;
            bool gotCom = false;

            if (ff.AaDevices != null)
            {
                if (ff.AaDevices.Count != 0)
                {
                    // Every device is checked with no break, so if more than one entry reports the
                    // same port, the last one's DevIndex and ProdIDNum are kept.
                    foreach (device d in ff.AaDevices)
                    {
                        if (d.ComPort == CPort)
                        {
                            ff.DevIndex = d.DevIndex;
                            ff.ProdIDNum = d.AAProdIDNum;
                            gotCom = true;
                        }
                    }
                }
            }
            else
            {
                // A null list, for instance after enumeration threw, ends here with -1. A non-null
                // empty list instead reaches the gotCom check and reports that no device is on the
                // port.
                Resp = "No AA devices connected";
                System.Console.WriteLine(Resp);

                // delay for 3 seconds
                for (countdown = 30; countdown != 0; countdown--)
                {
                    System.Threading.Thread.Sleep(100);
                }

                return (-1);
            }
            if (!gotCom)
            {
                Resp = "No AA device on " + CPort;
                Console.WriteLine(Resp);

                // delay for 3 seconds
                for (countdown = 30; countdown != 0; countdown--)
                {
                    System.Threading.Thread.Sleep(100);
                }

                return (-1);
            }

            try
            {
                // Up to five attempts are made 100 ms apart. The assignment in the condition
                // stores each result in gotCom, so it is true only if an attempt succeeded. An
                // exception from any attempt ends the program with -1 without further retries.
                for (retry = 0; retry < 5; retry++)
                {
                    if (gotCom = ff.ConnectOnPort(ff.DevIndex))
                        break;

                    System.Threading.Thread.Sleep(100);
                    incnt++;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message + "\r\n\r\n" + Fail);

                // delay for 3 seconds
                for (countdown = 30; countdown != 0; countdown--)
                {
                    System.Threading.Thread.Sleep(100);
                }

                return (-1);
            }
            // After five false results, the header lines gathered so far are printed with Fail,
            // and nothing is written to the log file.
            if (!gotCom)
            {
                consoleText.Append(Fail);
                logText.Append(Fail);
                Console.Write(consoleText);

                // delay for 3 seconds
                for (countdown = 30; countdown != 0; countdown--)
                {
                    System.Threading.Thread.Sleep(100);
                }

                return (-1);
            }

            consoleText.Append(Resp);
            logText.Append(Resp);
            Resp = String.Empty;


            bool silence = false;

            // ProdIDNum is compared as a string: "99" enables both cover and lamp, "98" only the
            // cover, and "19", "10" or "15" only the lamp.
            switch (ff.ProdIDNum)
            {
                case "99": 
                    {
                        IsFlip = true;
                        IsFlat = true;
                        break;
                    }
                case "98":
                    {
                        IsFlip = true;
                        IsFlat = false;
                        break;
                    }
                case "19":
                case "10":
                case "15":
                    {
                        IsFlip = false;
                        IsFlat = true;
                        break;
                    }
                default:
                    {
                        // Resp is not appended here. It carries into the first pass of the
                        // argument loop, where args[0] is the numeric port; that pass skips the
                        // command switch and appends this message to both buffers.
                        Resp = "Device ID not recognized";
                    }
                    break;
            }

            String strcmd = String.Empty;
            String strval = String.Empty;

            int brightness = 0;
            // Every argument, args[0] included, is examined by its first character only, and
            // letters are case-insensitive through ToUpper. An argument starting with a digit is
            // skipped, so "3" and "3x" are both ignored here. Each pass then appends whatever Resp
            // holds and clears it.
            foreach (String arg in args)
            {
                try
                {

                    // An empty argument makes Substring throw, which goes to the catch below and
                    // ends the program with -1.
                    strcmd = arg.Substring(0, 1).ToUpper();
                    success = Int32.TryParse(strcmd, out incnt);    // check if port
                    if (!success)       // if not a port number, presumably correct command letter, continue
                    {
                        switch (strcmd)
                        {
                            // OpenCover and CloseCover are sent immediately for each letter, but
                            // only the last cover or light letter decides cmdstr. For example, "3
                            // O C" sends open then close, and the final wait polls for the cover
                            // closed.
                            case "O":       // Open
                                if (IsFlip)
                                {
                                    ff.OpenCover();
                                    cmdstr = "open";
                                }
                                else
                                {
                                    Resp = "This product is not motorized\r\n";
                                }
                                break;

                            case "C":       // Close
                                if (IsFlip)
                                {
                                    ff.CloseCover();
                                    cmdstr = "close";
                                }
                                else
                                {
                                    Resp = "This product is not motorized\r\n";
                                }
                                break;

                            // "L" sends nothing yet; the light is switched on in the lighton wait
                            // below, after the cover check. Any "B" in the same arguments
                            // therefore sets brightness before the lamp comes on.
                            case "L":       // Light On
                                if (IsFlat)
                                {
                                    cmdstr = "lighton";
                                }
                                else
                                {
                                    Resp = "This product does not have a lamp\r\n";
                                }
                                break;

                            // Unlike "L", TurnLightOff is sent right away, and the final wait only
                            // watches IsLightOn fall.
                            case "D":       // Dark
                                if (IsFlat)
                                {
                                    ff.TurnLightOff();
                                    cmdstr = "lightoff";
                                }
                                else
                                {
                                    Resp = "This product does not have a lamp\r\n";
                                }
                                break;

                            case "B":       // Set Brightness
                                if (IsFlat)
                                {
                                    // The value is the rest of the argument after the letter:
                                    // "B300" gives 300, which is clamped to 255, and "B-5" gives
                                    // 0. Convert.ToInt16 throws on text that is not a number, on
                                    // values outside -32768..32767, and on a bare "B" with an
                                    // empty value, and that exception ends the program with -1
                                    // through the catch.
                                    strval = arg.Substring(1, arg.Length - 1);

                                    brightness = Convert.ToInt16(strval);
                                    if (brightness > 255)
                                        brightness = 255;
                                    if (brightness < 0)
                                        brightness = 0;

                                    ff.Brightness = brightness;
                                    Resp = "Set brightness to (0-255): " + brightness.ToString() + "\r\n";
                                }
                                else
                                {
                                    Resp = "This product does not have a lamp\r\n";
                                }
                                break;

                            case "G":       // Get Brightness
                                if (IsFlat)
                                {
                                    // Reads ff.Brightness at the point this argument is reached,
                                    // so its place relative to a "B" matters.
                                    Resp = "Brightness is " + ff.Brightness + "\r\n";
                                }
                                else
                                {
                                    Resp = "This product does not have a lamp\r\n";
                                }
                                break;

                            case "V":       // Version
                                // ver is this program's assembly version, whereas "F" reports the
                                // device firmware through FwVersion.
                                Resp = "AACmd Version: " + ver + "\r\n";
                                break;

                            case "F":       // Firmware Version
                                Resp = "Firmware Version: " + ff.FwVersion + "\r\n";
                                break;

                            // silentText is never filled, so silent mode prints nothing here, and the log
                            // file is not written. The final Done, Timedout and Light messages are
                            // still printed.
                            case "S":       // Silent Mode to stream mem buffer responses
                                silence = true;
                                break;

                            case "P":       // ProdID
                                Resp = "ProductID: " + ff.ProdIDNum + "\r\n";
                                break;

                            case "A":       // Product list
                                    // AaDevices is non-null here because a null list already
                                    // exited before connecting, so its Count can be read directly.
                                    System.Text.StringBuilder LogStr = new System.Text.StringBuilder(ff.AaDevices.Count.ToString() + " Minotro Device(s) Found:\n");
                                    foreach (device d in ff.AaDevices)
                                    {
                                        LogStr.Append(d.AAProdIDName);
                                        LogStr.Append(" on ");
                                        LogStr.Append(d.ComPort);
                                        LogStr.Append(",\n");
                                    }
                                    Resp = LogStr.ToString();
                                break;

                            default:
                                Resp = strcmd + " Command not recognized\r\n";
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from a command disconnects, prints the message, waits and
                    // returns -1. The inner catch ensures that a failure during disconnect or
                    // output still reaches the return. The log file is not written on this path.
                    try
                    {
                        ff.Disconnect();
                        Console.WriteLine("WARNING\r\n" + e.Message + "\r\n");

                        // delay for 3 seconds
                        for (countdown = 30; countdown != 0; countdown--)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    catch (Exception) { }

                    return (-1);
                }

                // Resp is stored after each argument before the next one can overwrite it, so
                // every message produced along the way is kept in order.
                consoleText.Append(Resp);
                logText.Append(Resp);
                Resp = String.Empty;
            }

            if (silence)
                Console.Write(silentText);
            else
                Console.Write(consoleText);

            countdown = 0;

            // Only the last recorded action is acted on. Progress lines are printed unless silent,
            // but the outcome line is always printed. A timeout is reported, yet the exit code
            // stays 0.
            switch (cmdstr)
            {
                case "close":
                    {
                        Resp = "Closing Device.\r\n";
                        if (!silence)
                            Console.Write(Resp);
                        logText.Append(Resp);
                        Resp = String.Empty;
                        // Polls up to 30 times at SleepTime (500 ms), about 15 seconds. The
                        // counter is checked before each poll, so it only stays non-zero when the
                        // loop left because the cover reported closed.
                        for (countdown = 30; countdown != 0 && !ff.IsCoverClosed; countdown--)
                        {
                            System.Threading.Thread.Sleep(SleepTime);
                        }
                        if (countdown != 0)
                        {
                            Resp = "Device closed.\r\n";
                        }
                        else
                        {
                            Resp = "Timedout while closing.\r\n";
                        }
                        Console.Write(Resp);
                        logText.Append(Resp);
                        Resp = String.Empty;
                    }
                    break;

                case "open":
                    {
                        Resp = "Opening Device.\r\n";
                        if (!silence)
                            Console.Write(Resp);
                        logText.Append(Resp);
                        Resp = String.Empty;
                        // Uses the same 30 × 500 ms poll as the close case, this time waiting for
                        // IsCoverOpen.
                        for (countdown = 30; countdown != 0 && !ff.IsCoverOpen; countdown--)
                        {
                            System.Threading.Thread.Sleep(SleepTime);
                        }
                        if (countdown != 0)
                        {
                            Resp = "Device open.\r\n";
                        }
                        else
                        {
                            Resp = "Timedout while opening.\r\n";
                        }
                        Console.Write(Resp);
                        logText.Append(Resp);
                        Resp = String.Empty;
                    }
                    break;

                case "lighton":
                    {
                        Resp = "Turning on Light.\r\n";
                        if (!silence)
                            Console.Write(Resp);
                        logText.Append(Resp);
                        Resp = String.Empty;
                        // On a device with a cover, an open cover is closed first with the same
                        // 15-second wait. The light is switched on even if that wait times out.
                        // Without a cover, Resp is empty and nothing extra is printed.
                        if (IsFlip)
                        {
                            if (ff.IsCoverClosed)
                            {
                                Resp = "Device closed.\r\n";
                            }
                            else
                            {
                                Resp = "Device not closed.\r\n";
                                if (!silence)
                                    Console.Write(Resp);
                                logText.Append(Resp);
                                Resp = String.Empty;
                                ff.CloseCover();
                                Resp = "Closing Device.\r\n";
                                if (!silence)
                                    Console.Write(Resp);
                                logText.Append(Resp);
                                Resp = String.Empty;
                                for (countdown = 30; countdown != 0 && !ff.IsCoverClosed; countdown--)
                                {
                                    System.Threading.Thread.Sleep(SleepTime);
                                }
                                if (countdown != 0)
                                {
                                    Resp = "Device closed.\r\n";
                                }
                                else
                                {
                                    Resp = "Timedout while Closing.\r\n";
                                }
                            }
                        }
                        if (!silence)
                            Console.Write(Resp);
                        logText.Append(Resp);
                        // Brightness is read before TurnLightOn, and that value is what the
                        // success message reports.
                        int reportedBrightness = ff.Brightness;

                        ff.TurnLightOn();

                        // Six polls at 500 ms give the lamp about 3 seconds to report on.
                        for (countdown = 6; countdown != 0 && !ff.IsLightOn; countdown--)
                        {
                            System.Threading.Thread.Sleep(SleepTime);
                        }
                        if (countdown != 0)
                        {
                            Resp = "Light is on at brightness: " + reportedBrightness.ToString() + "\r\n";
                        }
                        else
                        {
                            Resp = "Timedout while waiting for light.\r\n";
                        }
                        Console.Write(Resp);
                        logText.Append(Resp);
                        Resp = String.Empty;
                    }
                    break;

                case "lightoff":
                    {
                        Resp = "Turning off light.\r\n";
                        if (!silence)
                            Console.Write(Resp);
                        logText.Append(Resp);
                        Resp = String.Empty;
                        // Polls while IsLightOn stays true, since the off command was already sent
                        // while parsing "D".
                        for (countdown = 6; countdown != 0 && ff.IsLightOn; countdown--)
                        {
                            System.Threading.Thread.Sleep(SleepTime);
                        }
                        if (countdown != 0)
                        {
                            Resp = "Light is off.\r\n";
                        }
                        else
                        {
                            Resp = "Timedout while waiting for light.\r\n";
                        }
                        Console.Write(Resp);
                        logText.Append(Resp);
                        Resp = String.Empty;
                    }
                    break;

                default:        // if nothing recognized we're done
                    break;

            }
            // The device is disconnected before the log write and the final pause, so it is
            // released even if writing FFLog.txt fails.
            ff.Disconnect();

            if (!silence)
            {
                // The log is appended to FFLog.txt in the current working directory.
                // FileMode.Append creates the file when absent, and any failure to open or write
                // is ignored, leaving the exit code unaffected. Closing the writer also closes its
                // FileStream.
                StreamWriter wlog = StreamWriter.Null;
                try
                {
                    FileStream fs = new FileStream("FFLog.txt", FileMode.Append);
                    wlog = new StreamWriter(fs);
                    wlog.Write(logText);
                    wlog.Close();
                }
                catch (Exception) { }
            }

            // In silent mode the program exits immediately without the reading pause.
            if (!silence)
            {
                // delay for 3 seconds to allow the display to be read
                for (countdown = 30; countdown != 0; countdown--)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

            // 0 is returned after any completed run, including timeouts, unrecognized commands and
            // an unrecognized product ID.
            return (0);
        }
    }
}
