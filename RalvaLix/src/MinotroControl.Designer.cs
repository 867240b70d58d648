namespace RalvaLix
{
    partial class MinotroControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.openCloseGroup = new System.Windows.Forms.GroupBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHalt = new System.Windows.Forms.Button();
            this.coverStateLabel = new System.Windows.Forms.Label();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.lightGroup = new System.Windows.Forms.GroupBox();
            this.brightnessTextBox = new System.Windows.Forms.TextBox();
            this.brightnessSlider = new System.Windows.Forms.TrackBar();
            this.elOnButton = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.pictureBoxPowerLight = new System.Windows.Forms.PictureBox();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            this.toolTipBrightness = new System.Windows.Forms.ToolTip(this.components);
            this.buttonSetup = new System.Windows.Forms.Button();
            this.openCloseGroup.SuspendLayout();
            this.lightGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brightnessSlider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerLight)).BeginInit();
            this.SuspendLayout();
            // 
            // openCloseGroup
            // 
            this.openCloseGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.openCloseGroup.Controls.Add(this.buttonClose);
            this.openCloseGroup.Controls.Add(this.buttonHalt);
            this.openCloseGroup.Controls.Add(this.coverStateLabel);
            this.openCloseGroup.Controls.Add(this.buttonOpen);
            this.openCloseGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.openCloseGroup.Location = new System.Drawing.Point(7, 50);
            this.openCloseGroup.Name = "openCloseGroup";
            this.openCloseGroup.Size = new System.Drawing.Size(153, 236);
            this.openCloseGroup.TabIndex = 7;
            this.openCloseGroup.TabStop = false;
            this.openCloseGroup.Text = "Cover";
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(39, 207);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 11;
            this.buttonClose.Text = "CLOSE";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // buttonHalt
            // 
            this.buttonHalt.Location = new System.Drawing.Point(39, 178);
            this.buttonHalt.Name = "buttonHalt";
            this.buttonHalt.Size = new System.Drawing.Size(75, 23);
            this.buttonHalt.TabIndex = 10;
            this.buttonHalt.Text = "HALT";
            this.buttonHalt.UseVisualStyleBackColor = true;
            this.buttonHalt.Click += new System.EventHandler(this.ButtonHalt_Click);
            // 
            // coverStateLabel
            // 
            this.coverStateLabel.BackColor = System.Drawing.Color.White;
            this.coverStateLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.coverStateLabel.Location = new System.Drawing.Point(6, 27);
            this.coverStateLabel.Name = "coverStateLabel";
            this.coverStateLabel.Size = new System.Drawing.Size(125, 21);
            this.coverStateLabel.TabIndex = 6;
            this.coverStateLabel.Text = "NOT CLOSED";
            this.coverStateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(39, 149);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 4;
            this.buttonOpen.Text = "OPEN";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // lightGroup
            // 
            this.lightGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lightGroup.Controls.Add(this.brightnessTextBox);
            this.lightGroup.Controls.Add(this.brightnessSlider);
            this.lightGroup.Controls.Add(this.elOnButton);
            this.lightGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lightGroup.Location = new System.Drawing.Point(166, 50);
            this.lightGroup.Name = "lightGroup";
            this.lightGroup.Size = new System.Drawing.Size(152, 236);
            this.lightGroup.TabIndex = 8;
            this.lightGroup.TabStop = false;
            this.lightGroup.Text = "Lamp";
            // 
            // brightnessTextBox
            // 
            this.brightnessTextBox.Enabled = false;
            this.brightnessTextBox.Location = new System.Drawing.Point(20, 26);
            this.brightnessTextBox.MaxLength = 3;
            this.brightnessTextBox.Name = "brightnessTextBox";
            this.brightnessTextBox.Size = new System.Drawing.Size(112, 22);
            this.brightnessTextBox.TabIndex = 6;
            this.brightnessTextBox.Text = "Set Brightness";
            this.brightnessTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.brightnessTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.brightnessTextBox_KeyPress);
            // 
            // brightnessSlider
            // 
            this.brightnessSlider.AutoSize = false;
            this.brightnessSlider.LargeChange = 10;
            this.brightnessSlider.Location = new System.Drawing.Point(58, 54);
            this.brightnessSlider.Maximum = 255;
            this.brightnessSlider.Name = "brightnessSlider";
            this.brightnessSlider.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.brightnessSlider.Size = new System.Drawing.Size(36, 147);
            this.brightnessSlider.TabIndex = 2;
            this.brightnessSlider.TickFrequency = 20;
            this.brightnessSlider.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.brightnessSlider.Scroll += new System.EventHandler(this.BrightnessSlider_Scroll);
            this.brightnessSlider.KeyUp += new System.Windows.Forms.KeyEventHandler(this.BrightnessSlider_KeyUp);
            // 
            // elOnButton
            // 
            this.elOnButton.Location = new System.Drawing.Point(20, 207);
            this.elOnButton.Name = "elOnButton";
            this.elOnButton.Size = new System.Drawing.Size(112, 23);
            this.elOnButton.TabIndex = 5;
            this.elOnButton.Text = "TURN ON";
            this.elOnButton.UseVisualStyleBackColor = true;
            this.elOnButton.Click += new System.EventHandler(this.ELOnButton_Click);
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(33, 3);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(75, 23);
            this.buttonConnect.TabIndex = 21;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.ButtonConnect_Click);
            // 
            // pictureBoxPowerLight
            // 
            this.pictureBoxPowerLight.Image = global::RalvaLix.Properties.Resources.GreyLight;
            this.pictureBoxPowerLight.Location = new System.Drawing.Point(7, 5);
            this.pictureBoxPowerLight.Name = "pictureBoxPowerLight";
            this.pictureBoxPowerLight.Size = new System.Drawing.Size(20, 22);
            this.pictureBoxPowerLight.TabIndex = 19;
            this.pictureBoxPowerLight.TabStop = false;
            this.pictureBoxPowerLight.Click += new System.EventHandler(this.PictureBoxPowerLight_Click);
            // 
            // timerStatus
            // 
            this.timerStatus.Enabled = true;
            this.timerStatus.Tick += new System.EventHandler(this.TimerStatus_Tick);
            // 
            // buttonSetup
            // 
            this.buttonSetup.Location = new System.Drawing.Point(166, 3);
            this.buttonSetup.Name = "buttonSetup";
            this.buttonSetup.Size = new System.Drawing.Size(75, 23);
            this.buttonSetup.TabIndex = 22;
            this.buttonSetup.Text = "Setup";
            this.buttonSetup.UseVisualStyleBackColor = true;
            this.buttonSetup.Click += new System.EventHandler(this.ButtonSetup_Click);
            // 
            // MinotroControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonSetup);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.openCloseGroup);
            this.Controls.Add(this.pictureBoxPowerLight);
            this.Controls.Add(this.lightGroup);
            this.Name = "MinotroControl";
            this.Size = new System.Drawing.Size(321, 295);
            this.Load += new System.EventHandler(this.MinotroControl_Load);
            this.openCloseGroup.ResumeLayout(false);
            this.lightGroup.ResumeLayout(false);
            this.lightGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brightnessSlider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerLight)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox openCloseGroup;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHalt;
        private System.Windows.Forms.Label coverStateLabel;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.GroupBox lightGroup;
        private System.Windows.Forms.TextBox brightnessTextBox;
        private System.Windows.Forms.TrackBar brightnessSlider;
        private System.Windows.Forms.Button elOnButton;
        private System.Windows.Forms.PictureBox pictureBoxPowerLight;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Timer timerStatus;
        private System.Windows.Forms.ToolTip toolTipBrightness;
        private System.Windows.Forms.Button buttonSetup;
    }
}
