/*
 * Copies thyristor control settings between a CalsaRenSettings table keyed by string names and a
 * CalsaRenSerializable record with one field per setting. The main form's window location and size
 * are copied along with them. Each constructor does its whole copy on construction, so callers
 * create a helper and discard it: the ref overload fills the record from the settings, and the
 * other pushes the record into the settings. The restore direction runs on the main form's UI
 * thread, re-posting itself there when needed, and applies every setting under a lock on the
 * settings object. Enum settings are stored in the record as numbers and cast back to their enum
 * types on restore.
 */
namespace RaltaLia.Instruments.CalsaRen
{
    using RaltaLia.LVDacEms.LVEmsCommon;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    public class CalsaRenHelper
    {
        /// <summary>
        /// Passing the record by ref lets the assignments in AssignSettingsToValues reach the
        /// caller's variable even if CalsaRenSerializable is a value type.
        /// </summary>
        public CalsaRenHelper(
            ref CalsaRenSerializable thyristorSerialize,
            CalsaRenSettings settings)
        {
            this.AssignSettingsToValues(
                settings,
                ref thyristorSerialize);
        }

        /// <summary>
        /// When called off the UI thread, this constructor returns before any setting is written,
        /// because AssignValuesToSettings only queues the work with BeginInvoke.
        /// </summary>
        public CalsaRenHelper(
            CalsaRenSerializable thyristorDeserialize,
            CalsaRenSettings settings)
        {
            this.AssignValuesToSettings(
                settings,
                thyristorDeserialize);
        }

        /// <summary>
        /// Has the same parameters as AssignValuesToSettings, so that method can be wrapped and
        /// passed to BeginInvoke with its two arguments in an object array.
        /// </summary>
        delegate void MethodInvoker_AssignValuesToSettings(
            CalsaRenSettings settings,
            CalsaRenSerializable thyristorDeserialize);

        public void AssignValuesToSettings(
            CalsaRenSettings settings,
            CalsaRenSerializable thyristorDeserialize)
        {
            // MainForm must be a CalsaRenModuleForm, because both branches cast it and the cast
            // throws InvalidCastException otherwise.
            if (CalsaRen.GetApp().MainForm.InvokeRequired)
            {
                CalsaRenModuleForm form = (CalsaRenModuleForm)CalsaRen.GetApp().MainForm;
                // BeginInvoke queues the call on the form's thread and returns at once. When the
                // queued call runs, InvokeRequired is false and the else branch does the work, so
                // form properties and settings are touched only on the UI thread.
                form.BeginInvoke(
                    new MethodInvoker_AssignValuesToSettings(
                        this.AssignValuesToSettings),
                    new object[] { settings, thyristorDeserialize });
            }
            else
            {
                CalsaRenModuleForm form = (CalsaRenModuleForm)CalsaRen.GetApp().MainForm;
                // Window placement is restored first, outside the lock, because it touches only
                // the form.
                form.Location = thyristorDeserialize.WindowLocation;
                form.Size = thyristorDeserialize.WindowSize;

                // Any other code that locks this same settings object sees either none or all of
                // the assignments below, including the final StartStop override.
                lock (settings)
                {
                    // The stored values are plain numbers. Each enum is cast back to its type, so
                    // that later reads such as (int)settings[...].Value unbox to the same type. A
                    // stored value outside its enum's defined range is still accepted by the cast.
                    settings["ThyristorType"].Value =
                        (LVEmsThyristor.FunctionType)thyristorDeserialize.ThyristorType;
                    // Non-enum fields are stored with whatever type the record field has.
                    // AssignSettingsToValues later unboxes them with (int) or (float), which
                    // throws InvalidCastException unless the boxed type matches exactly.
                    settings["FiringAngle"].Value =
                        thyristorDeserialize.FiringAngle;
                    settings["StartTime"].Value =
                        thyristorDeserialize.StartTime;
                    settings["StopTime"].Value =
                        thyristorDeserialize.StopTime;
                    settings["Q1"].Value =
                        (LVEmsThyristor.QState)thyristorDeserialize.Q1;
                    settings["Q2"].Value =
                        (LVEmsThyristor.QState)thyristorDeserialize.Q2;
                    settings["Q3"].Value =
                        (LVEmsThyristor.QState)thyristorDeserialize.Q3;
                    settings["Q4"].Value =
                        (LVEmsThyristor.QState)thyristorDeserialize.Q4;
                    settings["Q5"].Value =
                        (LVEmsThyristor.QState)thyristorDeserialize.Q5;
                    settings["Q6"].Value =
                        (LVEmsThyristor.QState)thyristorDeserialize.Q6;
                    // This restored value does not last. After all fields are set, StartStop
                    // becomes ON when ThyristorType is DcChopperControl or AcMotorFullServicePack,
                    // and OFF for any other type.
                    settings["StartStop"].Value =
                        (RaltaLia.Settings.StartStopStatus)thyristorDeserialize.StartStop;
                    settings["RelayControl"].Value =
                        (LVEmsThyristor.RelayControlState)thyristorDeserialize.RelayControl;
                    settings["ControlInput"].Value =
                        (LVEmsThyristor.ControlInputEnum)thyristorDeserialize.ControlInput;
                    settings["OnTimeControl"].Value =
                        (LVEmsThyristor.OnTimeControlEnum)thyristorDeserialize.OnTimeControl;
                    settings["ArcCosine"].Value =
                        (LVEmsThyristor.ArcCosineState)thyristorDeserialize.ArcCosine;
                    settings["ZeroCrossing"].Value =
                        (LVEmsThyristor.ZeroCrossingState)thyristorDeserialize.ZeroCrossing;
                    settings["CtrlModeSinglePhase"].Value =
                        thyristorDeserialize.CtrlModeSinglePhase;
                    // The settings key and the record field differ in name here: LoadConfiguration
                    // maps to ThyristorLoadConfig, and the reverse copy uses the same pair.
                    settings["LoadConfiguration"].Value =
                        thyristorDeserialize.ThyristorLoadConfig;
                    settings["CtrlModeThreePhase"].Value =
                        thyristorDeserialize.CtrlModeThreePhase;
                    settings["PeriodInCycles"].Value =
                        thyristorDeserialize.PeriodInCycles;
                    settings["PeriodInS"].Value =
                        thyristorDeserialize.PeriodInS;
                    settings["OnTimeInCycles"].Value =
                        thyristorDeserialize.OnTimeInCycles;
                    settings["OnTimeInS"].Value =
                        thyristorDeserialize.OnTimeInS;
                    settings["CommandInput"].Value =
                        (LVEmsThyristor.CommandInputEnum)thyristorDeserialize.CommandInput;
                    settings["Command"].Value =
                        thyristorDeserialize.Command;
                    settings["Kp"].Value =
                        thyristorDeserialize.Kp;
                    settings["Ki"].Value =
                        thyristorDeserialize.Ki;
                    settings["Feedback"].Value =
                        (LVEmsThyristor.FeedbackEnum)thyristorDeserialize.Feedback;
                    settings["FeedbackMax"].Value =
                        thyristorDeserialize.FeedbackMax;
                    settings["CutOffFreq"].Value =
                        thyristorDeserialize.CutOffFreq;
                    settings["InverterLimit"].Value =
                        thyristorDeserialize.InverterLimit;
                    settings["StarterMode"].Value =
                        (LVEmsThyristor.StarterModeEnum)thyristorDeserialize.StarterMode;
                    settings["MotorFullLoadAmps"].Value =
                        thyristorDeserialize.MotorFullLoadAmps;
                    settings["InitialTorque"].Value =
                        (LVEmsThyristor.InitialTorqueEnum)thyristorDeserialize.InitialTorque;
                    settings["CurrentLimit"].Value =
                        (LVEmsThyristor.CurrentLimitEnum)thyristorDeserialize.CurrentLimit;
                    settings["TStart"].Value = thyristorDeserialize.TStart;
                    settings["KickStartTime"].Value =
                        (LVEmsThyristor.KickStartTimeEnum)thyristorDeserialize.KickStartTime;
                    settings["SoftStop"].Value =
                        (LVEmsThyristor.SoftStopEnum)thyristorDeserialize.SoftStop;
                    settings["Overload"].Value =
                        (LVEmsThyristor.OverloadState)thyristorDeserialize.Overload;
                    // The check that follows reads ThyristorType back from settings, so it tests
                    // the value just assigned from the record.
                    settings["OverloadClass"].Value =
                        (LVEmsThyristor.ClassEnum)thyristorDeserialize.OverloadClass;

                    // Assign start/stop status to running state if control is to be disable
                    if(((LVEmsThyristor.FunctionType)settings["ThyristorType"].Value == LVEmsThyristor.FunctionType.DcChopperControl ||
                        (LVEmsThyristor.FunctionType)settings["ThyristorType"].Value == LVEmsThyristor.FunctionType.AcMotorFullServicePack))
                        settings["StartStop"].Value = RaltaLia.Settings.StartStopStatus.ON;
                    else
                        settings["StartStop"].Value = RaltaLia.Settings.StartStopStatus.OFF;
                }
            }
        }

        /// <summary>
        /// Runs on the calling thread without taking the settings lock, and reads Location and Size
        /// directly from the main form.
        /// </summary>
        public void AssignSettingsToValues(
            CalsaRenSettings settings,
            ref CalsaRenSerializable thyristorSerialize)
        {
            CalsaRenModuleForm form = (CalsaRenModuleForm)CalsaRen.GetApp().MainForm;

            // An (int) unbox of a setting that holds an enum succeeds when that enum's underlying
            // type is int. That is how the enum settings restored in AssignValuesToSettings are
            // read back as plain numbers.
            thyristorSerialize.ThyristorType =
                (int)settings["ThyristorType"].Value;
            // A (float) unbox succeeds only when the setting holds a boxed float. A boxed double
            // or int throws InvalidCastException rather than being converted.
            thyristorSerialize.FiringAngle =
                (float)settings["FiringAngle"].Value;
            thyristorSerialize.StartTime =
                (float)settings["StartTime"].Value;
            thyristorSerialize.StopTime =
                (float)settings["StopTime"].Value;
            thyristorSerialize.Q1 =
                (int)settings["Q1"].Value;
            thyristorSerialize.Q2 =
                (int)settings["Q2"].Value;
            thyristorSerialize.Q3 =
                (int)settings["Q3"].Value;
            thyristorSerialize.Q4 =
                (int)settings["Q4"].Value;
            thyristorSerialize.Q5 =
                (int)settings["Q5"].Value;
            thyristorSerialize.Q6 =
                (int)settings["Q6"].Value;
            thyristorSerialize.StartStop =
                (int)settings["StartStop"].Value;
            thyristorSerialize.RelayControl =
                (int)settings["RelayControl"].Value;
            thyristorSerialize.ControlInput =
                (int)settings["ControlInput"].Value;
            thyristorSerialize.OnTimeControl =
                (int)settings["OnTimeControl"].Value;
            thyristorSerialize.ArcCosine =
                (int)settings["ArcCosine"].Value;
            thyristorSerialize.ZeroCrossing =
                (int)settings["ZeroCrossing"].Value;
            thyristorSerialize.CtrlModeSinglePhase =
                (int)settings["CtrlModeSinglePhase"].Value;
            // Reverse of the LoadConfiguration-to-ThyristorLoadConfig mapping in
            // AssignValuesToSettings.
            thyristorSerialize.ThyristorLoadConfig =
                (int)settings["LoadConfiguration"].Value;
            thyristorSerialize.CtrlModeThreePhase =
                (int)settings["CtrlModeThreePhase"].Value;
            thyristorSerialize.PeriodInCycles =
                (int)settings["PeriodInCycles"].Value;
            thyristorSerialize.PeriodInS =
                (float)settings["PeriodInS"].Value;
            thyristorSerialize.OnTimeInCycles =
                (int)settings["OnTimeInCycles"].Value;
            thyristorSerialize.OnTimeInS =
                (float)settings["OnTimeInS"].Value;
            thyristorSerialize.CommandInput =
                (int)settings["CommandInput"].Value;
            thyristorSerialize.Command =
                (float)settings["Command"].Value;
            thyristorSerialize.Kp =
                (float)settings["Kp"].Value;
            thyristorSerialize.Ki =
                (float)settings["Ki"].Value;
            thyristorSerialize.Feedback =
                (int)settings["Feedback"].Value;
            thyristorSerialize.FeedbackMax =
                (float)settings["FeedbackMax"].Value;
            // CutOffFreq, InverterLimit and TStart are read back as int, so the values restored
            // into these settings must be boxed ints.
            thyristorSerialize.CutOffFreq =
                (int)settings["CutOffFreq"].Value;
            thyristorSerialize.InverterLimit =
                (int)settings["InverterLimit"].Value;
            thyristorSerialize.StarterMode =
                (int)settings["StarterMode"].Value;
            thyristorSerialize.MotorFullLoadAmps =
                (float)settings["MotorFullLoadAmps"].Value;
            thyristorSerialize.InitialTorque =
                (int)settings["InitialTorque"].Value;
            thyristorSerialize.CurrentLimit =
                (int)settings["CurrentLimit"].Value;
            thyristorSerialize.TStart =
                (int)settings["TStart"].Value;
            thyristorSerialize.KickStartTime =
                (int)settings["KickStartTime"].Value;
            thyristorSerialize.SoftStop =
                (int)settings["SoftStop"].Value;
            thyristorSerialize.Overload =
                (int)settings["Overload"].Value;
            thyristorSerialize.OverloadClass =
                (int)settings["OverloadClass"].Value;
            // Window placement is taken from the form at save time, matching the Location and Size
            // that AssignValuesToSettings restores first.
            thyristorSerialize.WindowLocation =
                form.Location;
            thyristorSerialize.WindowSize =
                form.Size;
        }

    }
}
