using System;
using System.Diagnostics;
using System.Windows.Forms;
using ASCOM;
using ASCOM.Utilities;
using ASCOM.DeviceInterface;
using System.Drawing;
using System.IO.Ports;
using RalvaLix.Properties;
using ASCOM.DriverAccess;

namespace RalvaLix
{
    public partial class MinotroControl : UserControl
    {
        // variables
        internal CoverCalibrator Minotro;
        private string p_ProgID = "ASCOM.JalrobexAlnitak.CoverCalibrator";
        private bool LastState = false;
        private bool BrightnessChanged;

        public string ProgID
        {
            get
            {
                return p_ProgID;
            }
            private set
            {
                p_ProgID = value;
            }
        }

        public string DeviceName
        {
            get
            {
                if (Minotro == null)
                    return "";
                else
                    return Minotro.Action("DeviceName", "");
            }
        }

        public MinotroControl()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Creates the control for the driver with the given ProgID.
        /// </summary>
        /// <param name="ProgID"></param>
        public MinotroControl(string ProgID)
        {
            InitializeComponent();
            this.ProgID = ProgID;
            // Creating the driver object does not connect it. The connection is made only through
            // ToggleConnect.
            Minotro = new CoverCalibrator(ProgID);
        }


        private void MinotroControl_Load(object sender, EventArgs e)
        {

        }

        private void TimerStatus_Tick(object sender, EventArgs e)
        {
            // Polling runs on the UI thread. The designer sets no interval, so the timer uses the
            // Windows Forms default of 100 ms.
            MinotroStatusRefresh();
        }

        // checks the state of the device and turns the interface items on or off depending on that state
        private void MinotroStatusRefresh()
        {
            try
            {
                // A null driver, as left by the parameterless constructor, is treated the same as
                // a disconnected one.
                if (Minotro?.Connected ?? false )
                {
                    // driver is connected
                    buttonConnect.Text = "Disconnect";
                    // LastState holds the connection state from the previous tick, so the power
                    // image is replaced only when the state changes and not on every poll.
                    if (!LastState)
                    {
                        pictureBoxPowerLight.Image = global::RalvaLix.Properties.Resources.RedLight;      // Set graphic
                        
                    }
                    LastState = true;                                                   // Update status checker
                    // This switch and the calibrator switch below are read on every tick. Each
                    // branch sets every button it uses, so the display follows the device even
                    // when the state was changed somewhere else.
                    switch (Minotro.CoverState)
                    {
                        case CoverStatus.NotPresent:                                        // device has no cover
                            coverStateLabel.Text = "------";
                            openCloseGroup.Visible = false;
                            openCloseGroup.Enabled = false;
                            break;
                        case CoverStatus.Closed:                                            // cover is in the closed state
                            coverStateLabel.Text = "Closed";
                            buttonOpen.Enabled = true;
                            buttonClose.Enabled = false;
                            buttonHalt.Enabled = false;
                            openCloseGroup.Visible = true;
                            openCloseGroup.Enabled = true;
                            break;
                        case CoverStatus.Moving:                                            // cover is moving
                            coverStateLabel.Text = "Moving";
                            buttonOpen.Enabled = false;
                            buttonClose.Enabled = false;
                            buttonHalt.Enabled = true;
                            openCloseGroup.Visible = true;
                            openCloseGroup.Enabled = true;
                            break;
                        case CoverStatus.Open:                                              // cover is in open state
                            buttonOpen.Enabled = false;
                            buttonClose.Enabled = true;
                            buttonHalt.Enabled = false;
                            coverStateLabel.Text = "Open";
                            openCloseGroup.Visible = true;
                            openCloseGroup.Enabled = true;
                            break;
                        case CoverStatus.Unknown:                                           // cover is in an unknown state
                            buttonOpen.Enabled = true;
                            buttonClose.Enabled = true;
                            buttonHalt.Enabled = false;
                            coverStateLabel.Text = "Unknown";
                            openCloseGroup.Visible = true;
                            openCloseGroup.Enabled = true;
                            break;
                        // The Error state is shown as "Timed Out". Open and Close both stay
                        // enabled so the user can retry either way.
                        case CoverStatus.Error:                                             // cover ended in the error state
                            coverStateLabel.Text = "Timed Out";
                            buttonOpen.Enabled = true;
                            buttonClose.Enabled = true;
                            buttonHalt.Enabled = false;
                            openCloseGroup.Visible = true;
                            openCloseGroup.Enabled = true;
                            break;
                        default:
                            break;
                    }
                    // The button text set here has to match the action that ELOnButton_Click takes
                    // for the same state. For example, Unknown and Error show "TURN OFF" because a
                    // click in those states calls PanelOff.
                    switch (Minotro.CalibratorState)
                    {
                        case CalibratorStatus.NotPresent:                                   // device has no light
                            lightGroup.Visible = false;
                            lightGroup.Enabled = false;
                            ELStateOff();
                            break;
                        case CalibratorStatus.Off:                                          // light is off
                            elOnButton.Text = "TURN ON";
                            ELStateOff();
                            lightGroup.Visible = true;
                            lightGroup.Enabled = true;
                            break;
                        case CalibratorStatus.NotReady:                                     // light is not ready
                            elOnButton.Text = "STANDBY";
                            ELStateOff();
                            lightGroup.Visible = true;
                            lightGroup.Enabled = true;
                            brightnessTextBox.Enabled = true;
                            break;
                        case CalibratorStatus.Ready:                                        // light is ready
                            elOnButton.Text = "TURN OFF";
                            ELStateOn();
                            // Brightness is read back from the driver only while the lamp is
                            // Ready.
                            SetBrightness();
                            lightGroup.Visible = true;
                            lightGroup.Enabled = true;
                            brightnessTextBox.Enabled = true;
                            break;
                        case CalibratorStatus.Unknown:                                      // light is in an unknown state
                            elOnButton.Text = "TURN OFF";
                            ELStateOff();
                            lightGroup.Visible = true;
                            lightGroup.Enabled = true;
                            break;
                        case CalibratorStatus.Error:                                        // light has ended in the error state
                            elOnButton.Text = "TURN OFF";
                            ELStateOff();
                            lightGroup.Visible = true;
                            lightGroup.Enabled = true;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // driver is not connected
                    buttonConnect.Text = "Connect";
                    // The image goes back to grey only on the transition from connected to
                    // disconnected.
                    if (LastState)
                    {
                        pictureBoxPowerLight.Image = global::RalvaLix.Properties.Resources.GreyLight;        // set the graphic
                    }
                    // set it to ------ because we don't know what it is if we are not connected
                    coverStateLabel.Text = "------";
                    brightnessTextBox.Text = "------";

                    // turn the groud off because it shouldn't be used unless we are connected
                    lightGroup.Enabled = false;
                    openCloseGroup.Enabled = false;

                    LastState = false;

                }
            }
            // throw away any exceptions
            catch { }

        }

        private void ELStateOn()
        {
            brightnessTextBox.BackColor = Color.Yellow;
            brightnessTextBox.ForeColor = Color.Black;
        }

        private void ELStateOff()
        {
            brightnessTextBox.BackColor = Color.Blue;
            brightnessTextBox.ForeColor = Color.White;
        }

        private void PictureBoxPowerLight_Click(object sender, EventArgs e)
        {
            ToggleConnect();
        }

        private void ButtonConnect_Click(object sender, EventArgs e)
        {
            ToggleConnect();
        }

        // connects or disconnects the driver, application is responsible for parking the cover in closed state before disconnecting
        // if parking is required
        private void ToggleConnect()
        {
            try
            {
                if (!Minotro.Connected)                       // need to connect
                {
                    Minotro.Connected = true;
                }
                else        // need to disconnect
                {
                    // Clearing the flag means the first turn-on after reconnecting uses the
                    // driver's "LampOn" action, not the slider value.
                    BrightnessChanged = false;         // Reset the brigtness change indicator.
                    Minotro.Connected = false;
                }
                // The display is refreshed at once instead of waiting for the next timer tick.
                MinotroStatusRefresh();
            }
            catch (Exception ex)
            {
                // The inner exception's message is shown when there is one. Otherwise the outer
                // message is shown.
                MessageBox.Show(ex.InnerException?.Message ?? ex.Message);
            }
        }

        private void ButtonOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (Minotro.Connected)                  // only if we are connected
                {
                    Minotro.OpenCover();                // send the open command
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.InnerException?.Message ?? ex.Message);
            }
        }

        private void ButtonHalt_Click(object sender, EventArgs e)
        {
            try
            {
                if (Minotro.Connected)                  // only if we are connected
                {
                    Minotro.HaltCover();                // send the halt command
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.InnerException?.Message ?? ex.Message);
            }
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (Minotro.Connected)                  // only if we are connected
                {
                    Minotro.CloseCover();               // send the close command
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.InnerException?.Message ?? ex.Message);
            }
        }


        private void BrightnessSlider_Scroll(object sender, EventArgs e)
        {
            toolTipBrightness.SetToolTip(brightnessSlider, brightnessSlider.Value.ToString());    // update the slider tooltip
            UpdateBrightness();                                         // update the panel brightness
        }

        private void ELOnButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The choice is based on the state read from the driver at click time, not on the
                // button text, which can be up to one poll out of date.
                switch (Minotro.CalibratorState)
                {
                    case CalibratorStatus.Off:              // panel is off or not ready, clicking the button turns the lamp on
                    case CalibratorStatus.NotReady:
                        PanelOn();
                        break;
                    case CalibratorStatus.Ready:            // panel is lit, clicking the button turns the lamp off
                    case CalibratorStatus.Unknown:
                    case CalibratorStatus.Error:
                        PanelOff();
                        break;
                    case CalibratorStatus.NotPresent:       // there is no lamp, do nothing
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.InnerException?.Message ?? ex.Message);
            }
        }

        // will turn the panel on to a brightness determined by the brightness slider value.
        // if the brightness has not changed then the lamp is turned on by the driver's
        // "LampOn" action

        private void PanelOn()
        {
            // If the slider has not been moved while the lamp was off, the driver's own "LampOn"
            // action picks the brightness. Otherwise the pending slider value is sent.
            if (!BrightnessChanged)
            {
                Minotro.Action("LampOn", "");
            }
            else
            {
                Minotro.CalibratorOn(brightnessSlider.Value);
            }

            // The value shown is what the driver reports, not what was requested.
            brightnessTextBox.Text = Minotro.Brightness.ToString();                         // update the brightness text box
            // The slider range is 0 to 255, and setting Value outside that range throws. The
            // driver's brightness must stay inside it.
            brightnessSlider.Value = int.Parse(brightnessTextBox.Text);                     // and the slider control
        }

        private void SetBrightness()
        {
            // The text box is not overwritten while it has focus, so the poll does not wipe out a
            // number the user is typing.
            if (!brightnessTextBox.Focused)
            {
                brightnessTextBox.Text = Minotro.Brightness.ToString();
            }
            // The slider always follows the driver, even while the text box is being edited.
            brightnessSlider.Value = Minotro.Brightness;
        }

        private void PanelOff()
        {
            Minotro.CalibratorOff();                                // turn the panel off
            BrightnessChanged = false;                                     // the lamp is off so clear this flag, the next time the lamp comes on it will be the default brigthness
        }

        private void BrightnessSlider_KeyUp(object sender, KeyEventArgs e)
        {
            // Process the keyboard input
            if ((e.KeyCode == Keys.Up)
             || (e.KeyCode == Keys.Down)
             || (e.KeyCode == Keys.PageUp)
             || (e.KeyCode == Keys.PageDown))
            {
                UpdateBrightness();
                toolTipBrightness.SetToolTip(brightnessSlider, brightnessSlider.Value.ToString());    // update the slider tooltip
            }
            else
            {
                // force all other strokes to be handled by the UI not here 
                e.Handled = true;
            }
        }

        // will check the state of the panel and set the brightness if it is not off
        // if it is off then it will set the variable BrightnessChanged so that we know
        // that the next time the box turns on that it needs to be set
        private void UpdateBrightness()
        {
            try
            {
                // Any state other than Off sends the new level straight to the driver.
                if (Minotro.CalibratorState != CalibratorStatus.Off)          // panel is on, so update the currenct brightness
                {
                    Minotro.CalibratorOn(brightnessSlider.Value);
                    brightnessTextBox.Text = Minotro.Brightness.ToString();

                }
                else
                {
                    BrightnessChanged = true;                                   // panel is off, but next time we turn it on set this brightness
                    // While the lamp is off, the text box shows the pending level instead of the
                    // driver value.
                    brightnessTextBox.Text = brightnessSlider.Value.ToString();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.InnerException?.Message ?? ex.Message);
            }
        }

        // dsisplays the driver's setup dialog (delegated)
        private void ButtonSetup_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when no driver object exists.
                Minotro?.SetupDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.InnerException?.Message ?? ex.Message);
            }
        }

        private void brightnessTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, backspace (8) and return (13) get through. Every other key is dropped
            // before it reaches the text box.
            if ((e.KeyChar < '0' || e.KeyChar > '9') && (e.KeyChar != (char)8 && e.KeyChar != (char)13))    // restrict foolish input except for backspace and return
            {
                e.Handled = true;
                return;
            }

            if (e.KeyChar == (char)13 || e.KeyChar == (char)10)
            {
                // handle the enter key, but don't send it to the ding box
                e.Handled = true;
                // Enter sends the typed level to the lamp. Nothing is sent while digits are still
                // being typed.
                parseInput(sender);
            }
        }

        /// <summary>
        /// Tries to turn on the Panel with the brightness passed via the textbox
        /// </summary>
        private void parseInput(object sender)
        {
            TextBox brightness = (TextBox)sender;

            // Empty or non-numeric text sends nothing and leaves the slider unchanged.
            if (brightness.Text != "" && int.TryParse(brightness.Text, out int level))
            {
                // MaxLength is 3, so up to 999 can be typed. Anything above 255 is clamped, so 300
                // becomes 255.
                if (level > 255)
                {
                    level = 255;
                }
                if (level < 0)
                {
                    level = 0;
                }
                // The level is sent even when the lamp is off. Unlike the slider path, this does
                // not set BrightnessChanged.
                Minotro.CalibratorOn(level);
                // The level is already clamped to 0..255, so it always fits the slider range.
                brightnessSlider.Value = level;
            }

        }
    }
}
