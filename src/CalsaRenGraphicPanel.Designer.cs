namespace RaltaLia.Instruments.CalsaRen
{
    partial class CalsaRenGraphicPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalsaRenGraphicPanel));
            this.components = new System.ComponentModel.Container();
            RaltaLia.Windows.Forms.ColorProportion cp1 = new RaltaLia.Windows.Forms.ColorProportion();
            RaltaLia.Windows.Forms.ColorProportion cp2 = new RaltaLia.Windows.Forms.ColorProportion();
            RaltaLia.Windows.Forms.ColorProportion cp3 = new RaltaLia.Windows.Forms.ColorProportion();
            RaltaLia.Windows.Forms.ColorProportion cp4 = new RaltaLia.Windows.Forms.ColorProportion();
            RaltaLia.Windows.Forms.ColorProportion cp5 = new RaltaLia.Windows.Forms.ColorProportion();
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.relayControlGrpBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.labelOpenClose = new RaltaLia.Windows.Forms.LVLabel();
            this.buttonOnOff = new RaltaLia.Windows.Forms.LVCheckBox();
            this.labelStartStop = new RaltaLia.Windows.Forms.LVLabel();
            this.metersGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.meter1 = new RaltaLia.Windows.Forms.Meter();
            this.contRefreshButton = new RaltaLia.Windows.Forms.LVCheckBox();
            this.refreshButton = new RaltaLia.Windows.Forms.LVCheckBox();
            this.contactorGrpBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.labelCold = new RaltaLia.Windows.Forms.LVLabel();
            this.labelHot = new RaltaLia.Windows.Forms.LVLabel();
            this.gaugeOnLineStarter = new RaltaLia.Windows.Forms.LVGaugeControl();
            this.labelOverload = new RaltaLia.Windows.Forms.LVLabel();
            this.labelMotorRunning = new RaltaLia.Windows.Forms.LVLabel();
            this.meter3 = new RaltaLia.Windows.Forms.Meter();
            this.pictureBoxTripOn = new System.Windows.Forms.PictureBox();
            this.buttonReset = new RaltaLia.Windows.Forms.LVButton();
            this.pictureBoxTripOff = new System.Windows.Forms.PictureBox();
            this.meter2 = new RaltaLia.Windows.Forms.Meter();
            this.pictureBoxDigOutOn = new System.Windows.Forms.PictureBox();
            this.pictureBoxDigOutOff = new System.Windows.Forms.PictureBox();
            this.buttonStart = new RaltaLia.Windows.Forms.LVButton();
            this.buttonStop = new RaltaLia.Windows.Forms.LVButton();
            this.firstKnobGrpBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.firstKnobButton = new RaltaLia.Windows.Forms.LVKnobBtn();
            this.buttonStartStop = new RaltaLia.Windows.Forms.LVCheckBox();
            this.buttonShowConnections = new RaltaLia.Windows.Forms.LVButton();
            this.relayControlGrpBox.SuspendLayout();
            this.metersGroupBox.SuspendLayout();
            this.contactorGrpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTripOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTripOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDigOutOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDigOutOff)).BeginInit();
            this.firstKnobGrpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // relayControlGrpBox
            // 
            this.relayControlGrpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.relayControlGrpBox.Controls.Add(this.labelOpenClose);
            this.relayControlGrpBox.Controls.Add(this.buttonOnOff);
            this.relayControlGrpBox.Location = new System.Drawing.Point(189, 7);
            this.relayControlGrpBox.Name = "relayControlGrpBox";
            this.relayControlGrpBox.Size = new System.Drawing.Size(100, 170);
            this.relayControlGrpBox.TabIndex = 13;
            this.relayControlGrpBox.TabStop = false;
            this.relayControlGrpBox.Text = "Relay Control";
            this.languageProvider.SetTranslationID(this.relayControlGrpBox, "RelayControl");
            this.relayControlGrpBox.Visible = false;
            // 
            // labelOpenClose
            // 
            this.labelOpenClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelOpenClose.Location = new System.Drawing.Point(8, 47);
            this.labelOpenClose.Name = "labelOpenClose";
            this.labelOpenClose.Size = new System.Drawing.Size(84, 13);
            this.labelOpenClose.TabIndex = 11;
            this.labelOpenClose.Text = "Open/Close";
            this.labelOpenClose.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.languageProvider.SetTranslationID(this.labelOpenClose, "OpenClose");
            // 
            // buttonOnOff
            // 
            this.buttonOnOff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOnOff.Appearance = System.Windows.Forms.Appearance.Button;
            this.buttonOnOff.Location = new System.Drawing.Point(30, 64);
            this.buttonOnOff.Name = "buttonOnOff";
            this.buttonOnOff.Size = new System.Drawing.Size(41, 41);
            this.buttonOnOff.TabIndex = 9;
            this.buttonOnOff.UseVisualStyleBackColor = true;
            this.buttonOnOff.Click += new System.EventHandler(this.OnButtonOnOff);
            // 
            // labelStartStop
            // 
            this.labelStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelStartStop.Location = new System.Drawing.Point(108, 33);
            this.labelStartStop.Name = "labelStartStop";
            this.labelStartStop.Size = new System.Drawing.Size(84, 34);
            this.labelStartStop.TabIndex = 10;
            this.labelStartStop.Text = "Start/Stop";
            this.labelStartStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.languageProvider.SetTranslationID(this.labelStartStop, "StartStop");
            // 
            // metersGroupBox
            // 
            this.metersGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.metersGroupBox.Controls.Add(this.meter1);
            this.metersGroupBox.Controls.Add(this.contRefreshButton);
            this.metersGroupBox.Controls.Add(this.refreshButton);
            this.metersGroupBox.Location = new System.Drawing.Point(295, 7);
            this.metersGroupBox.Name = "metersGroupBox";
            this.metersGroupBox.Size = new System.Drawing.Size(173, 170);
            this.metersGroupBox.TabIndex = 12;
            this.metersGroupBox.TabStop = false;
            this.languageProvider.SetTranslationID(this.metersGroupBox, "Meter");
            // 
            // meter1
            // 
            this.meter1.Active = true;
            this.meter1.AllowDrop = true;
            this.meter1.AnalogRange = RaltaLia.Windows.Forms.Meter.Range.None;
            this.meter1.AnalogValue = 0;
            this.meter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.meter1.Clipping = false;
            this.meter1.Description = "PQS1 (E1,I1)";
            this.meter1.DigitalValMax = 9999;
            this.meter1.DigitalValMin = -9999;
            this.meter1.DisplayState = RaltaLia.Windows.Forms.DisplayState.EditableValue;
            this.meter1.DisplayType = RaltaLia.Windows.Forms.DeviceType.Voltmeter;
            this.meter1.IsEditable = true;
            this.meter1.IsMeteringEms = false;
            this.meter1.Location = new System.Drawing.Point(6, 51);
            this.meter1.MeterFunction = "lvButton1";
            this.meter1.MeterName = "T1";
            this.meter1.MeterType = null;
            this.meter1.Name = "meter1";
            this.meter1.Precision = "#0.0";
            this.meter1.Size = new System.Drawing.Size(117, 109);
            this.meter1.TabIndex = 2;
            this.meter1.Value = 0;
            this.meter1.MeterSettingChanged += new RaltaLia.Windows.Forms.Meter.MeterSettingChangedHandler(this.OnMeterSettingsChanged);
            // 
            // contRefreshButton
            // 
            this.contRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.contRefreshButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.contRefreshButton.Image = ((System.Drawing.Image)(resources.GetObject("contRefreshButton.Image")));
            this.contRefreshButton.Location = new System.Drawing.Point(30, 22);
            this.contRefreshButton.Margin = new System.Windows.Forms.Padding(0);
            this.contRefreshButton.Name = "contRefreshButton";
            this.contRefreshButton.Size = new System.Drawing.Size(24, 23);
            this.contRefreshButton.TabIndex = 1;
            this.contRefreshButton.Tag = "View.ContinuousRefresh";
            this.contRefreshButton.UseVisualStyleBackColor = true;
            this.contRefreshButton.Visible = false;
            this.contRefreshButton.Click += new System.EventHandler(this.OnContRefreshClick);
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.refreshButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.refreshButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshButton.Image")));
            this.refreshButton.Location = new System.Drawing.Point(6, 22);
            this.refreshButton.Margin = new System.Windows.Forms.Padding(0);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(24, 23);
            this.refreshButton.TabIndex = 0;
            this.refreshButton.Tag = "View.Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Visible = false;
            this.refreshButton.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // contactorGrpBox
            // 
            this.contactorGrpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.contactorGrpBox.Controls.Add(this.labelCold);
            this.contactorGrpBox.Controls.Add(this.labelHot);
            this.contactorGrpBox.Controls.Add(this.gaugeOnLineStarter);
            this.contactorGrpBox.Controls.Add(this.labelOverload);
            this.contactorGrpBox.Controls.Add(this.labelMotorRunning);
            this.contactorGrpBox.Controls.Add(this.meter3);
            this.contactorGrpBox.Controls.Add(this.pictureBoxTripOn);
            this.contactorGrpBox.Controls.Add(this.buttonReset);
            this.contactorGrpBox.Controls.Add(this.pictureBoxTripOff);
            this.contactorGrpBox.Controls.Add(this.meter2);
            this.contactorGrpBox.Controls.Add(this.pictureBoxDigOutOn);
            this.contactorGrpBox.Controls.Add(this.pictureBoxDigOutOff);
            this.contactorGrpBox.Controls.Add(this.buttonStart);
            this.contactorGrpBox.Controls.Add(this.buttonStop);
            this.contactorGrpBox.Location = new System.Drawing.Point(484, 7);
            this.contactorGrpBox.Name = "contactorGrpBox";
            this.contactorGrpBox.Size = new System.Drawing.Size(598, 170);
            this.contactorGrpBox.TabIndex = 22;
            this.contactorGrpBox.TabStop = false;
            this.languageProvider.SetTranslationID(this.contactorGrpBox, "RelayControl");
            this.contactorGrpBox.Visible = false;
            // 
            // labelCold
            // 
            this.labelCold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCold.Location = new System.Drawing.Point(355, 142);
            this.labelCold.Name = "labelCold";
            this.labelCold.Size = new System.Drawing.Size(100, 24);
            this.labelCold.TabIndex = 28;
            this.labelCold.Text = "Cold";
            this.labelCold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.languageProvider.SetTranslationID(this.labelCold, "OpenClose");
            // 
            // labelHot
            // 
            this.labelHot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelHot.Location = new System.Drawing.Point(355, 20);
            this.labelHot.Name = "labelHot";
            this.labelHot.Size = new System.Drawing.Size(100, 24);
            this.labelHot.TabIndex = 27;
            this.labelHot.Text = "Hot";
            this.labelHot.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.languageProvider.SetTranslationID(this.labelHot, "OpenClose");
            // 
            // gaugeOnLineStarter
            // 
            cp1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            cp1.Proportion = 20;
            cp2.Color = System.Drawing.Color.Lime;
            cp2.Proportion = 20;
            cp3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            cp3.Proportion = 20;
            cp4.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            cp4.Proportion = 20;
            cp5.Color = System.Drawing.Color.Red;
            cp5.Proportion = 20;
            this.gaugeOnLineStarter.ColorProportions.Add(cp1);
            this.gaugeOnLineStarter.ColorProportions.Add(cp2);
            this.gaugeOnLineStarter.ColorProportions.Add(cp3);
            this.gaugeOnLineStarter.ColorProportions.Add(cp4);
            this.gaugeOnLineStarter.ColorProportions.Add(cp5);
            this.gaugeOnLineStarter.Degradable = true;
            this.gaugeOnLineStarter.Level = 0;
            this.gaugeOnLineStarter.Location = new System.Drawing.Point(388, 47);
            this.gaugeOnLineStarter.MaxLevel = 10;
            this.gaugeOnLineStarter.Name = "gaugeOnLineStarter";
            this.gaugeOnLineStarter.Size = new System.Drawing.Size(34, 92);
            this.gaugeOnLineStarter.TabIndex = 26;
            this.gaugeOnLineStarter.WidthBorder = 1;
            // 
            // labelOverload
            // 
            this.labelOverload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelOverload.Location = new System.Drawing.Point(264, 36);
            this.labelOverload.Name = "labelOverload";
            this.labelOverload.Size = new System.Drawing.Size(100, 24);
            this.labelOverload.TabIndex = 25;
            this.labelOverload.Text = "Open/Close";
            this.labelOverload.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.languageProvider.SetTranslationID(this.labelOverload, "OpenClose");
            // 
            // labelMotorRunning
            // 
            this.labelMotorRunning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelMotorRunning.Location = new System.Drawing.Point(15, 36);
            this.labelMotorRunning.Name = "labelMotorRunning";
            this.labelMotorRunning.Size = new System.Drawing.Size(100, 23);
            this.labelMotorRunning.TabIndex = 24;
            this.labelMotorRunning.Text = "Open/Close";
            this.labelMotorRunning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.languageProvider.SetTranslationID(this.labelMotorRunning, "OpenClose");
            // 
            // meter3
            // 
            this.meter3.Active = true;
            this.meter3.AllowDrop = true;
            this.meter3.AnalogRange = RaltaLia.Windows.Forms.Meter.Range.None;
            this.meter3.AnalogValue = 0;
            this.meter3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.meter3.Clipping = false;
            this.meter3.Description = "PQS1 (E1,I1)";
            this.meter3.DigitalValMax = 9999;
            this.meter3.DigitalValMin = -9999;
            this.meter3.DisplayState = RaltaLia.Windows.Forms.DisplayState.EditableValue;
            this.meter3.DisplayType = RaltaLia.Windows.Forms.DeviceType.Voltmeter;
            this.meter3.IsEditable = true;
            this.meter3.IsMeteringEms = false;
            this.meter3.Location = new System.Drawing.Point(464, 36);
            this.meter3.MeterFunction = "lvButton1";
            this.meter3.MeterName = "T2";
            this.meter3.MeterType = null;
            this.meter3.Name = "meter3";
            this.meter3.Precision = "#0.0";
            this.meter3.Size = new System.Drawing.Size(117, 109);
            this.meter3.TabIndex = 2;
            this.meter3.Value = 0;
            // 
            // pictureBoxTripOn
            // 
            this.pictureBoxTripOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxTripOn.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxTripOn.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTripOn.Image")));
            this.pictureBoxTripOn.Location = new System.Drawing.Point(304, 83);
            this.pictureBoxTripOn.Name = "pictureBoxTripOn";
            this.pictureBoxTripOn.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxTripOn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTripOn.TabIndex = 18;
            this.pictureBoxTripOn.TabStop = false;
            // 
            // buttonReset
            // 
            this.buttonReset.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReset.Enabled = false;
            this.buttonReset.Location = new System.Drawing.Point(291, 109);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(46, 30);
            this.buttonReset.TabIndex = 15;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = false;
            this.buttonReset.Click += new System.EventHandler(this.OnBtnResetClick);
            // 
            // pictureBoxTripOff
            // 
            this.pictureBoxTripOff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxTripOff.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxTripOff.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTripOff.Image")));
            this.pictureBoxTripOff.Location = new System.Drawing.Point(304, 64);
            this.pictureBoxTripOff.Name = "pictureBoxTripOff";
            this.pictureBoxTripOff.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxTripOff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTripOff.TabIndex = 17;
            this.pictureBoxTripOff.TabStop = false;
            // 
            // meter2
            // 
            this.meter2.Active = true;
            this.meter2.AllowDrop = true;
            this.meter2.AnalogRange = RaltaLia.Windows.Forms.Meter.Range.None;
            this.meter2.AnalogValue = 0;
            this.meter2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.meter2.Clipping = false;
            this.meter2.Description = "PQS1 (E1,I1)";
            this.meter2.DigitalValMax = 9999;
            this.meter2.DigitalValMin = -9999;
            this.meter2.DisplayState = RaltaLia.Windows.Forms.DisplayState.EditableValue;
            this.meter2.DisplayType = RaltaLia.Windows.Forms.DeviceType.Voltmeter;
            this.meter2.IsEditable = true;
            this.meter2.IsMeteringEms = false;
            this.meter2.Location = new System.Drawing.Point(139, 36);
            this.meter2.MeterFunction = "lvButton1";
            this.meter2.MeterName = "T1";
            this.meter2.MeterType = null;
            this.meter2.Name = "meter2";
            this.meter2.Precision = "#0.0";
            this.meter2.Size = new System.Drawing.Size(117, 109);
            this.meter2.TabIndex = 3;
            this.meter2.Value = 0;
            // 
            // pictureBoxDigOutOn
            // 
            this.pictureBoxDigOutOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxDigOutOn.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxDigOutOn.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDigOutOn.Image")));
            this.pictureBoxDigOutOn.Location = new System.Drawing.Point(55, 83);
            this.pictureBoxDigOutOn.Name = "pictureBoxDigOutOn";
            this.pictureBoxDigOutOn.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxDigOutOn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDigOutOn.TabIndex = 20;
            this.pictureBoxDigOutOn.TabStop = false;
            // 
            // pictureBoxDigOutOff
            // 
            this.pictureBoxDigOutOff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxDigOutOff.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxDigOutOff.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDigOutOff.Image")));
            this.pictureBoxDigOutOff.Location = new System.Drawing.Point(55, 64);
            this.pictureBoxDigOutOff.Name = "pictureBoxDigOutOff";
            this.pictureBoxDigOutOff.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxDigOutOff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDigOutOff.TabIndex = 19;
            this.pictureBoxDigOutOff.TabStop = false;
            // 
            // buttonStart
            // 
            this.buttonStart.BackColor = System.Drawing.Color.LimeGreen;
            this.buttonStart.Location = new System.Drawing.Point(15, 104);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(41, 41);
            this.buttonStart.TabIndex = 14;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = false;
            this.buttonStart.Click += new System.EventHandler(this.OnButtonStartClick);
            // 
            // buttonStop
            // 
            this.buttonStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.buttonStop.Location = new System.Drawing.Point(74, 104);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(41, 41);
            this.buttonStop.TabIndex = 15;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = false;
            this.buttonStop.Click += new System.EventHandler(this.OnButtonStopClick);
            // 
            // firstKnobGrpBox
            // 
            this.firstKnobGrpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.firstKnobGrpBox.Controls.Add(this.firstKnobButton);
            this.firstKnobGrpBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.firstKnobGrpBox.Location = new System.Drawing.Point(10, 7);
            this.firstKnobGrpBox.Name = "firstKnobGrpBox";
            this.firstKnobGrpBox.Size = new System.Drawing.Size(105, 170);
            this.firstKnobGrpBox.TabIndex = 6;
            this.firstKnobGrpBox.TabStop = false;
            this.firstKnobGrpBox.Text = "Switching Frequency";
            // 
            // firstKnobButton
            // 
            this.firstKnobButton.DragType = RaltaLia.Windows.Forms.DragType.Circular;
            this.firstKnobButton.FineStep = 10F;
            this.firstKnobButton.ForeColor = System.Drawing.Color.White;
            this.firstKnobButton.Invert = false;
            this.firstKnobButton.Location = new System.Drawing.Point(6, 28);
            this.firstKnobButton.MaxAngle = 330F;
            this.firstKnobButton.MaxText = "20000";
            this.firstKnobButton.MaxValue = 20000F;
            this.firstKnobButton.MinAngle = 30F;
            this.firstKnobButton.MinText = "100";
            this.firstKnobButton.MinValue = 100F;
            this.firstKnobButton.Name = "firstKnobButton";
            this.firstKnobButton.Radius = 50F;
            this.firstKnobButton.ShowArrows = true;
            this.mHelpProvider.SetShowHelp(this.firstKnobButton, false);
            this.firstKnobButton.Size = new System.Drawing.Size(95, 136);
            this.firstKnobButton.TabIndex = 3;
            this.firstKnobButton.TextFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.firstKnobButton.ThickMarkDegre = 30F;
            this.firstKnobButton.ThickMarkVisible = true;
            this.firstKnobButton.Value = 10000F;
            this.firstKnobButton.ValueChanged += new RaltaLia.Windows.Forms.KnobButtonChanged(this.OnFirstKnobButtonMovement);
            // 
            // buttonStartStop
            // 
            this.buttonStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonStartStop.Appearance = System.Windows.Forms.Appearance.Button;
            this.buttonStartStop.Location = new System.Drawing.Point(121, 71);
            this.buttonStartStop.Name = "buttonStartStop";
            this.buttonStartStop.Size = new System.Drawing.Size(41, 41);
            this.buttonStartStop.TabIndex = 8;
            this.buttonStartStop.UseVisualStyleBackColor = true;
            this.buttonStartStop.Click += new System.EventHandler(this.OnButtonStartStop);
            // 
            // buttonShowConnections
            // 
            this.buttonShowConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonShowConnections.Location = new System.Drawing.Point(740, 71);
            this.buttonShowConnections.Name = "buttonShowConnections";
            this.buttonShowConnections.Size = new System.Drawing.Size(100, 41);
            this.buttonShowConnections.TabIndex = 9;
            this.buttonShowConnections.Text = "Show Connections";
            this.languageProvider.SetTranslationID(this.buttonShowConnections, "ShowConnections");
            this.buttonShowConnections.Click += new System.EventHandler(this.OnButtonShowConnections);
            // 
            // CalsaRenGraphicPanel
            // 
            this.AllowEndUserDocking = false;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1230, 189);
            this.CloseButton = false;
            this.ControlBox = false;
            this.Controls.Add(this.contactorGrpBox);
            this.Controls.Add(this.relayControlGrpBox);
            this.Controls.Add(this.metersGroupBox);
            this.Controls.Add(this.labelStartStop);
            this.Controls.Add(this.buttonStartStop);
            this.Controls.Add(this.buttonShowConnections);
            this.Controls.Add(this.firstKnobGrpBox);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalsaRenGraphicPanel";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.OnLoad);
            this.relayControlGrpBox.ResumeLayout(false);
            this.metersGroupBox.ResumeLayout(false);
            this.contactorGrpBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTripOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTripOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDigOutOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDigOutOff)).EndInit();
            this.firstKnobGrpBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;
        private RaltaLia.Windows.Forms.LVGroupBox firstKnobGrpBox;
        private RaltaLia.Windows.Forms.LVKnobBtn firstKnobButton;
        private RaltaLia.Windows.Forms.LVCheckBox buttonStartStop;
        private RaltaLia.Windows.Forms.LVButton buttonShowConnections;
        private RaltaLia.Windows.Forms.LVLabel labelStartStop;
        private RaltaLia.Windows.Forms.LVGroupBox metersGroupBox;
        public RaltaLia.Windows.Forms.Meter meter1;
        private RaltaLia.Windows.Forms.LVCheckBox contRefreshButton;
        private RaltaLia.Windows.Forms.LVCheckBox refreshButton;
        private RaltaLia.Windows.Forms.LVGroupBox relayControlGrpBox;
        private RaltaLia.Windows.Forms.LVLabel labelOpenClose;
        private RaltaLia.Windows.Forms.LVCheckBox buttonOnOff;
        public RaltaLia.Windows.Forms.Meter meter2;
        private float meter1Data = 0;
        private RaltaLia.Windows.Forms.LVButton buttonStart;
        private RaltaLia.Windows.Forms.LVButton buttonStop;
        private System.Windows.Forms.PictureBox pictureBoxTripOn;
        private System.Windows.Forms.PictureBox pictureBoxTripOff;
        private System.Windows.Forms.PictureBox pictureBoxDigOutOff;
        private RaltaLia.Windows.Forms.LVButton buttonReset;
        private RaltaLia.Windows.Forms.LVGroupBox contactorGrpBox;
        private float meter2Data = 0;
        private float meter3Data = 0;
        private System.Windows.Forms.PictureBox pictureBoxDigOutOn;
        public RaltaLia.Windows.Forms.Meter meter3;
        private RaltaLia.Windows.Forms.LVLabel labelOverload;
        private RaltaLia.Windows.Forms.LVLabel labelMotorRunning;
        private RaltaLia.Windows.Forms.LVLabel labelCold;
        private RaltaLia.Windows.Forms.LVLabel labelHot;
        private RaltaLia.Windows.Forms.LVGaugeControl gaugeOnLineStarter;


    }
}
