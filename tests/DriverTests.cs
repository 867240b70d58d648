using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AlnitakLibrary;
using AlnitakLibrary.Management;
using ASCOM;
using ASCOM.Alnitak;
using ASCOM.Alnitak.Drivers;
using ASCOM.DeviceInterface;
using Xunit;
using static Minotro.Tests.StandIn;

namespace Minotro.Tests
{
    /// <summary>The driver as COM makes it through ClassFactory, its setup dialog and its server.</summary>
    public class DriverTests
    {
        /// <summary>Makes a served object the way COM asks the class factory for it.</summary>
        private static ICoverCalibratorV1 Served(Type served)
        {
            // The interface's own IID is requested, so the pointer returned is the one a COM
            // client of ICoverCalibratorV1 would receive.
            Guid iid = typeof(ICoverCalibratorV1).GUID;
            new ClassFactory(served).CreateInstance(IntPtr.Zero, ref iid, out IntPtr pointer);
            var driver = (ICoverCalibratorV1)Marshal.GetObjectForIUnknown(pointer);
            // The pointer comes back carrying a reference for the caller; once the object has been
            // taken from it, that reference is released so the count stays balanced.
            Marshal.Release(pointer);
            return driver;
        }

        [Fact]
        public void DrivesTheCoverAndTheLampThroughTheInterface()
        {
            using (new StandIn("COM3:99:111:203").Entered())
            {
                Choose(0, "COM3");
                // The object is made after Choose, and connecting opens the chosen COM3 unit,
                // whose product 99 makes it a Flip-Flat.
                ICoverCalibratorV1 driver = Served(typeof(CoverCalibrator));
                driver.Connected = true;
                try
                {
                    driver.OpenCover();
                    // Straight after OpenCover the state is Moving, and Await waits until the unit
                    // reports Open; a cover halted while closing then reads Unknown rather than
                    // Open or Closed.
                    Assert.Equal(CoverStatus.Moving, driver.CoverState);
                    Await(() => driver.CoverState == CoverStatus.Open);
                    driver.CloseCover();
                    driver.HaltCover();
                    Assert.Equal(CoverStatus.Unknown, driver.CoverState);
                    driver.CloseCover();
                    Await(() => driver.CoverState == CoverStatus.Closed);

                    // CalibratorOn both lights the lamp and sets its level, so Ready and 100 are
                    // read back together.
                    driver.CalibratorOn(100);
                    Assert.Equal((CalibratorStatus.Ready, 100), (driver.CalibratorState, driver.Brightness));
                    driver.CalibratorOff();
                    Assert.Equal(CalibratorStatus.Off, driver.CalibratorState);

                    // The level range tops out at 255, the same value that a typed 300 is cut to
                    // in the panel test.
                    Assert.Equal((255, (short)1), (driver.MaxBrightness, driver.InterfaceVersion));
                    Assert.All(new[] { driver.Description, driver.DriverInfo, driver.DriverVersion, driver.Name }, Assert.NotEmpty);
                    // Ten actions are listed, as many as the named actions AnswersItsActions gets
                    // answers to.
                    Assert.Equal(10, driver.SupportedActions.Count);
                    // With the cover closed and the lamp off, the state reply is "*S99001":
                    // product 99 and then the digits "001", which DecodeCover and DecodeCalibrator
                    // read as Closed and Off in FfCommandTests.
                    Assert.Equal("*S99001", driver.CommandString("S000"));
                    // With Raw true the command goes out as written, its '>' lead and carriage
                    // return included, whereas "S000" above is sent unframed and framed by the
                    // driver.
                    Assert.True(driver.CommandBool(">P000\r", true));
                    // CommandBlind returns nothing, so its effect is checked through the state:
                    // the L command leaves the lamp Ready.
                    driver.CommandBlind("L000");
                    Assert.Equal(CalibratorStatus.Ready, driver.CalibratorState);
                }
                finally
                {
                    // Disconnecting in finally frees instance 0's shared unit even when an
                    // assertion fails, since the other tests connect the same instance.
                    driver.Connected = false;
                }
            }
        }

        [Fact]
        public void AnswersItsActions()
        {
            using (new StandIn("COM3:99:111:203").Entered())
            {
                // Instance 1 is served by CoverCalibrator1, whose DeviceName adds "(1)" to the raw
                // product name.
                Choose(1, "COM3");
                ICoverCalibratorV1 driver = Served(typeof(CoverCalibrator1));
                Assert.Equal("COM3", driver.Action("COMPort", ""));
                Assert.Equal("Flip-Flat (1)", driver.Action("DeviceName", ""));
                Assert.Equal("Flip-Flat", driver.Action("DeviceNameRaw", ""));
                // BrightnessSet returns an empty string and stores the level without lighting the
                // lamp; the driver is connected by now although Connected was never set.
                Assert.Equal("", driver.Action("BrightnessSet", "50"));
                Assert.True(driver.Connected);
                Assert.Equal((50, CalibratorStatus.Off), (driver.Brightness, driver.CalibratorState));
                driver.Action("LampOn", "");
                Assert.Equal(CalibratorStatus.Ready, driver.CalibratorState);
                // AACmd answers an empty string, while the product, serial and firmware actions
                // give back the three fields of the unit string.
                Assert.Equal("", driver.Action("AACmd", ""));
                Assert.Equal("99", driver.Action("ProductNumber", ""));
                Assert.Equal("111", driver.Action("SerialNumber", ""));
                Assert.Equal("203", driver.Action("FirmwareVersion", ""));
                // A name outside the driver's actions throws ActionNotImplementedException instead
                // of returning a string.
                Assert.Throws<ActionNotImplementedException>(() => driver.Action("Park", ""));
                // After ForceDisconnect, LampOn does not reconnect but throws
                // NotConnectedException.
                driver.Action("ForceDisconnect", "");
                Assert.False(driver.Connected);
                Assert.Throws<NotConnectedException>(() => driver.Action("LampOn", ""));
            }
        }

        [Fact]
        public void ClientsOfOneInstanceShareTheUnitUntilTheLastLeaves()
        {
            using (new StandIn("COM3:99:111:203").Entered())
            {
                Choose(0, "COM3");
                // Two objects of the same class act as two clients of driver instance 0 and its
                // one unit.
                ICoverCalibratorV1 first = Served(typeof(CoverCalibrator)), second = Served(typeof(CoverCalibrator));
                first.Connected = true;
                second.Connected = true;
                // The first client leaving disconnects only itself: the second still reads the
                // cover state, and only when it also leaves does SharedResources report the driver
                // disconnected.
                first.Connected = false;
                Assert.Equal((false, true), (first.Connected, second.Connected));
                Assert.Equal(CoverStatus.Closed, second.CoverState);
                second.Connected = false;
                Assert.False(SharedResources.GetDriver(0).Connected);

                first.Connected = true;
                second.Connected = true;
                // ForceDisconnect, unlike setting Connected false, drops both clients at once.
                first.Action("ForceDisconnect", "");
                Assert.Equal((false, false), (first.Connected, second.Connected));
            }
        }

        [Fact]
        public void ReportsWhatTheKindOfUnitLacks()
        {
            using (new StandIn("COM4:19:222:201", "COM5:98:333:201").Entered())
            {
                // The object is made before any port is chosen, and the second connect, with no
                // disconnect in between, picks up COM5, so the port is read when Connected is set
                // true, not when the object is made.
                ICoverCalibratorV1 driver = Served(typeof(CoverCalibrator));
                Choose(0, "COM4");
                driver.Connected = true;
                // Product 19 has a lamp but no cover and product 98 a cover but no lamp; the part
                // a kind lacks reads NotPresent.
                Assert.Equal((CoverStatus.NotPresent, CalibratorStatus.Off), (driver.CoverState, driver.CalibratorState));
                Choose(0, "COM5");
                driver.Connected = true;
                Assert.Equal((CoverStatus.Closed, CalibratorStatus.NotPresent), (driver.CoverState, driver.CalibratorState));
                driver.Connected = false;
            }
        }

        [Fact]
        public void RefusesToConnectBeforeAUnitIsChosen()
        {
            // No unit was ever chosen for this ProgID: connecting throws with a message pointing
            // to the setup dialog, and reading CoverState unconnected throws too.
            var driver = new AlnitakDriver("ASCOM.Unchosen.CoverCalibrator");
            Assert.Contains("setup dialog", Assert.Throws<NotConnectedException>(() => driver.Connected = true).Message);
            Assert.Throws<NotConnectedException>(() => driver.CoverState);
        }

        [Fact]
        public void SetupDialogConnectsTheChosenUnitAndKeepsIt()
        {
            using (new StandIn("COM3:99:111:203", "COM4:99:222:202", "COM6:99:333:201").Entered())
            {
                // All clients of instance 0 are dropped first, so the dialog's Connect button
                // starts from a disconnected driver.
                SharedResources.DisconnectAllClients(0);
                using (var form = new SetupDialogForm(0))
                {
                    form.Show();
                    var list = Find<ComboBox>(form, "comboBoxConnections");
                    // One entry per answering unit, named by kind and port, here in port order.
                    Assert.Equal(new[] { "Flip-Flat on COM3", "Flip-Flat on COM4", "Flip-Flat on COM6" }, list.Items.Cast<object>().Select(i => i.ToString()));
                    var connect = Find<Button>(form, "buttonConnect");
                    // The firmware field sets which options the dialog shows: with 203 both the
                    // current-sense and reverse-motor boxes are visible, with 202 only current
                    // sense, with 201 neither.
                    foreach (var (index, serial, current, reverse) in new[] { (0, "111", true, true), (1, "222", true, false), (2, "333", false, false) })
                    {
                        list.SelectedIndex = index;
                        // Each Connect click toggles the button between Disconnect and Connect,
                        // and while connected the serial label shows the unit's serial.
                        connect.PerformClick();
                        Assert.Equal("Disconnect", connect.Text);
                        Assert.Equal(serial, Find<Label>(form, "labelSerialNumber").Text);
                        Assert.Equal((current, reverse), (Find<CheckBox>(form, "checkBoxElectricCurrent").Visible, Find<CheckBox>(form, "checkBoxReverseMotor").Visible));
                        connect.PerformClick();
                        Assert.Equal("Connect", connect.Text);
                    }

                    // COM4 is connected, current sense ticked and the dialog accepted;
                    // UseCurrentSense on driver 0 shows the accept passed the box's value on to
                    // the driver.
                    list.SelectedIndex = 1;
                    connect.PerformClick();
                    Find<CheckBox>(form, "checkBoxElectricCurrent").Checked = true;
                    ((Button)form.AcceptButton).PerformClick();
                    Assert.True(SharedResources.GetDriver(0).UseCurrentSense);
                    connect.PerformClick();

                    // Forcing XL2 renames the Flip-Flat on COM3 in the list straight away, so the
                    // entries are rebuilt when this box changes.
                    Find<CheckBox>(form, "checkBoxForceXL2").Checked = true;
                    Assert.Equal("Flat-Man XL2 on COM3", list.Items[0].ToString());
                    Find<CheckBox>(form, "checkBoxForceXL2").Checked = false;
                }
                // A new driver for instance 0's ProgID reads back COM4 and serial 222, the unit
                // connected when the dialog was accepted, so accepting saves both for later runs.
                var nextRun = new AlnitakDriver("ASCOM.JalrobexAlnitak.CoverCalibrator");
                Assert.Equal(("COM4", "222"), (nextRun.SavedComPort, nextRun.SerialNumber));
            }
        }

        private static void Serve(string server, string argument)
        {
            // The server runs under mono as its own process, and its standard error is captured so
            // that a failing run's messages become the assertion's text.
            var run = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "\"" + server + "\" " + argument) { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is read to its end before WaitForExit, so a child that fills the pipe
            // cannot block while this side waits for it to exit.
            string errors = run.StandardError.ReadToEnd();
            run.WaitForExit();
            Assert.True(run.ExitCode == 0, errors);
        }

        [Fact]
        public void LocalServerRegistersAndRemovesTheServedClasses()
        {
            string profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "ASCOM", "Profile", "CoverCalibrator", "ASCOM.JalrobexAlnitak1.CoverCalibrator.txt");
            // The CLSID key is named by CoverCalibrator1's GUID in its braced form.
            string clsid = @"CLSID\" + typeof(CoverCalibrator1).GUID.ToString("B").ToUpperInvariant();
            string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ASCOM.Alnitak.exe");
            // /regserver must leave both the profile file and a LocalServer32 entry whose default
            // value is the server's own path; /unregserver must remove the file and the whole
            // CLSID key.
            Serve(server, "/regserver");
            Assert.True(File.Exists(profile));
            Assert.Equal(server, Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(clsid + @"\LocalServer32").GetValue(null));
            Serve(server, "/unregserver");
            Assert.False(File.Exists(profile));
            Assert.Null(Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(clsid));
        }

        [Fact]
        public void ClassFactoryRefusesAggregationAndUnknownInterfaces()
        {
            var factory = new ClassFactory(typeof(CoverCalibrator));
            // unknown holds IUnknown's IID, which every COM object hands out; other is a fresh
            // GUID that no interface can match.
            Guid unknown = new Guid("00000000-0000-0000-C000-000000000046"), other = Guid.NewGuid();
            // A non-zero outer pointer asks for aggregation, which is refused with a COMException,
            // as is the request for the random interface.
            Assert.Throws<COMException>(() => factory.CreateInstance(new IntPtr(1), ref unknown, out _));
            Assert.Throws<COMException>(() => factory.CreateInstance(IntPtr.Zero, ref other, out _));
            // Asked for IUnknown without aggregation, the factory yields the managed
            // CoverCalibrator itself.
            factory.CreateInstance(IntPtr.Zero, ref unknown, out IntPtr pointer);
            Assert.IsType<CoverCalibrator>(Marshal.GetObjectForIUnknown(pointer));
            Marshal.Release(pointer);
        }
    }
}
