namespace ASCOM.Alnitak.Setup_Dialog
{
    partial class AlnitakSetup
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.labelDriverVersion = new System.Windows.Forms.Label();
            this.labelDRV = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.labelFirmwareVersion = new System.Windows.Forms.Label();
            this.labelFWLabel = new System.Windows.Forms.Label();
            this.labelSNLable = new System.Windows.Forms.Label();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.comboBoxConnections = new System.Windows.Forms.ComboBox();
            this.pictureBoxPowerLight = new System.Windows.Forms.PictureBox();
            this.checkBoxElectricCurrent = new System.Windows.Forms.CheckBox();
            this.checkBoxReverseMotor = new System.Windows.Forms.CheckBox();
            this.checkBoxForceXL2 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerLight)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(269, 15);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(75, 23);
            this.buttonRefresh.TabIndex = 27;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // labelDriverVersion
            // 
            this.labelDriverVersion.AutoSize = true;
            this.labelDriverVersion.Location = new System.Drawing.Point(130, 91);
            this.labelDriverVersion.Name = "labelDriverVersion";
            this.labelDriverVersion.Size = new System.Drawing.Size(31, 13);
            this.labelDriverVersion.TabIndex = 26;
            this.labelDriverVersion.Text = "--------";
            // 
            // labelDRV
            // 
            this.labelDRV.AutoSize = true;
            this.labelDRV.Location = new System.Drawing.Point(48, 91);
            this.labelDRV.Name = "labelDRV";
            this.labelDRV.Size = new System.Drawing.Size(76, 13);
            this.labelDRV.TabIndex = 25;
            this.labelDRV.Text = "Driver Version:";
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.AutoSize = true;
            this.labelSerialNumber.Location = new System.Drawing.Point(130, 46);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.Size = new System.Drawing.Size(31, 13);
            this.labelSerialNumber.TabIndex = 24;
            this.labelSerialNumber.Text = "--------";
            // 
            // labelFirmwareVersion
            // 
            this.labelFirmwareVersion.AutoSize = true;
            this.labelFirmwareVersion.Location = new System.Drawing.Point(130, 68);
            this.labelFirmwareVersion.Name = "labelFirmwareVersion";
            this.labelFirmwareVersion.Size = new System.Drawing.Size(31, 13);
            this.labelFirmwareVersion.TabIndex = 23;
            this.labelFirmwareVersion.Text = "--------";
            // 
            // labelFWLabel
            // 
            this.labelFWLabel.AutoSize = true;
            this.labelFWLabel.Location = new System.Drawing.Point(34, 68);
            this.labelFWLabel.Name = "labelFWLabel";
            this.labelFWLabel.Size = new System.Drawing.Size(90, 13);
            this.labelFWLabel.TabIndex = 22;
            this.labelFWLabel.Text = "Firmware Version:";
            // 
            // labelSNLable
            // 
            this.labelSNLable.AutoSize = true;
            this.labelSNLable.Location = new System.Drawing.Point(48, 46);
            this.labelSNLable.Name = "labelSNLable";
            this.labelSNLable.Size = new System.Drawing.Size(76, 13);
            this.labelSNLable.TabIndex = 21;
            this.labelSNLable.Text = "Serial Number:";
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(188, 15);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(75, 23);
            this.buttonConnect.TabIndex = 20;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.ButtonConnect_Click);
            // 
            // comboBoxConnections
            // 
            this.comboBoxConnections.FormattingEnabled = true;
            this.comboBoxConnections.Location = new System.Drawing.Point(37, 17);
            this.comboBoxConnections.Name = "comboBoxConnections";
            this.comboBoxConnections.Size = new System.Drawing.Size(145, 21);
            this.comboBoxConnections.TabIndex = 19;
            // 
            // pictureBoxPowerLight
            // 
            this.pictureBoxPowerLight.Image = global::ASCOM.Alnitak.Properties.Resources.GreyLight;
            this.pictureBoxPowerLight.Location = new System.Drawing.Point(11, 16);
            this.pictureBoxPowerLight.Name = "pictureBoxPowerLight";
            this.pictureBoxPowerLight.Size = new System.Drawing.Size(20, 22);
            this.pictureBoxPowerLight.TabIndex = 18;
            this.pictureBoxPowerLight.TabStop = false;
            this.pictureBoxPowerLight.Click += new System.EventHandler(this.PictureBoxPowerLight_Click);
            // 
            // checkBoxElectricCurrent
            // 
            this.checkBoxElectricCurrent.AutoSize = true;
            this.checkBoxElectricCurrent.Location = new System.Drawing.Point(188, 87);
            this.checkBoxElectricCurrent.Name = "checkBoxElectricCurrent";
            this.checkBoxElectricCurrent.Size = new System.Drawing.Size(157, 17);
            this.checkBoxElectricCurrent.TabIndex = 28;
            this.checkBoxElectricCurrent.Text = "Use Current for Open/Close";
            this.checkBoxElectricCurrent.UseVisualStyleBackColor = true;
            this.checkBoxElectricCurrent.Visible = false;
            // 
            // checkBoxReverseMotor
            // 
            this.checkBoxReverseMotor.AutoSize = true;
            this.checkBoxReverseMotor.Location = new System.Drawing.Point(188, 110);
            this.checkBoxReverseMotor.Name = "checkBoxReverseMotor";
            this.checkBoxReverseMotor.Size = new System.Drawing.Size(96, 17);
            this.checkBoxReverseMotor.TabIndex = 29;
            this.checkBoxReverseMotor.Text = "Reverse Motor";
            this.checkBoxReverseMotor.UseVisualStyleBackColor = true;
            this.checkBoxReverseMotor.Visible = false;
            // 
            // checkBoxForceXL2
            // 
            this.checkBoxForceXL2.AutoSize = true;
            this.checkBoxForceXL2.Location = new System.Drawing.Point(188, 64);
            this.checkBoxForceXL2.Name = "checkBoxForceXL2";
            this.checkBoxForceXL2.Size = new System.Drawing.Size(75, 17);
            this.checkBoxForceXL2.TabIndex = 30;
            this.checkBoxForceXL2.Text = "Force XL2";
            this.checkBoxForceXL2.UseVisualStyleBackColor = true;
            this.checkBoxForceXL2.CheckedChanged += new System.EventHandler(this.checkBoxForceXL2_CheckedChanged);
            // 
            // AlnitakSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxForceXL2);
            this.Controls.Add(this.checkBoxReverseMotor);
            this.Controls.Add(this.checkBoxElectricCurrent);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.labelDriverVersion);
            this.Controls.Add(this.labelDRV);
            this.Controls.Add(this.labelSerialNumber);
            this.Controls.Add(this.labelFirmwareVersion);
            this.Controls.Add(this.labelFWLabel);
            this.Controls.Add(this.labelSNLable);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.comboBoxConnections);
            this.Controls.Add(this.pictureBoxPowerLight);
            this.Name = "AlnitakSetup";
            this.Size = new System.Drawing.Size(355, 134);
            this.Load += new System.EventHandler(this.AlnitakSetup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerLight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Label labelDriverVersion;
        private System.Windows.Forms.Label labelDRV;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.Label labelFirmwareVersion;
        private System.Windows.Forms.Label labelFWLabel;
        private System.Windows.Forms.Label labelSNLable;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.ComboBox comboBoxConnections;
        private System.Windows.Forms.PictureBox pictureBoxPowerLight;
        private System.Windows.Forms.CheckBox checkBoxElectricCurrent;
        private System.Windows.Forms.CheckBox checkBoxReverseMotor;
        private System.Windows.Forms.CheckBox checkBoxForceXL2;
    }
}
