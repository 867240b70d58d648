using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Minotro.Tests
{
    /// <summary>
    /// Answers the modal windows that the code under test opens, from a timer that runs in their
    /// modal loop: a message box's text is kept and it is answered with Reply; the hex file dialog is
    /// given File and opened; any other dialog is kept by its title and closed with OK.
    /// </summary>
    public sealed class Modals : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        public string Reply = "OK";
        public string File;
        private readonly Timer timer = new Timer { Interval = 200 };

        public Modals()
        {
            timer.Tick += Answer;
            timer.Start();
        }

        private void Answer(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                var buttons = form.Controls.OfType<Button>().ToList();
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Seen.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    Click(buttons.FirstOrDefault(b => b.Text == Reply) ?? buttons.First());
                }
                else if (form.Text == "Select a Hex File for Upload")
                {
                    form.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = File;
                    Click(buttons.Single(b => b.Text == "Open"));
                }
                else
                {
                    Seen.Add(form.Text);
                    Click((Button)form.AcceptButton);
                }
            }
        }

        /// <summary>Clicks once this tick is over, so that a window the click opens is answered too.</summary>
        private static void Click(Button button) => button.BeginInvoke((Action)button.PerformClick);

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
