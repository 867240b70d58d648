using System.IO;
using AlnitakLibrary;
using AlnitakLibrary.Management;
using ASCOM.DeviceInterface;
using Xunit;

namespace Minotro.Tests
{
    /// <summary>ffCommand run as a process in a folder where stand-in units answer.</summary>
    public class FfCommandTests
    {
        [Fact]
        public void ListsTheUnitsThatAnswer()
        {
            using (var units = new StandIn("COM3:99:111:203", "COM4:19:222:201"))
            {
                var run = units.FfCommand("A");
                Assert.Equal(0, run.Code);
                // The listing separates its entries with bare line feeds, while the status lines
                // of other commands end in a carriage return and line feed; the assertions match
                // each exactly.
                Assert.Contains("2 Minotro Device(s) Found:\nFlip-Flat on COM3,\nFlat-Man on COM4,", run.Output);
            }
        }

        [Fact]
        public void OpensAndClosesTheCoverAndLogsTheRuns()
        {
            using (var units = new StandIn("COM3:99:111:203"))
            {
                // "3 O" opens the cover of the unit on COM3; FFLog.txt in the units' folder ends
                // up holding the messages of both runs.
                Assert.EndsWith("Device open.\r\n", units.FfCommand("3 O").Output);
                Assert.EndsWith("Device closed.\r\n", units.FfCommand("3 C").Output);
                string log = File.ReadAllText(Path.Combine(units.Folder, "FFLog.txt"));
                Assert.Contains("Device open.", log);
                Assert.Contains("Device closed.", log);
            }
        }

        [Fact]
        public void ClosesTheCoverBeforeLightingTheLampAndTurnsItOff()
        {
            using (var units = new StandIn("COM3:99:111:203"))
            {
                units.FfCommand("3 O");
                // The cover was left open, so lighting the lamp first closes it and reports each
                // step; B128 sets the level the lamp is then lit at, and D turns it off.
                string on = units.FfCommand("3 B128 L").Output;
                Assert.Contains("Device not closed.\r\nClosing Device.\r\nDevice closed.\r\n", on);
                Assert.EndsWith("Light is on at brightness: 128\r\n", on);
                Assert.EndsWith("Light is off.\r\n", units.FfCommand("3 D").Output);
            }
        }

        [Fact]
        public void AnswersQueriesAndStaysQuietWhenSilent()
        {
            using (var units = new StandIn("COM3:99:111:203"))
            {
                // G, F, P, V and A answer in the order given, and A lists the units as in the
                // first test.
                string output = units.FfCommand("3 G F P V A").Output;
                Assert.Contains("Brightness is 128\r\nFirmware Version: 203\r\nProductID: 99\r\nAACmd Version: 1.0.0.0\r\n", output);
                Assert.Contains("1 Minotro Device(s) Found:\nFlip-Flat on COM3,", output);

                // The log is read before the silent run, so comparing it afterwards shows that S
                // holds back both the extra output and the logging: only the open message is
                // printed and nothing is added.
                string log = File.ReadAllText(Path.Combine(units.Folder, "FFLog.txt"));
                Assert.Equal("Device open.\r\n", units.FfCommand("3 S O").Output);
                Assert.Equal(log, File.ReadAllText(Path.Combine(units.Folder, "FFLog.txt")));
            }
        }

        [Fact]
        public void RefusesWhatTheUnitOrTheArgumentsCannotDo()
        {
            using (var units = new StandIn("COM3:98:111:203", "COM4:19:222:201"))
            {
                // No arguments, an unknown command and a port without a unit exit 255; a unit
                // lacking the part asked for gets a message naming the lack instead.
                Assert.Equal(255, units.FfCommand("").Code);
                Assert.Equal(255, units.FfCommand("X").Code);
                var noUnit = units.FfCommand("5 O");
                Assert.Equal((255, "No AA device on COM5\n"), (noUnit.Code, noUnit.Output));
                Assert.Contains("This product is not motorized", units.FfCommand("4 O").Output);
                Assert.Contains("This product does not have a lamp", units.FfCommand("3 L").Output);
                // B with no number after it prints a warning and exits 255 rather than setting a
                // level.
                var noNumber = units.FfCommand("4 B");
                Assert.Equal(255, noNumber.Code);
                Assert.StartsWith("WARNING", noNumber.Output);
            }
        }

        [Fact]
        public void DecodesTheStateReplyForEachKindOfUnit()
        {
            // In these cases a first digit 1 reads as Moving, a last digit 1, 2, 3 or 0 as Closed,
            // Open, Error or Unknown, and a middle digit 1 or 0 as Ready or Off; a kind without a
            // cover or a lamp gets NotPresent for that part.
            Assert.Equal(CoverStatus.Moving, DeviceLink.DecodeCover("101", Drivers.FlipFlat));
            Assert.Equal(CoverStatus.Closed, DeviceLink.DecodeCover("001", Drivers.DustCover));
            Assert.Equal(CoverStatus.Open, DeviceLink.DecodeCover("002", Drivers.FlipFlat));
            Assert.Equal(CoverStatus.Error, DeviceLink.DecodeCover("003", Drivers.FlipFlat));
            Assert.Equal(CoverStatus.Unknown, DeviceLink.DecodeCover("000", Drivers.FlipFlat));
            Assert.Equal(CoverStatus.NotPresent, DeviceLink.DecodeCover("000", Drivers.FlatMan));
            Assert.Equal(CalibratorStatus.Ready, DeviceLink.DecodeCalibrator("010", Drivers.XL2));
            Assert.Equal(CalibratorStatus.Off, DeviceLink.DecodeCalibrator("001", Drivers.FlipFlat));
            Assert.Equal(CalibratorStatus.NotPresent, DeviceLink.DecodeCalibrator("010", Drivers.DustCover));
        }

        [Fact]
        public void ScanSkipsPortsThatDoNotOpenOrDoNotAnswer()
        {
            // COM3 and COM4 answer; COM7 becomes a link to a pseudo-terminal that opens but never
            // replies, and the line python prints tells the test the link exists before the scan.
            using (var units = new StandIn("COM3:99:111:203", "COM4:20:222:201").Entered())
            using (var silent = units.Start("python3", "-c \"import os,time; m,s=os.openpty(); os.symlink(os.ttyname(s),'COM7'); print(1, flush=True); time.sleep(60)\""))
            {
                silent.StandardOutput.ReadLine();
                // COM5 is an ordinary file: the name exists but cannot be opened as a port.
                File.WriteAllText("COM5", "not a port");
                try
                {
                    var found = Ports.GetDevices();
                    // Only the two answering units are found, in port order, product 99 as a
                    // Flip-Flat and product 20 as an XL2.
                    Assert.Equal(new[] { "COM3", "COM4" }, found.ConvertAll(d => d.ComPort));
                    Assert.Equal(("111", Drivers.FlipFlat), (found[0].SerialNumber, found[0].DriverType));
                    Assert.Equal(Drivers.XL2, found[1].DriverType);
                    // DefaultToXL2Mode is a static switch that makes the Flip-Flat report as XL2;
                    // finally turns it off again and kills python so later scans run as usual.
                    Ports.DefaultToXL2Mode = true;
                    Assert.Equal(Drivers.XL2, Ports.GetDevices()[0].DriverType);
                }
                finally
                {
                    Ports.DefaultToXL2Mode = false;
                    silent.Kill();
                }
            }
        }
    }
}
