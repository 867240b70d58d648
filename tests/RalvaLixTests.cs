using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ASCOM.DeviceInterface;
using ASCOM.DriverAccess;
using RalvaLix;
using RalvaLix.Properties;
using Xunit;
using static Minotro.Tests.StandIn;

namespace Minotro.Tests
{
    /// <summary>The panel and the firmware assistant as the example host joins them.</summary>
    public class RalvaLixTests
    {
        private const string ProgID = "ASCOM.JalrobexAlnitak.CoverCalibrator";

        /// <summary>
        /// The tests expect the assistant to keep its downloads here: gone after a successful
        /// upgrade, present but empty after a refused auto-download.
        /// </summary>
        private static readonly string TempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Minotro");

        /// <summary>
        /// Calls a non-public instance handler by name, for events a test cannot raise by clicking;
        /// a name that does not match gives a null method and so a NullReferenceException.
        /// </summary>
        private static void Handle(object control, string handler, params object[] args) =>
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);

        private static MinotroControl ConnectedPanel(Form form)
        {
            var panel = new MinotroControl(ProgID);
            form.Controls.Add(panel);
            // The form is shown before the click because Button.PerformClick does nothing unless
            // the button can be selected, which needs it visible and enabled.
            form.Show();
            Find<Button>(panel, "buttonConnect").PerformClick();
            return panel;
        }

        [Fact]
        public void PanelDrivesTheUnit()
        {
            using (new StandIn("COM3:99:111:203").Entered())
            using (var modals = new Modals())
            using (var form = new Form())
            {
                // Choose before the panel is made sets COM3 for instance 0, which the panel's
                // Connect then opens.
                Choose(0, "COM3");
                MinotroControl panel = ConnectedPanel(form);
                Label cover = Find<Label>(panel, "coverStateLabel");
                TextBox level = Find<TextBox>(panel, "brightnessTextBox");
                Button lamp = Find<Button>(panel, "elOnButton"), connect = Find<Button>(panel, "buttonConnect");
                Assert.Equal("Disconnect", connect.Text);

                Find<Button>(panel, "buttonOpen").PerformClick();
                // The label passes through Moving before Open, and Await waits for each in turn.
                Await(() => cover.Text == "Moving");
                Await(() => cover.Text == "Open");
                Find<Button>(panel, "buttonClose").PerformClick();
                Await(() => cover.Text == "Closed");

                lamp.PerformClick();
                // Lighting the lamp fills the level box with 128 straight away, while the button's
                // change to TURN OFF is waited for.
                Assert.Equal("128", level.Text);
                Await(() => lamp.Text == "TURN OFF");
                TrackBar slider = Find<TrackBar>(panel, "brightnessSlider");
                // Setting Value from code raises no Scroll event, so the handler is called
                // directly to pass 60 to the driver.
                slider.Value = 60;
                Handle(panel, "BrightnessSlider_Scroll", slider, EventArgs.Empty);
                Assert.Equal(60, panel.Minotro.Brightness);
                // Typing 300 and Enter gives 255 in both driver and slider, the most the driver
                // takes.
                level.Text = "300";
                Handle(panel, "brightnessTextBox_KeyPress", level, new KeyPressEventArgs('\r'));
                Assert.Equal((255, 255), (panel.Minotro.Brightness, slider.Value));
                lamp.PerformClick();
                Await(() => lamp.Text == "TURN ON");
                Assert.Equal(CalibratorStatus.Off, panel.Minotro.CalibratorState);

                // Disconnecting resets the cover label to dashes, and the setup button opens the
                // "Alnitak Setup" dialog, which Modals keeps by its title and closes.
                connect.PerformClick();
                Assert.Equal(("Connect", "------"), (connect.Text, cover.Text));
                Find<Button>(panel, "buttonSetup").PerformClick();
                Assert.Contains("Alnitak Setup", modals.Seen);
            }
        }

        [Fact]
        public void PanelShowsWhatTheUnitHasAndAHaltedCover()
        {
            using (new StandIn("COM3:99:111:203", "COM4:19:222:201", "COM5:98:333:201").Entered())
            {
                // COM4 holds product 19, with a lamp and no cover, and COM5 product 98, with a
                // cover and no lamp; each panel must hide the group for the part its unit lacks.
                foreach (var (port, hasCover, hasLamp) in new[] { ("COM4", false, true), ("COM5", true, false) })
                {
                    Choose(0, port);
                    using (var form = new Form())
                    {
                        MinotroControl panel = ConnectedPanel(form);
                        Await(() => Find<GroupBox>(panel, "openCloseGroup").Visible == hasCover && Find<GroupBox>(panel, "lightGroup").Visible == hasLamp);
                    }
                }
                Choose(0, "COM3");
                using (var form = new Form())
                {
                    MinotroControl panel = ConnectedPanel(form);
                    // After Open, Halt is waited for until enabled; halting leaves the cover
                    // Unknown with Open and Close enabled again and Halt disabled.
                    Find<Button>(panel, "buttonOpen").PerformClick();
                    Await(() => Find<Button>(panel, "buttonHalt").Enabled);
                    Find<Button>(panel, "buttonHalt").PerformClick();
                    Await(() => Find<Label>(panel, "coverStateLabel").Text == "Unknown");
                    Assert.Equal((true, true, false), (Find<Button>(panel, "buttonOpen").Enabled, Find<Button>(panel, "buttonClose").Enabled, Find<Button>(panel, "buttonHalt").Enabled));
                }
                ASCOM.Alnitak.SharedResources.DisconnectAllClients(0);
            }
        }

        [Fact]
        public void FirmwareAssistantDownloadsAndUploadsTheLatestRelease()
        {
            // Entered makes the units' folder the working folder, so the relative Resources,
            // releases.txt and COM paths in these tests land there; -u keeps python's output
            // unbuffered, so the ReadLine below returns once the server has started.
            using (var units = new StandIn("COM3:99:111:203").Entered())
            using (var server = units.Start("python3", "-u -m http.server 8765 --bind 127.0.0.1 --directory \"" + Path.Combine(Repo, "stubs", "update-server") + "\""))
            using (var modals = new Modals())
            {
                server.StandardOutput.ReadLine();
                Directory.CreateDirectory("Resources");
                // The assistant runs the bootloader as Resources/Colt.exe under the working
                // folder.
                File.Copy(Path.Combine(Repo, "stubs", "Colt", "bin", "Debug", "net48", "Colt.exe"), Path.Combine("Resources", "Colt.exe"));
                Choose(0, "COM3");
                // The release list comes from the local server; finally reloads Settings so the
                // changed URL is discarded.
                Settings.Default.UpdateServerUrl = "http://127.0.0.1:8765/releases.txt";
                try
                {
                    using (var assistant = new Firmware_Upgrade_Assistant(new CoverCalibrator(ProgID)))
                    {
                        assistant.Show();
                        // Splitting the title on the port phrase and subtracting one counts its
                        // occurrences: one occurrence gives two parts and a count of 1, so a
                        // phrase added twice would fail.
                        Assert.Equal(1, assistant.Text.Split(new[] { "for Minotro on port: COM3" }, StringSplitOptions.None).Length - 1);
                        Assert.Equal(("2.0.3.0", "2.0.4"), (Find<Label>(assistant, "CurrentFirmLBL").Text, Find<Label>(assistant, "NewFirmLBL").Text));

                        Find<Button>(assistant, "AutoDownloadBtn").PerformClick();
                        Button upload = Find<Button>(assistant, "UploadNowBtn");
                        // Upload becomes enabled once the download is done, with the progress bar
                        // at 100.
                        Await(() => upload.Enabled);
                        Assert.Equal(100, Find<ProgressBar>(assistant, "DownloadProgBar").Value);
                        upload.PerformClick();
                        Assert.Contains("The device firmware has been successfully upgraded!", modals.Seen);
                        Assert.EndsWith("Update Complete", Find<TextBox>(assistant, "txtInfo").Text);
                        // A successful upgrade is reported in a message box and in the log box,
                        // and leaves no TempFolder behind.
                        Assert.False(Directory.Exists(TempFolder));
                    }
                }
                finally
                {
                    Settings.Default.Reload();
                    server.Kill();
                }
            }
        }

        [Fact]
        public void FirmwareAssistantStopsAnAutoDownloadThatCannotGoOn()
        {
            // Modals answers No here; COM4 already runs 204, the 2.0.4 that the server lists as
            // newest, and COM3's list points at a hex file the server does not have.
            using (var units = new StandIn("COM3:99:111:203", "COM4:99:222:204").Entered())
            using (var server = units.Start("python3", "-u -m http.server 8765 --bind 127.0.0.1 --directory \"" + Path.Combine(Repo, "stubs", "update-server") + "\""))
            using (var modals = new Modals { Reply = "No" })
            {
                server.StandardOutput.ReadLine();
                // A release list written to the units' folder, read through a file URI, names
                // 2.0.9, newer than COM3's 2.0.3, at a server path with no file behind it.
                File.WriteAllText("releases.txt", "MinotroFirmware,2.0.9,http://127.0.0.1:8765/Minotro%20V2.0.9.hex\n");
                try
                {
                    foreach (var (port, list, refusal) in new[] {
                        ("COM4", "http://127.0.0.1:8765/releases.txt", "already the latest version"),
                        ("COM3", new Uri(Path.Combine(units.Folder, "releases.txt")).ToString(), "could not be found on the web server") })
                    {
                        Choose(0, port);
                        Settings.Default.UpdateServerUrl = list;
                        var assistant = new Firmware_Upgrade_Assistant(new CoverCalibrator(ProgID));
                        assistant.Show();
                        Find<Button>(assistant, "AutoDownloadBtn").PerformClick();
                        // The test waits a second and then processes the queued window messages,
                        // giving the download time to fail and the assistant time to close before
                        // the checks.
                        Thread.Sleep(1000);
                        Application.DoEvents();
                        Assert.Contains(refusal, modals.Seen[modals.Seen.Count - 1]);
                        Assert.True(assistant.IsDisposed);
                        // GetFiles would throw on a missing folder, so this also requires
                        // TempFolder to exist, empty, after a refusal.
                        Assert.Empty(Directory.GetFiles(TempFolder));
                    }

                    Settings.Default.UpdateServerUrl = "http://127.0.0.1:8765/releases.txt";
                    // A directory with the hex file's name in TempFolder keeps the download from
                    // writing that file, so it fails, and the assistant stays open with Upload
                    // disabled.
                    Directory.CreateDirectory(Path.Combine(TempFolder, "Minotro V2.0.4.hex"));
                    using (var assistant = new Firmware_Upgrade_Assistant(new CoverCalibrator(ProgID)))
                    {
                        assistant.Show();
                        Find<Button>(assistant, "AutoDownloadBtn").PerformClick();
                        Await(() => Find<Label>(assistant, "DownloadingLBL").Text == "Download Failed!");
                        Assert.StartsWith("Firmware Auto-Download Error: ", modals.Seen[modals.Seen.Count - 1]);
                        Assert.False(Find<Button>(assistant, "UploadNowBtn").Enabled);
                    }
                }
                finally
                {
                    Settings.Default.Reload();
                    server.Kill();
                    // Deleting TempFolder with its contents also removes the blocking directory.
                    Directory.Delete(TempFolder, true);
                }
            }
        }

        [Fact]
        public void FirmwareAssistantChecksTheChosenFileNameAndVersion()
        {
            using (var units = new StandIn("COM3:99:111:203").Entered())
            using (var modals = new Modals())
            {
                Choose(0, "COM3");
                foreach (string name in new[] { "firmware.hex", "Minotro V2.0.3.hex" })
                    File.WriteAllText(name, ":00000001FF\n");
                // The other two files get ":00000001FF", whose bytes 00, 00, 00, 01 and FF sum to
                // 256, a valid end record; here FE makes the sum 255, which Colt refuses as a
                // wrong checksum.
                File.WriteAllText("Minotro V2.0.4.hex", ":00000001FE\n");
                Directory.CreateDirectory("Resources");
                File.Copy(Path.Combine(Repo, "stubs", "Colt", "bin", "Debug", "net48", "Colt.exe"), Path.Combine("Resources", "Colt.exe"));
                // The file dialog starts in DefaultHexDir, and choosing a good file must leave it
                // at this folder.
                Settings.Default.DefaultHexDir = units.Folder;
                var assistant = new Firmware_Upgrade_Assistant(new CoverCalibrator(ProgID));
                assistant.Show();
                TextBox path = Find<TextBox>(assistant, "HexFilePathTB");
                Button browse = Find<Button>(assistant, "BrowseBtn");

                // Upload and closing are tried before any file is chosen by calling their handlers
                // directly: upload must warn that no path is set, and closing must not be
                // cancelled.
                Handle(assistant, "UploadNowBtn_Click", null, EventArgs.Empty);
                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Handle(assistant, "Firmware_Upgrade_Assistant_FormClosing", assistant, closing);
                Assert.Equal(("You must select the path to the desired Hex file in order to perform upload.", false), (modals.Seen[modals.Seen.Count - 1], closing.Cancel));

                modals.File = Path.Combine(units.Folder, "firmware.hex");
                // Modals answers the naming warning with No, and the chosen path is not kept.
                modals.Reply = "No";
                browse.PerformClick();
                Assert.Contains("expected filename format (Minotro Vn.n.n.hex)", modals.Seen[modals.Seen.Count - 1]);
                Assert.Equal("", path.Text);

                // A correctly named file of version 2.0.3 is not newer than the unit's 2.0.3 and
                // is refused too.
                modals.File = Path.Combine(units.Folder, "Minotro V2.0.3.hex");
                browse.PerformClick();
                Assert.Contains("not newer than the version currently running", modals.Seen[modals.Seen.Count - 1]);
                Assert.Equal("", path.Text);

                // Warnings are counted so the check below can show that the good file adds no
                // message.
                int warnings = modals.Seen.Count;
                modals.File = Path.Combine(units.Folder, "Minotro V2.0.4.hex");
                browse.PerformClick();
                Assert.Equal((warnings, modals.File, units.Folder), (modals.Seen.Count, path.Text, Settings.Default.DefaultHexDir));
                Assert.True(Find<Button>(assistant, "UploadNowBtn").Enabled);

                // The upload runs Colt, which refuses the file's checksum; its cerr text and
                // "Failed to Program" end the log box.
                Find<Button>(assistant, "UploadNowBtn").PerformClick();
                Assert.Equal("Failed to Program", modals.Seen[modals.Seen.Count - 1]);
                Assert.EndsWith("Record 1 has the wrong checksum." + Environment.NewLine + "Failed to Program", Find<TextBox>(assistant, "txtInfo").Text);
                // Delete would throw on a missing folder, so the failed upload must leave
                // TempFolder in place; removing it keeps the other tests' checks on it from seeing
                // this run's files.
                Directory.Delete(TempFolder, true);
                assistant.Close();
            }
        }

        [Fact]
        public void FirmwareAssistantRefusesAnXL2AndAPortAboveCOM9()
        {
            using (new StandIn("COM4:20:222:201", "COM10:99:333:203").Entered())
            using (var modals = new Modals())
            {
                // Product 20 is an XL2, which the assistant will not update, and COM10 is past the
                // ports 1 to 9 the bootloader accepts; either refusal is shown as the form opens
                // and leaves it disposed.
                foreach (var (port, refusal) in new[] { ("COM4", "Cannot update XL2 with this tool."), ("COM10", "The Minotro bootloader can only work on COM Ports 1-9") })
                {
                    Choose(0, port);
                    var assistant = new Firmware_Upgrade_Assistant(new CoverCalibrator(ProgID));
                    assistant.Show();
                    Assert.StartsWith(refusal, modals.Seen[modals.Seen.Count - 1]);
                    Assert.True(assistant.IsDisposed);
                }
            }
        }

        [Fact]
        public void ReleaseListGivesTheLatestVersionOrTheReason()
        {
            // The release list is a temporary file reached through a file URI.
            string list = Path.GetTempFileName();
            // Versions compare as numbers, so 2.0.10 beats 2.0.4 although it sorts before it as
            // text; the Other line does not count for MinotroFirmware.
            File.WriteAllText(list, "MinotroFirmware,2.0.4,Minotro V2.0.4.hex\nOther,9.0.0,Other.hex\nMinotroFirmware,2.0.10,Minotro V2.0.10.hex\n");
            var checker = new NewVersionChecker();
            try
            {
                Settings.Default.UpdateServerUrl = new Uri(list).ToString();
                Assert.True(checker.GetLatestVersionInfo("MinotroFirmware", out Version version, out string url));
                // The URL comes back resolved against the list's own URI, so the bare file name
                // becomes a file URI beside the list.
                Assert.Equal((new Version(2, 0, 10), new Uri(new Uri(list), "Minotro V2.0.10.hex").ToString()), (version, url));
                // When no release matches, the url out parameter carries the reason instead of an
                // address; a missing list also gives false with some message.
                Assert.False(checker.GetLatestVersionInfo("Flat", out _, out url));
                Assert.Equal("The update server lists no release of Flat.", url);
                Settings.Default.UpdateServerUrl = new Uri(list + ".missing").ToString();
                Assert.False(checker.GetLatestVersionInfo("MinotroFirmware", out _, out url));
                Assert.NotEmpty(url);
            }
            finally
            {
                Settings.Default.Reload();
                File.Delete(list);
            }
        }
    }
}
