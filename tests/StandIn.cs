using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlnitakLibrary.Management;
using ASCOM.Alnitak;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Minotro.Tests
{
    /// <summary>
    /// Runs the device stand-in of stubs/device in a fresh folder, serving the given units
    /// (PORT:PRODUCT:SERIAL:FIRMWARE), and runs the project's programs there as their users do.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "minotro-" + Guid.NewGuid().ToString("N"));
        private readonly Process device;

        public static readonly string Repo = FindRepo();

        public StandIn(params string[] units)
        {
            Directory.CreateDirectory(Folder);
            device = Start("python3", "\"" + Path.Combine(Repo, "stubs", "device", "device.py") + "\" " + string.Join(" ", units));
            device.StandardOutput.ReadLine();
        }

        internal static string FindRepo()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!dir.GetFiles("Minotro.slnx").Any()) dir = dir.Parent;
            return dir.FullName;
        }

        public Process Start(string program, string arguments)
        {
            var info = new ProcessStartInfo(program, arguments)
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(Repo, "stubs", "device", "libmodemlines.so");
            return Process.Start(info);
        }

        /// <summary>Runs ffCommand here and returns its exit code and what it printed.</summary>
        public (int Code, string Output) FfCommand(string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffCommand.exe");
            using (var run = Start("mono", "\"" + exe + "\" " + arguments))
            {
                string output = run.StandardOutput.ReadToEnd();
                run.WaitForExit();
                return (run.ExitCode, output);
            }
        }

        /// <summary>Chooses the stand-in unit on the port for the instance, as the setup dialog does.</summary>
        public static void Choose(int instanceID, string port)
        {
            SharedResources.DisconnectAllClients(instanceID);
            SharedResources.GetDriver(instanceID).ChangeConnection(Ports.GetDevices().Single(d => d.ComPort == port));
        }

        /// <summary>Waits up to five seconds for the condition, letting the windows handle their events.</summary>
        public static void Await(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(done());
        }

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>Makes the stand-in's folder the current one, where the ports are opened by name.</summary>
        public StandIn Entered()
        {
            Directory.SetCurrentDirectory(Folder);
            return this;
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            device.Kill();
            device.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }
}
