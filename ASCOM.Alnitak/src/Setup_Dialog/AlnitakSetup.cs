/*
 * Provides a setup panel that lists detected devices, connects or disconnects the driver for one
 * instance, and shows its serial number, firmware version and driver version. On load it fills the
 * list from Ports.DeviceCache, scanning first when the driver is not connected, then sets the
 * controls to match the connection state. The connect toggle, Refresh and Force XL2 each reload
 * the list or connection and then refresh the controls. Save applies the selected device and, for
 * a connected FlipFlat with new enough firmware, the current-sense and reverse-motor options.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnitakLibrary.Management;

namespace ASCOM.Alnitak.Setup_Dialog
{
    public partial class AlnitakSetup : UserControl
    {
        /// <summary>
        /// Instance whose driver every method looks up through SharedResources.GetDriver.
        /// </summary>
        private readonly int InstanceID;

        public AlnitakSetup(int instanceID)
        {
            InstanceID = instanceID;
            InitializeComponent();
        }

        private void AlnitakSetup_Load(object sender, EventArgs e)
        {
            InitUI();
        }

        private void InitUI()
        {
            comboBoxConnections.Items.Clear();
            // Shows this assembly's own version, which is independent of any device.
            labelDriverVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            checkBoxForceXL2.Checked = Ports.DefaultToXL2Mode;
            // When disconnected this scans once, and LoadDevices scans again if the driver's
            // serial number is still not in the cache.
            if (!SharedResources.GetDriver(InstanceID).Connected)
            {
                Ports.GetDevices();
            }
            LoadDevices();
            SetupConnectionState();
        }

        /// <summary>
        /// While connected, device choice, XL2 mode and Refresh are locked, and the serial and
        /// firmware labels are filled. The optional checkboxes appear only when the firmware checks
        /// below pass. When disconnected, those checkboxes are hidden and the labels reset to
        /// placeholders.
        /// </summary>
        private void SetupConnectionState()
        {
            if (SharedResources.GetDriver(InstanceID).Connected)
            {
                checkBoxForceXL2.Enabled = false;
                comboBoxConnections.Enabled = false;
                buttonConnect.Text = "Disconnect";
                buttonRefresh.Enabled = false;
                pictureBoxPowerLight.Image = global::ASCOM.Alnitak.Properties.Resources.RedLight;
                labelSerialNumber.Text = SharedResources.GetDriver(InstanceID).SerialNumber;
                labelFirmwareVersion.Text = SharedResources.GetDriver(InstanceID).FirmwareVersion;
                if (SupportsTimeoutOff)
                {
                    checkBoxElectricCurrent.Checked = SharedResources.GetDriver(InstanceID).UseCurrentSense;
                    checkBoxElectricCurrent.Visible = true;
                }
                if (SupportsReverse)
                {
                    checkBoxReverseMotor.Checked = SharedResources.GetDriver(InstanceID).ReverseMotor;
                    checkBoxReverseMotor.Visible = true;
                }
            }
            else
            {
                checkBoxForceXL2.Enabled = true;
                comboBoxConnections.Enabled = true;
                buttonRefresh.Enabled = true;
                buttonConnect.Text = "Connect";
                pictureBoxPowerLight.Image = global::ASCOM.Alnitak.Properties.Resources.GreyLight;
                labelSerialNumber.Text = "--------";
                labelFirmwareVersion.Text = "--------";
                checkBoxElectricCurrent.Visible = false;
                checkBoxReverseMotor.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the combo box from Ports.DeviceCache, then selects the entry whose serial
        /// number equals the driver's, or else the first entry. An empty cache leaves nothing
        /// selected, and Save then does nothing.
        /// </summary>
        private void LoadDevices()
        {
            comboBoxConnections.Items.Clear();
            if (!SharedResources.GetDriver(InstanceID).Connected &&
                !Ports.DeviceCache.Any(o => o.SerialNumber == SharedResources.GetDriver(InstanceID).SerialNumber))
            {
                Ports.GetDevices();
            }

            foreach (DeviceInfo device in Ports.DeviceCache)
            {
                comboBoxConnections.Items.Add(new ComboboxItem { Text = device.FriendlyName, Value = device });
            }

            if (comboBoxConnections.Items.Count > 0)
            {
                // A serial match ends the method early. An empty serial, or one with no match
                // (caught by the -1 check), ends at index 0.
                if (SharedResources.GetDriver(InstanceID).SerialNumber != string.Empty)
                {
                    foreach (object item in comboBoxConnections.Items)
                    {
                        if ((item as ComboboxItem).Value.SerialNumber == SharedResources.GetDriver(InstanceID).SerialNumber)
                        {
                            comboBoxConnections.SelectedItem = item;
                            return;
                        }
                    }
                }
                if (string.IsNullOrEmpty(SharedResources.GetDriver(InstanceID).SerialNumber))
                {
                    comboBoxConnections.SelectedIndex = 0;
                }
                if (comboBoxConnections.SelectedIndex == -1)
                {
                    comboBoxConnections.SelectedIndex = 0;
                }
            }
        }

        private void ButtonConnect_Click(object sender, EventArgs e)
        {
            ToggleConnect();
        }

        private void PictureBoxPowerLight_Click(object sender, EventArgs e)
        {
            ToggleConnect();
        }

        /// <summary>
        /// Disconnecting needs no device. Connecting first points the driver at the selected entry
        /// with ChangeConnection and only then sets Connected. On any exception the message is
        /// shown and SetupConnectionState is skipped, so the controls keep their earlier state.
        /// </summary>
        private void ToggleConnect()
        {
            try
            {
                if (SharedResources.GetDriver(InstanceID).Connected)
                {
                    SharedResources.GetDriver(InstanceID).Connected = false;
                }
                else
                {
                    SharedResources.GetDriver(InstanceID).ChangeConnection((comboBoxConnections.SelectedItem as ComboboxItem).Value);
                    SharedResources.GetDriver(InstanceID).Connected = true;
                }
                SetupConnectionState();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // The finally block restores the cursor even when the scan throws.
                Cursor.Current = Cursors.WaitCursor;
                Ports.GetDevices();
                LoadDevices();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// ChangeConnection runs only while disconnected, so a live connection is never moved to
        /// another device. Each option is written only when connected, supported and different from
        /// the driver's current value.
        /// </summary>
        internal void Save()
        {
            if (comboBoxConnections.SelectedItem != null)
            {
                if (!SharedResources.GetDriver(InstanceID).Connected)
                {
                    SharedResources.GetDriver(InstanceID).ChangeConnection((comboBoxConnections.SelectedItem as ComboboxItem).Value);
                }
                if (SupportsTimeoutOff && SharedResources.GetDriver(InstanceID).Connected && checkBoxElectricCurrent.Checked != SharedResources.GetDriver(InstanceID).UseCurrentSense)
                {
                    SharedResources.GetDriver(InstanceID).UseCurrentSense = checkBoxElectricCurrent.Checked;
                }
                if (SupportsReverse && SharedResources.GetDriver(InstanceID).Connected && checkBoxReverseMotor.Checked != SharedResources.GetDriver(InstanceID).ReverseMotor)
                {
                    SharedResources.GetDriver(InstanceID).ReverseMotor = checkBoxReverseMotor.Checked;
                }
            }
        }

        /// <summary>
        /// True only for the FlipFlat driver type with firmware that parses as an integer of at
        /// least 202. A version string that is not a plain integer gives false.
        /// </summary>
        internal bool SupportsTimeoutOff
        {
            get
            {
                int firmware;
                return SharedResources.GetDriver(InstanceID).DriverType == global::AlnitakLibrary.Drivers.FlipFlat
                    && int.TryParse(SharedResources.GetDriver(InstanceID).FirmwareVersion, out firmware)
                    && firmware >= 202;
            }
        }

        /// <summary>
        /// Same test with 203, so firmware 202 shows the current-sense option but not reverse.
        /// </summary>
        internal bool SupportsReverse
        {
            get
            {
                int firmware;
                return SharedResources.GetDriver(InstanceID).DriverType == global::AlnitakLibrary.Drivers.FlipFlat
                    && int.TryParse(SharedResources.GetDriver(InstanceID).FirmwareVersion, out firmware)
                    && firmware >= 203;
            }
        }

        /// <summary>
        /// Acts only on a real change, so when InitUI sets Checked to the current mode, no rescan
        /// follows. A new mode rescans and reloads the list. The outer catch reports a failure to
        /// set the mode itself.
        /// </summary>
        private void checkBoxForceXL2_CheckedChanged(object sender, EventArgs e)
        {
            if (Ports.DefaultToXL2Mode != checkBoxForceXL2.Checked)
            {
                try
                {
                    Ports.DefaultToXL2Mode = checkBoxForceXL2.Checked;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        Ports.GetDevices();
                        LoadDevices();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
