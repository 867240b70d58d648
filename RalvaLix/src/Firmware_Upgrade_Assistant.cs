/*
 * Walks the user through replacing a device's firmware. It reads the installed version and COM
 * port from an ASCOM CoverCalibrator driver, then gets a hex file in one of two ways: by
 * downloading it into a per-user temp folder, or by letting the user pick one. It then flashes
 * that file with an external bootloader program. Either route leaves the hex path in
 * hexFileDestPath, enables Upload Now and disables the other source buttons. Uploading writes a
 * properties file, copies support files into the temp folder, pulses the serial line, runs the
 * bootloader and, on failure, shows its error output. uploadInProgress blocks closing the form
 * during that sequence, and fileIsDownloading blocks a second download.
 */
using ASCOM.DriverAccess;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace RalvaLix
{
    /// <summary>
    /// This form helps the user to download a new firmware hex file from the net (Optional) and then upgrade the firmware
    /// via the RS-232 serial port of the flip-flat.
    /// </summary>
    public partial class Firmware_Upgrade_Assistant : Form
    {
        /// <summary>
        /// Driver used only through Action calls: to read the port, version and product number, and
        /// to drop its connection.
        /// </summary>
        readonly CoverCalibrator Minotro;
        /// <summary>
        /// Port name as the driver reports it, such as COM3. It is written into the bootloader
        /// settings and opened directly by ResetMicro.
        /// </summary>
        private string COMPortName { get; set; }

        // ReSharper disable once InconsistentNaming
        private string TempFolder
        {
            // Recomputed on each read as the user's roaming application data folder plus a fixed
            // subfolder. It holds the downloaded hex file, the bootloader support files and the
            // properties file, and DeleteTempFiles removes it whole.
            get
            {
                string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                AppDataPath = Path.Combine(AppDataPath, "Minotro");
                return AppDataPath;
            }
        }

        private bool uploadInProgress = false;
        /// <summary>
        /// Set when a download starts and cleared by the completion handler. While it is set,
        /// AutoDownloadBtn_Click refuses to start another download.
        /// </summary>
        private volatile bool fileIsDownloading = false;
        /// <summary>
        /// Set only by UploadFirmware after the bootloader exits with code zero. UploadNowBtn_Click
        /// reads it to decide on the success message and cleanup.
        /// </summary>
        private bool uploadSuccess = false;

        /// <summary>
        /// Stays 0.0 when the driver's value is not a plain integer, so any remote or file version
        /// then compares as newer.
        /// </summary>
        private Version CurrentFirmwareVersion = new Version();

        // ReSharper disable once InconsistentNaming
        private string hexFileDestPath = string.Empty;
        // ReSharper disable once InconsistentNaming
        private string hexFileSourcePath = string.Empty;
        // ReSharper disable once InconsistentNaming
        private string hexFileName = string.Empty;

        /// <summary>
        /// Asked for the latest released version and its hex file URL: once on load for display,
        /// and again on each auto-download.
        /// </summary>
        readonly NewVersionChecker versionChecker = new NewVersionChecker();

        /// <summary>
        /// Reads the port name at once so the window title can show it. A failing driver call is
        /// ignored so the form still opens, and Load reads the port again.
        /// </summary>
        public Firmware_Upgrade_Assistant(CoverCalibrator minotro)
        {
            InitializeComponent();
            Minotro = minotro;
            try
            {
                COMPortName = minotro.Action("COMPort", string.Empty);
                Text = Text + " for Minotro on port: " + COMPortName;
            }
            catch { }
        }

        /// <summary>
        /// Reads version, product number and port from the driver, rejects unsupported products and
        /// ports, releases the driver's connection, then fills the version labels. The first block
        /// swallows its errors, while the second maps exceptions to messages and closes the form.
        /// </summary>
        private void Firmware_Upgrade_Assistant_Load(object sender, EventArgs e)
        {
            try
            {
                COMPortName = Minotro.Action("COMPort", string.Empty);

                try
                {
                    string firmVer = Minotro.Action("FirmwareVersion", string.Empty);
                    int x;
                    if (int.TryParse(firmVer, out x))
                    {
                        // Handle odd version cases.
                        firmVer += ".0";
                        firmVer = firmVer.Insert(2, ".");
                        firmVer = firmVer.Insert(1, ".");
                       
                        CurrentFirmwareVersion = new Version(firmVer);
                    }

                    if (int.TryParse(Minotro.Action("ProductNumber", string.Empty), out x))
                    {
                        // Product number 20 is refused, and the form closes before any port work.
                        if (x == 20)
                        {
                            MessageBox.Show("Cannot update XL2 with this tool.");
                            Close();
                            return;
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    // A failed version or product read only warns; the port check and disconnect
                    // below still run.
                    MessageBox.Show("Failed to read firmware version with error: " + ex.Message);
                }

                // Only single-digit ports pass: "COM9" has four characters, while "COM10" has five
                // and closes the form.
                if (COMPortName.Length > 4)
                {
                    MessageBox.Show(
                        "The Minotro bootloader can only work on COM Ports 1-9, received COM Port " +
                        COMPortName + ". See the manual for instructions on changing the COM Port number or contact Jalrobex Support.");
                    Close();
                    return;
                }

                // Asks the driver to drop its connection. This comes before ResetMicro and the
                // bootloader open the same port directly.
                Minotro.Action("ForceDisconnect", string.Empty);

            }
            catch { }

                // Shows the installed version and, if the checker reports one, the latest release.
                // A failed lookup leaves the placeholder dashes.
                try
            {
                CurrentFirmLBL.Text = CurrentFirmwareVersion.ToString();

                // Attempt to get the most recent release version.
                try
                {
                    System.Version latestVersion;
                    string hexFileURL;
                    if (versionChecker.GetLatestVersionInfo("MinotroFirmware", out latestVersion, out hexFileURL)) 
                        NewFirmLBL.Text = latestVersion.ToString();
                }
                catch { }

                Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                // The exception type picks the message, and every path ends by closing the form.
                if (ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(
                        "Unable to open the serial port. This may be because the port is already in use. Close the port before trying again.");
                    Close();
                    return;
                }
                if (ex is IOException)
                {
                    MessageBox.Show(
                        "Unable to open the serial port. This is likely because the set COM Port number is not currently attached to this system. Verify that the selected COM in the setup dialog exists.");
                    Close();
                    return;
                }
                MessageBox.Show(
                    "The program was unable to read a current firmware version from your device. It is likely that you have not selected the correct serial port or that you have a power/connection problem. If you are unable to resolve this please contact Jalrobex Support.",
                    "Unable to Connect");
                Close();
            }
        }

        /// <summary>
        /// Runs in two stages: a version lookup and comparison, then an existence check and an
        /// asynchronous download into the temp folder. WebClient_DownloadFileCompleted handles the
        /// download's end.
        /// </summary>
        private void AutoDownloadBtn_Click(object sender, EventArgs e)
        {
            EventLogger.LogMessage("Attempting to auto-download new firmware hex file...", TraceLevel.Info);
            if (fileIsDownloading)
            {
                EventLogger.LogMessage("A file is already downloading...", TraceLevel.Info);
                MessageBox.Show("A file is currently downloading. Please wait for the download to complete.", "Please Wait");
                return;
            }

            // The folder must exist before DownloadFileAsync writes into it.
            Directory.CreateDirectory(TempFolder);

            try
            {
                Cursor = Cursors.WaitCursor;
                string hexFileURL_from_server = string.Empty;
                if (!versionChecker.GetLatestVersionInfo("MinotroFirmware", out var remoteHexVers, out hexFileURL_from_server))
                {
                    EventLogger.LogMessage("Unable to obtain most recent firmware from web server", TraceLevel.Info);
                    MessageBox.Show(hexFileURL_from_server, "Unable to obtain most recent firmware from web server. Do you have an Internet connection?");
                    return;
                }

                EventLogger.LogMessage("Attempting to auto-download new firmware hex file...", TraceLevel.Error);
                // The server's URL becomes the source, and its last path segment names both the
                // local copy and the text shown after the download.
                hexFileSourcePath = hexFileURL_from_server;

                NewFirmLBL.Text = remoteHexVers.ToString();
                EventLogger.LogMessage("Web server reported latest firmware version is: " + remoteHexVers.ToString(), TraceLevel.Info);
                EventLogger.LogMessage("Web server reported path to hex file is: " + hexFileSourcePath, TraceLevel.Info);

                hexFileName = Path.GetFileName(hexFileSourcePath);

                if (CurrentFirmwareVersion.CompareTo(remoteHexVers) >= 0)
                {
                    if (MessageBox.Show("The firmware you have currently installed is already the latest version. Are you sure you want to continue?",
                        "Warning", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        Close();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogMessage("Firmware upgrade error: " + ex.ToString() + " " + ex.Message, TraceLevel.Error);
                MessageBox.Show("Firmware Version Check Error: " + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // The download target is the temp folder plus the URL's file name, so the later upload
            // and DeleteTempFiles both act on this copy.
            hexFileDestPath = Path.Combine(TempFolder, Path.GetFileName(hexFileSourcePath));
            try
            {
                Cursor = Cursors.WaitCursor;

                EventLogger.LogMessage("Attempting to download hex file.", TraceLevel.Info);
                using (WebClient CloudFile = new WebClient())
                {
                    try
                    {
                        // A HEAD request checks that the file exists without fetching it. A non-OK
                        // status is turned into an exception so it takes the same not-found path
                        // as a network failure, which closes the form.
                        WebRequest request = WebRequest.Create(hexFileSourcePath);
                        request.Method = "HEAD";
                        request.Credentials = CredentialCache.DefaultCredentials;
                        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                            if (response.StatusCode != HttpStatusCode.OK)
                                throw new FormatException();
                    }
                    catch (Exception ex)
                    {
                        EventLogger.LogMessage(ex);
                        MessageBox.Show("The auto-download file could not be found on the web server. Please contact Jalrobex technical support for the most recent hex file.", "Download Not Found");
                        Close();
                        return;
                    }

                    CloudFile.DownloadFileCompleted += WebClient_DownloadFileCompleted;
                    CloudFile.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                    // Returns at once; progress and completion arrive through the two handlers,
                    // which is why they are attached before this call.
                    CloudFile.DownloadFileAsync(new Uri(hexFileSourcePath), hexFileDestPath);

                    // The flag and progress widgets are set only after the download has started,
                    // so an earlier failure leaves the button usable for another try.
                    fileIsDownloading = true;
                    DownloadingLBL.Text = "Downloading...";
                    DownloadingLBL.Visible = true;
                    DownloadProgBar.Visible = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Firmware Auto-Download Error: " + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs 0 to 100, matching the bar's default range.
            DownloadProgBar.Value = e.ProgressPercentage;
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Failure or cancellation clears the flag so the user can retry, but leaves Upload Now
            // disabled. For a cancellation Error is null, so the message shows only its prefix.
            if (e.Error != null || e.Cancelled)
            {
                fileIsDownloading = false;
                DownloadingLBL.Text = "Download Failed!";
                MessageBox.Show("Firmware Auto-Download Error: " + e.Error?.Message);
                return;
            }
            // Shows a placeholder instead of the real path. The upload uses hexFileDestPath, and
            // this text only has to be non-empty for UploadNowBtn_Click's check.
            HexFilePathTB.Text = "(temporary location)/" + hexFileName;

            HexFilePathTB.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Italic);
            fileIsDownloading = false;
            DownloadingLBL.Text = "Download Complete!";
            UploadNowBtn.Enabled = true;
            // Disabling both sources fixes the chosen file for the life of this form.
            BrowseBtn.Enabled = false;
            AutoDownloadBtn.Enabled = false;

            Thread.Sleep(500);
        }

        /// <summary>
        /// Runs the whole flash synchronously on the UI thread in a fixed order: settings file,
        /// support files, serial reset, short pause, then the bootloader.
        /// </summary>
        private void UploadNowBtn_Click(object sender, EventArgs e)
        {
            txtInfo.Text = string.Empty;
            // Only a completed download or a Browse pick fills this box, so empty text means no
            // file has been chosen.
            if (HexFilePathTB.Text.Length == 0)
            {
                MessageBox.Show("You must select the path to the desired Hex file in order to perform upload.",
                    "File Path Error");
                return;
            }

            uploadSuccess = false;
            uploadInProgress = true;

            try
            {
                txtInfo.Text = "Upload started";
                Cursor = Cursors.WaitCursor;

                Directory.CreateDirectory(TempFolder);

                // Writes the properties file naming the hex path and port, so it runs before the
                // bootloader is started.
                PrepareBootloaderSettings();

                CopyBootloaderFiles();

                ResetMicro();

                Thread.Sleep(100);

                UploadFirmware();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred during firmware upload. " + ex.Message, "Error");
            }
            finally
            {
                // Cleared in finally so a thrown error never leaves the form unable to close.
                uploadInProgress = false;
                Cursor = Cursors.Default;
            }

            if (uploadSuccess)
            {
                MessageBox.Show("The device firmware has been successfully upgraded!", "Upload Complete");
                // This also deletes a downloaded hex file, since it lives in the temp folder. A
                // file picked through Browse is outside that folder and stays.
                DeleteTempFiles();
            }
        }

        private void Firmware_Upgrade_Assistant_FormClosing(object sender, FormClosingEventArgs e)
        {
            
            // Cancelling the close keeps the form open while the flag is set.
            if (uploadInProgress)
            {
                MessageBox.Show(
                    "A firmware upload is currently in progress. Terminating the upload now could cause damage to the device. Please wait until the upload is complete.",
                    "Upload in Progress");
                e.Cancel = true;
            }
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Lets the user pick a local hex file and checks its name for a version to compare with
        /// the installed one. It then stores the file's folder as the next default and makes the
        /// file the upload source.
        /// </summary>
        private void BrowseBtn_Click(object sender, EventArgs e)
        {
            string defaultStartPath = Properties.Settings.Default.DefaultHexDir;
            if (!Directory.Exists(defaultStartPath))
                defaultStartPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
           
            using OpenFileDialog HexFileDialog = new OpenFileDialog
            {
                Title = "Select a Hex File for Upload",
                Filter = "Hex File|*.hex",
                DefaultExt = ".hex",
                InitialDirectory = defaultStartPath,
                Multiselect = false
            };

            if (HexFileDialog.ShowDialog() != DialogResult.OK) return;

            // Extract the firmware version number from the name..  "Minotro V1.0.4.hex"
            string filenameParse = Path.GetFileNameWithoutExtension(HexFileDialog.FileName);
            // For a name ending " V1.0.4", the substring after the last 'V' is "1.0.4", which
            // splits into three parts and passes. A name without 'V', without the required name
            // text, or with a different count of dotted parts is flagged.
            int versionLoc = filenameParse.LastIndexOf('V');
            bool badName = filenameParse.Contains("V") == false;
            if (filenameParse.Contains("Minotro") == false)
                badName = true;
            filenameParse = filenameParse.Substring(versionLoc + 1);
            if (filenameParse.Split(new char[] { '.' }).Length != 3)
                badName = true;

            if (badName)
            {
                if (MessageBox.Show("The hex file you selected is not recognized as an acceptable Minotro firmware file because it does not have the expected filename format (Minotro Vn.n.n.hex). Do you still want to continue with the upload?", "Bad Filename", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;

                EventLogger.LogMessage("Continuing with a bad file name", TraceLevel.Info);
            }
            else
            {
                try
                {
                    // Appending ".0" gives four parts, like CurrentFirmwareVersion. Version treats
                    // a missing revision as lower than 0, so "1.0.4" alone would compare older
                    // than an installed 1.0.4.0.
                    System.Version newfileVersion = new System.Version(filenameParse + ".0");  //  Required for test .CompareTo use below...
                    
                    if (CurrentFirmwareVersion.CompareTo(newfileVersion) >= 0)
                    {
                        if (MessageBox.Show("The version number of the file you selected is not newer than the version currently running. Do you still want to continue with the upload?", "Older Version Selected", MessageBoxButtons.YesNo) != DialogResult.Yes)
                            return;
                    }
                }
                catch
                {
                    // Reached when the three parts are not all numbers, such as "1.a.4"; it asks
                    // the same question as the bad-name branch.
                    if (MessageBox.Show("The hex file you selected is not recognized as an acceptable Minotro Firmware file because it does not have the expected filename format (Minotro Vn.n.n.hex). Do you still want to continue with the upload?", "Bad Filename", MessageBoxButtons.YesNo) != DialogResult.Yes)
                        return;

                    EventLogger.LogMessage("Continuing with a bad file name", TraceLevel.Info);
                }
            }

            FileInfo fInfo = new FileInfo(HexFileDialog.FileName);
            // Saves the chosen folder so the dialog opens there next time. The existence check
            // above falls back to the desktop if that folder is later removed.
            Properties.Settings.Default.DefaultHexDir = fInfo.DirectoryName;
            Properties.Settings.Default.Save();

            HexFilePathTB.Text = HexFileDialog.FileName;

            UploadNowBtn.Enabled = true;
            BrowseBtn.Enabled = false;
            AutoDownloadBtn.Enabled = false;
            // The picked file is used in place, not copied into the temp folder.
            hexFileDestPath = HexFileDialog.FileName;
        }

        private void TxtInfo_TextChanged(object sender, EventArgs e)
        {
            // Moves the caret to the end and scrolls, so the newest appended line stays visible.
            txtInfo.SelectionStart = txtInfo.Text.Length;
            txtInfo.ScrollToCaret();
        }


        /// <summary>
        /// Writes the bootloader's key=value settings fresh into the temp folder. Only programName
        /// and portName vary, taken from hexFileDestPath and COMPortName, so both must be set
        /// before this runs.
        /// </summary>
        private void PrepareBootloaderSettings()
        {

            string propertyFile = Path.Combine(TempFolder, "bootloader.properties");
            if (File.Exists(propertyFile))
                File.Delete(propertyFile);

            StreamWriter s = File.CreateText(propertyFile);
            s.WriteLine("#Bootloader properties");
            s.WriteLine("baudRate=19200");
            s.WriteLine("transferCompleteEvent=");
            s.WriteLine("programReset=true");
            s.WriteLine("programEeData=false");
            s.WriteLine("recentProgramDir0=");
            s.WriteLine("programName=" + hexFileDestPath);
            s.WriteLine("portName=" + COMPortName);
            s.WriteLine("recentProgramDir1=");
            s.WriteLine("maxPacketSize=128");
            s.WriteLine("recentProgramDir2=");
            s.WriteLine("recentProgramDir3=");
            s.WriteLine("recentProgramDir4=");
            s.WriteLine("pic18fxx2Ind=true");
            s.WriteLine("timeoutDelay=1000");
            s.WriteLine("recentProgramName0=");
            s.WriteLine("programDir=");
            s.WriteLine("recentProgramName1=");
            s.WriteLine("recentProgramName2=");
            s.WriteLine("maxTimeouts=3");
            s.WriteLine("recentProgramName3=");
            s.WriteLine("programConfig=false");
            s.WriteLine("programAutoload=false");
            s.WriteLine("recentProgramName4=");
            s.WriteLine("bootMode=1");
            s.WriteLine("logLevel=0");
            s.Close();
            s.Dispose();

        }

        /// <summary>
        /// Opens the port, raises then drops RTS, and closes it again. It then spins until IsOpen
        /// reports false, so the bootloader can open the port afterwards.
        /// </summary>
        private void ResetMicro()
        {
            using (SerialPort port = new SerialPort(COMPortName))
            {
                port.Open();
                port.RtsEnable = true;
                port.Handshake = Handshake.RequestToSend;
                port.Handshake = Handshake.None;
                port.RtsEnable = false;
                port.Close();

                do
                {

                } while (port.IsOpen);
            }
        }

        /// <summary>
        /// Copies five support files from a Resources folder resolved against the current
        /// directory. File.Copy throws IOException when a target already exists, so files left from
        /// an earlier run are reused; other exception types reach UploadNowBtn_Click.
        /// </summary>
        private void CopyBootloaderFiles()
        {
            try
            {
                File.Copy("Resources/cerr", Path.Combine(TempFolder, "cerr"));
            }
            catch (IOException) { }
            try
            {
                File.Copy("Resources/Colt.exe", Path.Combine(TempFolder, "Colt.exe"));
            }
            catch (IOException) { }
            try
            {
                File.Copy("Resources/cout", Path.Combine(TempFolder, "cout"));
            }
            catch (IOException) { }
            try
            {
                File.Copy("Resources/DING.WAV", Path.Combine(TempFolder, "DING.WAV"));
            }
            catch (IOException) { }
            try
            {
                File.Copy("Resources/PicDevices.properties", Path.Combine(TempFolder, "PicDevices.properties"));
            }
            catch (IOException) { }

        }

        private void DeleteTempFiles()
        {
            // The recursive delete removes the folder and every file in it; it runs only after a
            // successful upload.
            Directory.Delete(TempFolder, true);
        }

        private void UploadFirmware()
        {
            // The hex path goes in square brackets as the only argument. The working directory is
            // the temp folder, which holds the properties file and is where cerr is read from
            // afterwards.
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = Path.Combine(TempFolder, "Colt.exe"),
                Arguments = "[" + hexFileDestPath + "]",
                WorkingDirectory = TempFolder
            };

            Process p;
            try
            {
                p = Process.Start(psi);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to upload firmware with error: " + ex.Message);
                return;
            }

            // Waits at most 30000 ms, or 30 seconds. A process still running after that is treated
            // as timed out and killed.
            p.WaitForExit(30000);
            bool timedOut = p.HasExited == false;
            if (timedOut || p.ExitCode != 0) //didn't exit normally or failed, so kill a process that still runs.
            {
                if (timedOut)
                    p.Kill();
                try //Try to read errors.
                {
                    // Appends the lines of the cerr file in the temp folder to the info box. A
                    // missing or unreadable file is ignored, and only the summary line appears.
                    var outputLines = File.ReadAllLines(Path.Combine(TempFolder, "cerr"));
                    if ((outputLines != null) && (outputLines.Count() > 0))
                    {
                        foreach (var line in outputLines)
                        {
                            txtInfo.Text += Environment.NewLine + line;
                        }
                    }
                }
                catch { }
                txtInfo.Text += Environment.NewLine + (timedOut ? "Failed to Program, Timed Out" : "Failed to Program");
                MessageBox.Show("Failed to Program");
                return;
            }
            // Reached only when the bootloader exited normally with code zero.
            uploadSuccess = true;
            txtInfo.Text += Environment.NewLine + "Update Complete";
        }
    }
}
