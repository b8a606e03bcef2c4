/*
 * Runs a panel docked at the bottom of the window for a thyristor module. It reads the module
 * form's thyristor settings to decide which controls, knob range and meters to show, turns raw
 * acquisition arrays into meter readings, and writes user actions back into those settings or
 * sends them to the acquisition controller. OnLoad must run before the methods that depend on
 * settings, because it stores the module form in moduleForm and subscribes OnSettingsChanged to
 * the mode and state settings. SetMeterData stores its computed values in the meter data fields
 * that the DisplayMeter methods read, so showing a meter again reuses the last result. Layout
 * happens in two steps: UpdateButtonSetting and UpdateKnobSetting choose what is visible, then
 * UpdateKnobsAndMetersPosition packs the visible boxes from left to right.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Reflection;
using RaltaLia.Localization;
using RaltaLia.Instruments.CalsaRen.Resources.Translation;
using RaltaLia.AcqInterfaces;
using RaltaLia.Windows.Forms;
using RaltaLia.Acq;
using RaltaLia.LVDacEms.LVEmsCommon;
using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;
using RaltaLia.Settings;

namespace RaltaLia.Instruments.CalsaRen
{
    public partial class CalsaRenGraphicPanel : DockContent, ITranslatableContainer
    {
        /// <summary>
        /// Module form that holds the thyristor settings
        /// </summary>
        private CalsaRenModuleForm moduleForm;

        /// <summary>
        /// Module index that identifies the 9063 module
        /// </summary>
        private int module9063Index;

        /// <summary>
        /// Constructor
        /// </summary>
        public CalsaRenGraphicPanel()
        {
            // Must come first, because every control field is null until the designer code has
            // created it.
            InitializeComponent();

            //move group box controls to graphic module left border
            relayControlGrpBox.Left = 10;
            // The On and Off pictures of each pair get the same Top (the designer put them at 64
            // and 83), so they overlap. SetMeterData always makes exactly one of each pair
            // visible, so the two images swap in place.
            pictureBoxDigOutOff.Top = 65;
            pictureBoxDigOutOn.Top = 65;
            pictureBoxTripOff.Top = 65;
            pictureBoxTripOn.Top = 65;

            // Registers this panel's language provider under the panel itself, so the translation
            // IDs set in the designer can be found by panel.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, languageProvider);
        }

        public System.Resources.ResourceManager GetRessMgr()
        {
            // Returns the translation resource manager of the assembly this code runs in, not the
            // assembly of a caller.
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// First Knob GroupBox
        /// </summary>
        public LVGroupBox FirstKnobGrpBox
        {
            // Gives callers the box itself, so they can read or change its visibility and layout
            // directly.
            get { return firstKnobGrpBox; }
        }

        /// <summary>
        /// Sets the text of the first knob groupbox
        /// </summary>
        public string FirstKnobGrpBoxText
        {
            // Write-only, and routed through LVThreadSafe.SetText. UpdateKnobSetting sets it by
            // name through SetPropertyFromResKey("...", "FirstKnobGrpBoxText"), so renaming the
            // property breaks those calls without a compile error.
            set { LVThreadSafe.SetText(firstKnobGrpBox, value); }
        }

        /// <summary>
        /// First Knob Button
        /// </summary>
        public LVKnobBtn FirstKnobButton
        {
            // OnLoad reaches the knob through this getter, on the module form's
            // ThyristorCtrlGraphicPanel, to set its starting value.
            get { return firstKnobButton; }
        }

        /// <summary>
        /// Button Start/Stop
        /// </summary>
        public LVCheckBox ButtonStartStop
        {
            // The check state of this button is driven from the StartStop setting in
            // OnSettingsChanged, not from its own clicks.
            get { return buttonStartStop; }
        }

        /// <summary>
        /// Meter
        /// </summary>
        public RaltaLia.Windows.Forms.Meter Meter
        {
            // Exposes meter1 only; meter2 and meter3 are public fields with no matching property.
            get { return meter1; }
        }

        /// <summary>
        /// Continuous refresh button
        /// </summary>
        public System.Windows.Forms.CheckBox ContRefreshButton
        {
            // Exposed as the base CheckBox type, so callers can read or set Checked but see none
            // of the LVCheckBox members.
            get { return contRefreshButton; }
        }

        /// <summary>
        /// Empty on purpose so a derived panel may override it; nothing in this class calls it.
        /// </summary>
        public virtual void UpdateData(LVAcqData inputData)
        {
            // No Default Implementation
        }

        /// <summary>
        /// Sets the meter data
        /// </summary>
        /// <param name="data">Data to display on the meter</param>
        public void SetMeterData(float[] data)
        {
            // Each setting is read and cast once at the start. The casts expect the stored values
            // to be these enum, int and float types, and throw if a stored value is of another
            // type.
            LVEmsThyristor.FunctionType lThyristorType = (LVEmsThyristor.FunctionType)moduleForm.SettingsThyristor["ThyristorType"].Value;
            LVEmsThyristor.CtrlModeSinglePhase lSinglePhaseControlMode = (LVEmsThyristor.CtrlModeSinglePhase)moduleForm.SettingsThyristor["CtrlModeSinglePhase"].Value;
            LVEmsThyristor.CtrlModeThreePhase lThreePhaseControlMode = (LVEmsThyristor.CtrlModeThreePhase)moduleForm.SettingsThyristor["CtrlModeThreePhase"].Value;
            LVEmsThyristor.ControlInputEnum lControlInput = (LVEmsThyristor.ControlInputEnum)moduleForm.SettingsThyristor["ControlInput"].Value;
            LVEmsThyristor.OnTimeControlEnum lOnTimeControl = (LVEmsThyristor.OnTimeControlEnum)moduleForm.SettingsThyristor["OnTimeControl"].Value;
            // The period and on-time values are read every time, even though only the manual
            // duty-cycle branch below uses them.
            int lPeriod = (int)moduleForm.SettingsThyristor["PeriodInCycles"].Value;
            int lOnTime = (int)moduleForm.SettingsThyristor["OnTimeInCycles"].Value;
            float lPeriodInSec = (float)moduleForm.SettingsThyristor["PeriodInS"].Value;
            float lOnTimeInSec = (float)moduleForm.SettingsThyristor["OnTimeInS"].Value;

            // Only meter1Data is cleared on each call. meter2Data and meter3Data keep their last
            // values unless the motor branch writes them.
            meter1Data = 0;

            // Phase-angle modes. The angle is computed even when the control input is Manual, but
            // UpdateMeters shows meter1 for these modes only when the input is external.
            if (// Full Wave Rectifier
                lThyristorType == LVEmsThyristor.FunctionType.Ac2ActivePower ||
                // Half Wave Rectifier
                lThyristorType == LVEmsThyristor.FunctionType.Ac1ActivePower ||
                // Power Controller SinglePhase
                lThyristorType == LVEmsThyristor.FunctionType.Ac3ActivePower ||
                // Universal
                lThyristorType == LVEmsThyristor.FunctionType.MultipleDimmer ||
                // OneShot SinglePhase PhaseAngle
                (lThyristorType == LVEmsThyristor.FunctionType.AcArcCosine && lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.LowVoltage) ||
                // Pulsed ThreePhase PhaseAngle
                (lThyristorType == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime && lThreePhaseControlMode == LVEmsThyristor.CtrlModeThreePhase.ByTime))
            {
                // Scales the raw value to 0 to 180 degrees. For example, data[0] = 2048 gives 2048
                // / 4095 * 180 ≈ 90.0, and 4095 gives exactly 180. Since data[0] is a float, no
                // integer division takes place.
                meter1Data = data[0] / 4095 * 180;//0 to 180 PhaseAngle
            }

            else if (lThyristorType == LVEmsThyristor.FunctionType.AcMotorFullServicePack ||
                     lThyristorType == LVEmsThyristor.FunctionType.DcChopperControl)
            {
                // For these two types the array needs at least six entries, because indices 0 to 5
                // are all read. data[0] goes to meter2, which UpdateLineCurrentMeter sets up as
                // the line current meter.
                meter2Data = data[0];

                // Any non-zero data[1] counts as tripped, so the On picture replaces the Off
                // picture at the same spot.
                if (data[1] != 0)
                {
                    this.pictureBoxTripOff.Visible = false;
                    this.pictureBoxTripOn.Visible = true;
                }
                else
                {
                    this.pictureBoxTripOff.Visible = true;
                    this.pictureBoxTripOn.Visible = false;
                }

                // data[2] switches the digital output picture pair in the same way as the trip
                // pair above.
                if (data[2] != 0)
                {
                    this.pictureBoxDigOutOff.Visible = false;
                    this.pictureBoxDigOutOn.Visible = true;
                }
                else
                {
                    this.pictureBoxDigOutOff.Visible = true;
                    this.pictureBoxDigOutOn.Visible = false;
                }

                // The reset button is enabled only while data[3] is zero.
                if (data[3] != 0)
                {
                    this.buttonReset.Enabled = false;
                }
                else
                {
                    this.buttonReset.Enabled = true;
                }

                // The float is truncated to int, so 3.9 gives level 3. The designer sets the
                // gauge's MaxLevel to 10.
                gaugeOnLineStarter.Level = (int)data[4];

                // data[5] goes to meter3, which UpdateRecoveryTimeMeter sets up.
                meter3Data = data[5];
            }
            //Duty Cycle
            else if (lOnTimeControl == LVEmsThyristor.OnTimeControlEnum.Manual)
            {
                // Inside the manual branch, only the modes checked below write meter1Data. Any
                // other type leaves it at the 0 set above.
                if (lThyristorType == LVEmsThyristor.FunctionType.AcArcCosine)
                {
                    if (lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime)
                    {
                        // Duty cycle in percent from seconds. For example, on-time 2 s over a
                        // period of 8 s gives 2 / 8 * 100 = 25.
                        meter1Data = lOnTimeInSec / lPeriodInSec * 100;
                    }
                    else if (lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle)
                    {
                        // Both values are cast to float first, so 3 / 10 gives 30 instead of
                        // integer division giving 0.
                        meter1Data = (float)lOnTime / (float)lPeriod * 100;
                    }
                }

                // A separate if rather than else-if. It cannot overlap the AcArcCosine test above
                // because the thyristor type differs.
                if (lThyristorType == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime && lThreePhaseControlMode
                    == LVEmsThyristor.CtrlModeThreePhase.ByCycles)
                {
                    // Same cycle-based percentage as the single-phase case, for example 5 / 20 *
                    // 100 = 25.
                    meter1Data = (float)lOnTime / (float)lPeriod * 100;
                }
            }

            // if the control signal come from an external analog input
            else
            {
                // Reached by any type not handled above whose on-time control is not Manual. Maps
                // the raw input to 0 to 100, for example 4095 gives 100 and 1024 gives about 25.0.
                meter1Data = data[0] / 4095 * 100;

                //if the analog input is at Voltage Reversed range(-10V)
                if (lControlInput == LVEmsThyristor.ControlInputEnum.ExternalVoltReversed)
                {
                    //The meter show a negative number
                    meter1Data = -meter1Data;
                }
            }

            // All three meters are refreshed on every call, so meter2 and meter3 show their stored
            // values even when this call did not change them.
            DisplayMeter1();
            DisplayMeter2();
            DisplayMeter3();
        }

        /// <summary>
        /// Update the knob setting 
        /// </summary>
        public void UpdateKnobSetting()
        {
            //keep values before update
            LVEmsThyristor.FunctionType lThyristorType = (LVEmsThyristor.FunctionType)moduleForm.SettingsThyristor["ThyristorType"].Value;
            // Like SetMeterData, this depends on moduleForm, which is set only in OnLoad.
            LVEmsThyristor.CtrlModeSinglePhase lSinglePhaseControlMode = (LVEmsThyristor.CtrlModeSinglePhase)moduleForm.SettingsThyristor["CtrlModeSinglePhase"].Value;
            LVEmsThyristor.CtrlModeThreePhase lThreePhaseControlMode = (LVEmsThyristor.CtrlModeThreePhase)moduleForm.SettingsThyristor["CtrlModeThreePhase"].Value;
            LVEmsThyristor.ControlInputEnum lControlInput = (LVEmsThyristor.ControlInputEnum)moduleForm.SettingsThyristor["ControlInput"].Value;
            LVEmsThyristor.OnTimeControlEnum lOnTimeControl = (LVEmsThyristor.OnTimeControlEnum)moduleForm.SettingsThyristor["OnTimeControl"].Value;
            LVEmsThyristor.CommandInputEnum lCommandInput = (LVEmsThyristor.CommandInputEnum)moduleForm.SettingsThyristor["CommandInput"].Value;

            //translations
            Type lTranslation = typeof(Strings);

            //setup knobs
            // Initialize the firing angle setting
            moduleForm.SettingsThyristor["FiringAngle"].SetDisplayName(Strings.FiringAngle);
            // Sets the lower limit of the firing angle setting. The upper limit the knob shows for
            // it (180) is set further down.
            moduleForm.SettingsThyristor["FiringAngle"].Bottom = 0.0F;

            // Initialize the command setting
            moduleForm.SettingsThyristor["Command"].SetDisplayName(Strings.Command);
            // Command moves in fine steps of 1 and coarse steps of 5, shows no decimals, and has
            // 100 as its upper limit, matching the knob's default 0 to 100 range.
            moduleForm.SettingsThyristor["Command"].FineStep = 1.0F;
            moduleForm.SettingsThyristor["Command"].CoarseStep = 5.0F;
            moduleForm.SettingsThyristor["Command"].Format = "0";
            moduleForm.SettingsThyristor["Command"].Up = 100.0F;

            // By default, set the max value and min value of knob button
            firstKnobButton.MinValue = 0.0F;
            // The defaults are reapplied on every call, so a range left over from an earlier mode,
            // such as 0 to 180, does not carry over into a branch that does not set its own.
            firstKnobButton.MinText = "0";
            // Every branch below that shows the knob first overrides these limits as needed, then
            // sets the title, step and value.
            firstKnobButton.MaxValue = 100.0F;
            firstKnobButton.MaxText = "100";

            // By default, hide knob group box
            firstKnobGrpBox.Hide();
            // Knob Enable
            firstKnobGrpBox.Enabled = true;

            // The knob box stays hidden unless a branch decides the setting is controlled manually
            // from the panel. For MultipleDimmer that means CommandInput is Manual.
            if (lThyristorType == LVEmsThyristor.FunctionType.MultipleDimmer)
            {
                // Only this branch sets Command visible. OnFirstKnobButtonMovement chooses its
                // target by which setting is visible, so this is what sends knob moves to Command.
                if (lCommandInput == LVEmsThyristor.CommandInputEnum.Manual)
                {
                    moduleForm.SettingsThyristor["Command"].Visible = true;
                    // Sets this panel's FirstKnobGrpBoxText property by name, from the translation
                    // key Command.
                    LVThreadSafe.SetPropertyFromResKey(this, lTranslation, "Command", "FirstKnobGrpBoxText");

                    // The knob takes its step and value from the stored setting. SetValueNoEvent
                    // is used instead of assigning Value, which the designer ties to
                    // OnFirstKnobButtonMovement.
                    firstKnobButton.FineStep = System.Convert.ToSingle(moduleForm.SettingsThyristor["Command"].FineStep);
                    firstKnobButton.SetValueNoEvent((float)moduleForm.SettingsThyristor["Command"].Value);
                    this.firstKnobGrpBox.Show();
                }
            }
            else if (lThyristorType == LVEmsThyristor.FunctionType.DcChopperControl)
            {
                // For DC chopper control, the knob's range copies the limits of MotorFullLoadAmps
                // instead of the default 0 to 100, and its min and max texts are those same
                // numbers turned into strings.
                firstKnobButton.MaxValue = (float)moduleForm.SettingsThyristor["MotorFullLoadAmps"].Up;
                firstKnobButton.MaxText = ((float)moduleForm.SettingsThyristor["MotorFullLoadAmps"].Up).ToString();

                firstKnobButton.MinValue = (float)moduleForm.SettingsThyristor["MotorFullLoadAmps"].Bottom;
                firstKnobButton.MinText = ((float)moduleForm.SettingsThyristor["MotorFullLoadAmps"].Bottom).ToString();

                // The box is shown here with no manual-input check, unlike the other branches.
                LVThreadSafe.SetPropertyFromResKey(this, lTranslation, "MotorFullLoadAmps", "FirstKnobGrpBoxText");

                firstKnobButton.FineStep = System.Convert.ToSingle(moduleForm.SettingsThyristor["MotorFullLoadAmps"].FineStep);
                firstKnobButton.SetValueNoEvent((float)moduleForm.SettingsThyristor["MotorFullLoadAmps"].Value);
                this.firstKnobGrpBox.Show();
            }
            else if (// Full Wave Rectifier
                     lThyristorType == LVEmsThyristor.FunctionType.Ac2ActivePower ||
                     // Half Wave Rectifier
                     lThyristorType == LVEmsThyristor.FunctionType.Ac1ActivePower ||
                     // Power Controller SinglePhase
                     lThyristorType == LVEmsThyristor.FunctionType.Ac3ActivePower ||
                     // OneShot SinglePhase PhaseAngle
                     (lThyristorType == LVEmsThyristor.FunctionType.AcArcCosine &&
                      lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.LowVoltage) ||
                     // Pulsed ThreePhase PhaseAngle
                     (lThyristorType == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime &&
                      lThreePhaseControlMode == LVEmsThyristor.CtrlModeThreePhase.ByTime))
            {
                // For the phase-angle modes the knob is shown only when the control input is
                // Manual, which is the case where UpdateMeters hides the angle meter.
                if (lControlInput == LVEmsThyristor.ControlInputEnum.Manual)
                {
                    // Only the upper limit changes, so the knob runs from 0 to 180, the same range
                    // SetMeterData uses for the measured angle.
                    firstKnobButton.MaxValue = 180;
                    firstKnobButton.MaxText = "180";

                    LVThreadSafe.SetPropertyFromResKey(this, lTranslation, "FiringAngle", "FirstKnobGrpBoxText");

                    firstKnobButton.FineStep = System.Convert.ToSingle(moduleForm.SettingsThyristor["FiringAngle"].FineStep);
                    firstKnobButton.SetValueNoEvent((float)moduleForm.SettingsThyristor["FiringAngle"].Value);
                    this.firstKnobGrpBox.Show();
                }
            }
            else if (// OneShot SinglePhase Cycle
                 (lThyristorType == LVEmsThyristor.FunctionType.AcArcCosine &&
                  lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle) ||
                 // Pulsed ThreePhase Cycle
                 (lThyristorType == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime &&
                  lThreePhaseControlMode == LVEmsThyristor.CtrlModeThreePhase.ByCycles))
            {

                // Caps the on-time at the current period before the manual check, so the cap
                // applies even when the knob stays hidden. For example, a period of 10 cycles
                // limits OnTimeInCycles to 10.
                moduleForm.SettingsThyristor["OnTimeInCycles"].Up = moduleForm.SettingsThyristor["PeriodInCycles"].Value;

                if (lOnTimeControl == LVEmsThyristor.OnTimeControlEnum.Manual)
                {
                    // The knob's maximum follows the period, truncated to int, so the knob cannot
                    // go past the cap set just above.
                    firstKnobButton.MaxValue = (int)(moduleForm.SettingsThyristor["PeriodInCycles"].Value);
                    firstKnobButton.MaxText = ((int)moduleForm.SettingsThyristor["PeriodInCycles"].Value).ToString();

                    // The title comes from the key OnTimeTitle, not from the setting's own name.
                    LVThreadSafe.SetPropertyFromResKey(this, lTranslation, "OnTimeTitle", "FirstKnobGrpBoxText");

                    firstKnobButton.FineStep = System.Convert.ToSingle(moduleForm.SettingsThyristor["OnTimeInCycles"].FineStep);
                    // The value is cast to int before SetValueNoEvent, because this setting counts
                    // whole cycles.
                    firstKnobButton.SetValueNoEvent((int)moduleForm.SettingsThyristor["OnTimeInCycles"].Value);
                    this.firstKnobGrpBox.Show();
                }
            }
            else if (// OneShot SinglePhase Continuous
                     lThyristorType == LVEmsThyristor.FunctionType.AcArcCosine &&
                     lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime)
            {
                // Same cap as for cycles, but in seconds. For example, PeriodInS = 5 limits
                // OnTimeInS to 5.
                moduleForm.SettingsThyristor["OnTimeInS"].Up = moduleForm.SettingsThyristor["PeriodInS"].Value;

                if (lOnTimeControl == LVEmsThyristor.OnTimeControlEnum.Manual)
                {
                    // Kept as a float with no truncation, so a fractional period such as 2.5 s
                    // becomes the knob maximum and its text.
                    firstKnobButton.MaxValue = (float)moduleForm.SettingsThyristor["PeriodInS"].Value;
                    firstKnobButton.MaxText = ((float)moduleForm.SettingsThyristor["PeriodInS"].Value).ToString();

                    LVThreadSafe.SetPropertyFromResKey(this, lTranslation, "OnTimeInS", "FirstKnobGrpBoxText");

                    firstKnobButton.FineStep = System.Convert.ToSingle(moduleForm.SettingsThyristor["OnTimeInS"].FineStep);
                    firstKnobButton.SetValueNoEvent((float)moduleForm.SettingsThyristor["OnTimeInS"].Value);
                    this.firstKnobGrpBox.Show();
                }
            }

            //redraw panel after setting
            this.Refresh();
        }

        /// <summary>
        /// Update knobs and meters position.
        /// When knob invisible, meters and other button that knob affect get move to the knob place.
        /// </summary>
        public void UpdateKnobsAndMetersPosition()
        {
            //the knob default position
            int position = 12;

            // Start 12 pixels from the left and add 111 if the knob box is shown.
            if (firstKnobGrpBox.Visible)
            {
                position += 111;
            }

            if (relayControlGrpBox.Visible)
            {
                // Each visible box is placed at the running position, which then moves past it.
                // Hidden boxes take no space.
                relayControlGrpBox.Left = position;
                position += 111;
            }

            if (buttonStartStop.Visible)
            {
                // The label sits 6 pixels left of the slot and the button 16 pixels right of it.
                // For example, with the knob shown and the relay box hidden, position is 123, so
                // the label goes to 117, the button to 139, and the next box starts at 196.
                labelStartStop.Left = position - 6;
                buttonStartStop.Left = position + 16;
                position += 73;
            }

            if (metersGroupBox.Visible)
            {
                // Continuing that example, the meters box goes at 196 and the contactor box, if
                // shown, at 332. The 136 step is wider than the 130 width that UpdateMeters gives
                // the meters box.
                metersGroupBox.Left = position;
                position += 136;
            }

            if (contactorGrpBox.Visible)
            {
                contactorGrpBox.Left = position;
                position += 136;
            }

        }

        /// <summary>
        /// Translates this panel
        /// </summary>
        /// <param name="paramSender"></param>
        /// <param name="paramEvent"></param>
        public override void OnTranslate(object paramSender, EventArgs paramEvent)
        {
            //translations
            Type lTranslation = typeof(Strings);

            // The base translation runs first, and the specific keys below then set these texts
            // explicitly.
            base.OnTranslate(paramSender, paramEvent);

            //language (groupboxes)
            LVThreadSafe.SetPropertyFromResKey(metersGroupBox, lTranslation, "Meter", "Text");
            // Each SetPropertyFromResKey call names the target property as a string ("Text"), so
            // the property is found by name when the call runs.
            LVThreadSafe.SetPropertyFromResKey(labelStartStop, lTranslation, "StartStop", "Text");
            
            // The knob title follows the setting the knob controls now.
            UpdateKnobSetting();
            // The two relay texts and the four contactor labels are set again from their own keys,
            // replacing the shared OpenClose translation ID the designer gave some of them.
            LVThreadSafe.SetPropertyFromResKey(relayControlGrpBox, lTranslation, "RelayControl", "Text");
            LVThreadSafe.SetPropertyFromResKey(labelOpenClose, lTranslation, "OpenClose", "Text");
            LVThreadSafe.SetPropertyFromResKey(labelMotorRunning, lTranslation, "MotorRunning", "Text");
            LVThreadSafe.SetPropertyFromResKey(labelOverload, lTranslation, "Overload", "Text");
            LVThreadSafe.SetPropertyFromResKey(labelCold, lTranslation, "Cold", "Text");
            LVThreadSafe.SetPropertyFromResKey(labelHot, lTranslation, "Hot", "Text");

            // Redoes the meter setup so that meter descriptions pick up the new language.
            UpdateMeters();
        }

        /// <summary>
        /// Update buttons setting according to active thyristor function.
        /// </summary>
        public void UpdateButtonSetting()
        {
            //Get module
            CalsaRenModule lModule = CalsaRen.GetApp().Module;
            //Get Module Form
            CalsaRenModuleForm lModuleForm = (CalsaRenModuleForm)lModule.ModuleForm;

            //keep user values
            LVEmsThyristor.FunctionType lThyristorType = (LVEmsThyristor.FunctionType)lModuleForm.SettingsThyristor["ThyristorType"].Value;

            //hide all buttons
            this.relayControlGrpBox.Hide();
            // Everything is hidden first, so exactly one of the three layouts below is visible
            // afterward. Layout positions are not changed here; UpdateKnobsAndMetersPosition has
            // to be called for that.
            this.buttonStartStop.Hide();
            this.labelStartStop.Hide();
            this.contactorGrpBox.Hide();

            //turn on only needed button
            if (lThyristorType == LVEmsThyristor.FunctionType.AcControlRelay)
            {
                // The relay control type is the only one that shows both the relay box and the
                // start/stop button.
                this.relayControlGrpBox.Show();
                this.buttonStartStop.Show();
                this.labelStartStop.Show();
            }
            else if (lThyristorType == LVEmsThyristor.FunctionType.AcMotorFullServicePack ||
                     lThyristorType == LVEmsThyristor.FunctionType.DcChopperControl)
            {
                // The motor and chopper types get only the contactor box, which holds meter2,
                // meter3, the trip pictures and the start, stop and reset buttons.
                this.contactorGrpBox.Show();
            }
            else
            {
                // Every other type gets only the start/stop button and its label.
                this.buttonStartStop.Show();
                this.labelStartStop.Show();
            }

            //redraw panel after setting
            this.Refresh();
        }

        /// <summary>
        /// The index is not checked here. The Start, Stop and Reset handlers use it to pick the
        /// controller, and until this is called it keeps its default of 0.
        /// </summary>
        public void SetModule9063Index(int index)
        {
            // The new index takes effect on the next button click, because the controller is
            // looked up again on every click.
            module9063Index = index;
        }

        /// <summary>
        /// Invoked when form loading
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnLoad(object sender, EventArgs e)
        {
            //Get Module Form
            moduleForm = (CalsaRenModuleForm)CalsaRen.GetApp().MainForm;
            // Starts the knob at the stored firing angle without going through the knob's
            // ValueChanged path. Later calls to UpdateKnobSetting may change both the range and
            // the value.
            moduleForm.ThyristorCtrlGraphicPanel.FirstKnobButton.SetValueNoEvent((float)moduleForm.SettingsThyristor["FiringAngle"].Value);

            // Each of these settings leads to OnSettingsChanged, which sorts the events by setting
            // name. The subscriptions are added on every Load and never removed here.
            moduleForm.SettingsThyristor["ControlInput"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            moduleForm.SettingsThyristor["OnTimeControl"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            moduleForm.SettingsThyristor["CtrlModeSinglePhase"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            moduleForm.SettingsThyristor["CtrlModeThreePhase"].SettingsChanged += new SettingsHandler(OnSettingsChanged);

            // A change of thyristor type goes to the same handler, which refreshes the meters but
            // not the knob or the buttons.
            moduleForm.SettingsThyristor["ThyristorType"].SettingsChanged += new SettingsHandler(OnSettingsChanged);

            // StartStop and RelayControl are subscribed so the two toggle buttons follow their
            // settings, including changes made from outside this panel.
            moduleForm.SettingsThyristor["StartStop"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            moduleForm.SettingsThyristor["RelayControl"].SettingsChanged += new SettingsHandler(OnSettingsChanged);

            // Settings for panel, include meters
            UpdateMeters();

        }

        /// <summary>
        /// On Knob Movement
        /// </summary>
        /// <param name="e">Event arguments</param>
        private void OnFirstKnobButtonMovement(KnobButtonEventArgs e)
        {
            //the setting will be automatically update
            if (moduleForm.SettingsThyristor["FiringAngle"].Visible)
            {
                //fire SettingsChanged
                moduleForm.SettingsThyristor["FiringAngle"].Value = (float)firstKnobButton.Value;
            }
            else if (moduleForm.SettingsThyristor["OnTimeInCycles"].Visible)
            {
                // The checks run in a fixed order, and only the first visible setting gets the
                // value. For example, if FiringAngle and Command were both visible, Command would
                // never change. Here the value is truncated, so 7.8 stores 7.
                moduleForm.SettingsThyristor["OnTimeInCycles"].Value = (int)firstKnobButton.Value;
            }
            else if (moduleForm.SettingsThyristor["OnTimeInS"].Visible)
            {
                // Stored as a float, keeping fractional seconds.
                moduleForm.SettingsThyristor["OnTimeInS"].Value = (float)firstKnobButton.Value;
            }
            else if (moduleForm.SettingsThyristor["Command"].Visible)
            {
                // Reached only when none of the settings checked before it is visible.
                moduleForm.SettingsThyristor["Command"].Value = (float)firstKnobButton.Value;
            }
            else if (moduleForm.SettingsThyristor["MotorFullLoadAmps"].Visible)
            {
                // If no setting is visible, the move is ignored.
                moduleForm.SettingsThyristor["MotorFullLoadAmps"].Value = (float)firstKnobButton.Value;
            }
        }

        /// <summary>
        /// Invoked when Start stop button state changes.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonStartStop(object sender, EventArgs e)
        {
            // Any value other than ON, not just OFF, switches to ON. The button's check mark is
            // then set by OnSettingsChanged when the setting raises its event.
            if ((StartStopStatus)moduleForm.SettingsThyristor["StartStop"].Value != StartStopStatus.ON)
            {
                // Assigning Checked from OnSettingsChanged raises no Click event in WinForms, so
                // this handler does not run a second time.
                moduleForm.SettingsThyristor["StartStop"].Value = StartStopStatus.ON;
            }
            else
            {
                // From ON the setting goes to OFF.
                moduleForm.SettingsThyristor["StartStop"].Value = StartStopStatus.OFF;
            }
        }

        /// <summary>
        /// Invoked when Relay On off state change.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonOnOff(object sender, EventArgs e)
        {
            // Toggles the relay between Close and Open the same way. Any state other than Close
            // becomes Close.
            if ((LVEmsThyristor.RelayControlState)moduleForm.SettingsThyristor["RelayControl"].Value != LVEmsThyristor.RelayControlState.Close)
            {
                // buttonOnOff's check mark follows through the RelayControl case of
                // OnSettingsChanged.
                moduleForm.SettingsThyristor["RelayControl"].Value = LVEmsThyristor.RelayControlState.Close;
            }
            else
            {
                // From Close the relay goes to Open.
                moduleForm.SettingsThyristor["RelayControl"].Value = LVEmsThyristor.RelayControlState.Open;
            }
        }

        /// <summary>
        /// Invoked when show panel with parameters
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonShowConnections(object sender, EventArgs e)
        {
            //Get module
            CalsaRenModule lModule = CalsaRen.GetApp().Module;
            //Get Module Form
            CalsaRenModuleForm lModuleForm = (CalsaRenModuleForm)lModule.ModuleForm;

            //show panel with paramets
            lModuleForm.ConnectionsForm.Show();
        }

        /// <summary>
        /// Invoked when setting changed
        /// </summary>
        /// <param name="obj">Sender object</param>
        /// <param name="args">Event arguments</param>
        private void OnSettingsChanged(object obj, SettingEventArgs args)
        {
            // The app object is looked up by type here, not through CalsaRen.GetApp() as in the
            // button handlers.
            CalsaRen lApp = (CalsaRen)LVApp.GetApp(typeof(CalsaRen));

            switch (args.Setting.Name)
            {
                // The five mode settings share one path: rebuild the meters, then have the app
                // resend its settings for the data table.
                case "ThyristorType":
                case "ControlInput":
                case "OnTimeControl":
                case "CtrlModeSinglePhase":
                case "CtrlModeThreePhase":
                    UpdateMeters();
                    // Runs after UpdateMeters, so the panel has already been rebuilt for the new
                    // mode when the settings are sent.
                    lApp.SendSettingsForDataTableChanged();
                    break;

                case "StartStop":
                    // The button is checked only when the setting equals ON.
                    buttonStartStop.Checked = ((StartStopStatus)(moduleForm.SettingsThyristor["StartStop"].Value) == StartStopStatus.ON);
                    break;

                case "RelayControl":
                    // buttonOnOff is checked only while the relay setting is Close.
                    buttonOnOff.Checked = ((LVEmsThyristor.RelayControlState)moduleForm.SettingsThyristor["RelayControl"].Value == LVEmsThyristor.RelayControlState.Close);
                    break;

                default:
                    // All other settings are ignored here.
                    break;
            }
        }

        /// <summary>
        /// Occurs when button start was pressed.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonStartClick(object sender, EventArgs e)
        {
            //Get module
            CalsaRenModule lModule = CalsaRen.GetApp().Module;

            // The controller is found again on each click from the module's acquisition factory,
            // using module9063Index as the instance index.
            IFactory lAcqFactory = lModule.AcqFactory;
            // The cast assumes the factory returns an IEmsDaiController for that index.
            IEmsDaiController module9063 = (IEmsDaiController)lAcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);

            // Start is sent straight to the controller and does not change the StartStop setting.
            module9063.SetThyristorStart();
        }

        /// <summary>
        /// Occurs when button stop was pressed.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonStopClick(object sender, EventArgs e)
        {
            //Get module
            CalsaRenModule lModule = CalsaRen.GetApp().Module;

            // Looks up the controller the same way as the start handler.
            IFactory lAcqFactory = lModule.AcqFactory;
            // A different module9063Index set since the last click changes which controller gets
            // the command.
            IEmsDaiController module9063 = (IEmsDaiController)lAcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);

            // Stop also goes straight to the controller, with no setting involved.
            module9063.SetThyristorStop();
        }

        /// <summary>
        /// Occurs when button Refresh was pressed.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnRefreshClick(object sender, EventArgs e)
        {
            // Passes the button's Tag ("View.Refresh" in the designer) to the module form as the
            // command name, so the handler works only for senders whose Tag is such a string.
            moduleForm.OnMeterToolbarButton((string)((CheckBox)sender).Tag);

            // Unchecked at once, so this check-box button acts as a one-shot push button.
            refreshButton.Checked = false;
        }

        /// <summary>
        /// Occurs when button "Continuous Refresh" was pressed.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnContRefreshClick(object sender, EventArgs e)
        {
            // Sends the Tag ("View.ContinuousRefresh") but leaves the check state as the user set
            // it, so this button stays a toggle.
            moduleForm.OnMeterToolbarButton((string)((CheckBox)sender).Tag);
        }

        /// <summary>
        /// Sends reset to the same controller as Start and Stop. The button is enabled only while
        /// data[3] in SetMeterData is zero.
        /// </summary>
        private void OnBtnResetClick(object sender, EventArgs e)
        {
            //Get module
            CalsaRenModule lModule = CalsaRen.GetApp().Module;

            // Looked up through the factory on each click, like the other two controller commands.
            IFactory lAcqFactory = lModule.AcqFactory;
            // Uses module9063Index for the instance index.
            IEmsDaiController module9063 = (IEmsDaiController)lAcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);

            // Sends the reset command.
            module9063.SetThyristorReset();
        }

        /// <summary>
        /// Meter Settings Changed event handler
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnMeterSettingsChanged(object sender, MeterEventArgs e)
        {
            // Only meter1 raises this event, so a settings change on that meter re-shows the last
            // value computed by SetMeterData without recomputing it.
            DisplayMeter1();
        }

        /// <summary>
        /// Displays the meter
        /// </summary>
        private void DisplayMeter1()
        {
            // Shows the stored value; DisplayMeter2 and DisplayMeter3 do the same for the other
            // two meters.
            meter1.Value = meter1Data;
        }

        private void DisplayMeter2()
        {
            // meter2Data is written only by the motor and chopper branch of SetMeterData.
            meter2.Value = meter2Data;
        }

        private void DisplayMeter3()
        {
            // meter3Data also comes only from data[5] in that branch.
            meter3.Value = meter3Data;
        }

        /// <summary>
        /// Update meters feature according to the chosen active mode.
        /// </summary>
        public void UpdateMeters()
        {
            //get user value
            LVEmsThyristor.FunctionType lThyristorType = (LVEmsThyristor.FunctionType)moduleForm.SettingsThyristor["ThyristorType"].Value;
            // Reads the same mode settings as SetMeterData, so the meter shown always matches how
            // SetMeterData fills meter1Data.
            LVEmsThyristor.CtrlModeSinglePhase lSinglePhaseControlMode = (LVEmsThyristor.CtrlModeSinglePhase)moduleForm.SettingsThyristor["CtrlModeSinglePhase"].Value;
            LVEmsThyristor.CtrlModeThreePhase lThreePhaseControlMode = (LVEmsThyristor.CtrlModeThreePhase)moduleForm.SettingsThyristor["CtrlModeThreePhase"].Value;
            LVEmsThyristor.ControlInputEnum lControlInput = (LVEmsThyristor.ControlInputEnum)moduleForm.SettingsThyristor["ControlInput"].Value;

            //hide group and a meter
            this.metersGroupBox.Visible = false;
            // The meters box and meter1 start hidden on every call. The branches below show them
            // again only for modes that need a meter, so a mode with none leaves them hidden.
            this.meter1.Visible = false;

            // MultipleDimmer always shows the angle meter, whatever its control input.
            if (lThyristorType == LVEmsThyristor.FunctionType.MultipleDimmer)
            {
                //show firing angle meter
                UpdateFiringAngleMeter();
            }

            else if (lThyristorType == LVEmsThyristor.FunctionType.AcMotorFullServicePack ||
                     lThyristorType == LVEmsThyristor.FunctionType.DcChopperControl)
            {
                //show current and time meters
                UpdateLineCurrentMeter();
                // These two set up meter2 and meter3, which sit in the contactor box, so their
                // visibility depends on UpdateButtonSetting rather than on this method.
                UpdateRecoveryTimeMeter();
            }

            else if (lThyristorType == LVEmsThyristor.FunctionType.Ac2ActivePower ||
                     lThyristorType == LVEmsThyristor.FunctionType.Ac1ActivePower ||
                     lThyristorType == LVEmsThyristor.FunctionType.Ac3ActivePower ||
                     (lThyristorType == LVEmsThyristor.FunctionType.AcArcCosine &&
                      lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.LowVoltage) ||
                     (lThyristorType == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime &&
                      lThreePhaseControlMode == LVEmsThyristor.CtrlModeThreePhase.ByTime))
            {
                //if control setting comes from knob, don't show firing angle meter
                //otherwise (external input)
                if (lControlInput != LVEmsThyristor.ControlInputEnum.Manual)
                {
                    //show firing angle meter
                    UpdateFiringAngleMeter();
                }
            }

            // A separate if, not part of the chain above. Its conditions do not overlap any branch
            // of the chain, so it never overrides a setup that the chain made.
            if ((lThyristorType == LVEmsThyristor.FunctionType.AcArcCosine &&
                 lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle) ||
                (lThyristorType == LVEmsThyristor.FunctionType.AcArcCosine &&
                 lSinglePhaseControlMode == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime) ||
                (lThyristorType == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime &&
                 lThreePhaseControlMode == LVEmsThyristor.CtrlModeThreePhase.ByCycles))
            {
                //show duty cycle meter
                UpdateDutyCycleMeter();
            }

            //redraw panel after setting
            this.Refresh();
        }

        /// <summary>
        /// Show firing angle meter.
        /// </summary>
        private void UpdateFiringAngleMeter()
        {
            //translations
            Type lTranslation = typeof(Strings);

            //initial panel setings
            this.metersGroupBox.Width = 130;
            // Both meter1 setups resize the meters box to 130 by 170, narrower than the 173 set in
            // the designer.
            this.metersGroupBox.Height = 170;
            this.metersGroupBox.Visible = true;

            // Replaces meter1's meter type on each call, so whichever setup runs last decides what
            // meter1 shows.
            this.meter1.MeterType = new LVMeterType("FiringAngle", 0, new CalsaRenAngleFunction());
            // One decimal place, matching the fractional degrees that SetMeterData computes.
            this.meter1.Precision = "#0.0";

            // The description comes from a translation key, which is why OnTranslate calls
            // UpdateMeters again.
            LVThreadSafe.SetPropertyFromResKey(this.meter1, lTranslation, "MeterFiringAngleDesc", "Description");
            // Selects mode 0, then UpdateMode applies the new meter type and mode.
            this.meter1.Modes.CurrentModeIndex = 0;
            this.meter1.UpdateMode();
            // Shown last, after it has been fully set up.
            this.meter1.Visible = true;
        }

        /// <summary>
        /// Show line current meter.
        /// </summary>
        private void UpdateLineCurrentMeter()
        {
            //translations
            Type lTranslation = typeof(Strings);

            // Line current is shown with no decimals, unlike the one-decimal formats used for
            // meter1.
            this.meter2.MeterType = new LVMeterType("LineCurrent", 0, new CalsaRenCurrentFunction());
            this.meter2.Precision = "#0";

            // Its description comes from MeterLineCurrentDesc.
            LVThreadSafe.SetPropertyFromResKey(this.meter2, lTranslation, "MeterLineCurrentDesc", "Description");
            // Selects mode 0 and applies it. Unlike the meter1 setups, the visibility of meter2
            // and of its box is not touched here.
            this.meter2.Modes.CurrentModeIndex = 0;
            this.meter2.UpdateMode();
        }

        /// <summary>
        /// Show recovery time meter.
        /// </summary>
        private void UpdateRecoveryTimeMeter()
        {
            //translations
            Type lTranslation = typeof(Strings);

            // Recovery time is also shown with no decimals, on meter3.
            this.meter3.MeterType = new LVMeterType("RecoveryTime", 0, new CalsaRenTimeFunction());
            this.meter3.Precision = "#0";

            // Its description comes from MeterRecoveryTimeDesc.
            LVThreadSafe.SetPropertyFromResKey(this.meter3, lTranslation, "MeterRecoveryTimeDesc", "Description");
            // Selects mode 0 and applies it, without changing visibility.
            this.meter3.Modes.CurrentModeIndex = 0;
            this.meter3.UpdateMode();
        }

        /// <summary>
        /// Show duty cycle meter.
        /// </summary>
        private void UpdateDutyCycleMeter()
        {
            //translations
            Type lTranslation = typeof(Strings);

            //initial panel settings
            this.metersGroupBox.Width = 130;
            // Same box size and visibility steps as the firing angle setup, because both use
            // meter1.
            this.metersGroupBox.Height = 170;
            this.metersGroupBox.Visible = true;

            // Gives meter1 the duty cycle type, matching the percentages computed in
            // SetMeterData's manual duty-cycle branch.
            this.meter1.MeterType = new LVMeterType("DutyCycle", 0, new CalsaRenDutyCycleFunction());
            this.meter1.Precision = "#0.0";

            // Its description comes from MeterDutyCycleDesc.
            LVThreadSafe.SetPropertyFromResKey(this.meter1, lTranslation, "MeterDutyCycleDesc", "Description");
            this.meter1.Modes.CurrentModeIndex = 0;
            this.meter1.UpdateMode();
            // Shown only after its type, precision, description and mode have been applied.
            this.meter1.Visible = true;
        }
    }
}
