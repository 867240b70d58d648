using System;
using System.Linq;
using System.Windows.Forms;
using ASCOM.DriverAccess;

namespace RalvaLix.Example
{
    /// <summary>
    /// A short host for the RalvaLix library: shows MinotroControl for a ProgID (by default the
    /// instance-0 driver) on a form or, started with "firmware", opens Firmware_Upgrade_Assistant for
    /// that driver instead.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string progID = args.FirstOrDefault(a => a != "firmware") ?? "ASCOM.JalrobexAlnitak.CoverCalibrator";
            if (args.Contains("firmware"))
            {
                Application.Run(new Firmware_Upgrade_Assistant(new CoverCalibrator(progID)));
                return;
            }
            var form = new Form { Text = "Minotro", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            form.Controls.Add(new MinotroControl(progID));
            Application.Run(form);
        }
    }
}
