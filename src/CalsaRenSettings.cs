/*
 * Holds the settings of a thyristor control function for one interface module and keeps the
 * device, the settings grid and the module form in step with them. The constructor subscribes
 * OnSettingsChanged to each named setting. A change is first sent to the device through
 * WriteSetting, then drives follow-up work: resetting dependent settings, visibility, read-only
 * flags, allowed values, labels, help text and the knob and meter layout. WriteAllSettings and
 * SetPackages push the whole set to the device at once. A one-second timer, started when the
 * function type changes, polls the ranges of inputs 3 and 4 to rescale FeedbackMax and to check
 * the range each function needs. Every device call goes to the controller at module9063Index,
 * which stays 0 until SetModule9063Index changes it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using RaltaLia;
using RaltaLia.Settings;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;
using RaltaLia.LVDacEms.LVEmsCommon;
using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;
using LVEmsGlobal = RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
using RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;
using RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
using RaltaLia.Instruments.CalsaRen.Resources.Translation;

namespace RaltaLia.Instruments.CalsaRen
{
    /// <summary>
    /// Every this[...] and base[...] lookup in this class passes a property name as a string to the
    /// Setting base class indexer. Renaming a property without changing those strings breaks the
    /// constructor subscriptions and the switch cases in WriteSetting and OnSettingsChanged.
    /// </summary>
    public class CalsaRenSettings : RaltaLia.Settings.Setting
    {
        /// <summary>
        /// These backing fields sit behind the properties below. UpdateInterface, UpdateDisplayName
        /// and UpdateHelp switch on fields such as thyristorType, controlInput, commandInput,
        /// onTimeControl and starterMode. Other code reads the same settings through
        /// this[...].Value, so both routes must reflect the same value for those methods to agree.
        /// </summary>
        private LVEmsThyristor.FunctionType thyristorType = 0;
        private LoadConfiguration loadConfiguration = 0;
        private CtrlModeSinglePhase ctrlModeSinglePhase = 0;
        private CtrlModeThreePhase ctrlModeThreePhase = 0;
        /// <summary>
        /// 180 is also the value the ThyristorType handler restores each time the function type
        /// changes.
        /// </summary>
        private float firingAngle = 180f;
        /// <summary>
        /// Periods and on-times come as two pairs, one in cycles and one in seconds.
        /// WriteAllSettings and the control-mode handlers pick the seconds pair only for the
        /// single-phase HighVoltageTime mode and the cycle pair otherwise.
        /// </summary>
        private int periodInCycles = 10;
        private float periodInS = 15f;
        private int onTimeInCycles = 0;
        private float onTimeInS = 7.5f;
        private float startTime = 0f;
        private float stopTime = 0f;
        /// <summary>
        /// WriteSetting sends Q1, Q2 and Q3 to outputs 1P, 2P and 3P, and Q4, Q5 and Q6 to outputs
        /// 1N, 2N and 3N.
        /// </summary>
        private QState q1 = 0;
        private QState q2 = 0;
        private QState q3 = 0;
        private QState q4 = 0;
        private QState q5 = 0;
        private QState q6 = 0;
        private StartStopStatus startStop = 0;
        private RelayControlState relayControl = 0;
        private ControlInputEnum controlInput = 0;
        private OnTimeControlEnum onTimeControl = 0;
        private ArcCosineState arcCosine = 0;
        private ZeroCrossingState zeroCrossing = 0;
        private CommandInputEnum commandInput = 0;
        /// <summary>
        /// starterMode decides whether UpdateInterface shows InitialTorque (FC) or CurrentLimit
        /// (any other mode). For CurrentLimiting it also makes UpdateHelp choose the other
        /// kick-start help text.
        /// </summary>
        private StarterModeEnum starterMode = StarterModeEnum.FC;
        private int inverterLimit = 120;
        private float motorFullLoadAmps = 1.2f;
        private InitialTorqueEnum initialTorque = InitialTorqueEnum.Medium;
        private CurrentLimitEnum currentLimit = CurrentLimitEnum.Medium;
        private int tStart = 2;
        private KickStartTimeEnum kickStartTime = 0;
        private SoftStopEnum softStop = 0;
        private OverloadState overload = OverloadState.On;
        private ClassEnum overloadClass = ClassEnum.Ten;
        private float command = 0;
        private int cutOffFreq = 20;
        private float kp = 0.2f;
        private float ki = 0.3f;
        /// <summary>
        /// The default feedback source is E3, and 800 equals FEEDBACK_MAX_E3_MAX_HIGH, the full
        /// scale for E3 on its MaxHigh range. With those defaults WriteSetting("FeedbackMax") sends
        /// 800 / 800 = 1.0.
        /// </summary>
        private FeedbackEnum feedback = LVEmsThyristor.FeedbackEnum.E3;
        private float feedbackMax = 800f;

        /// <summary>
        /// These fields hold the input 3 and input 4 ranges last seen by OnTimerRange, which
        /// compares them with fresh readings each tick. The initial values here are replaced by
        /// real readings on the first tick.
        /// </summary>
        private LVEmsGlobal.InputRangeE rangeE3 = LVEmsGlobal.InputRangeE.MaxHigh;
        private LVEmsGlobal.InputRangeI rangeI4 = LVEmsGlobal.InputRangeI.High;
        /// <summary>
        /// These are the full scales and lower limits for FeedbackMax, one pair per feedback source
        /// and input range. The same constant is used three ways: as the setting's Up bound, as the
        /// value FeedbackMax is reset to, and as the divisor in WriteSetting. For example, with I4
        /// on its High range, Up is 40, Bottom is 4, and a FeedbackMax of 20 is sent as 20 / 40 =
        /// 0.5.
        /// </summary>
        private const float FEEDBACK_MAX_E3_MAX_HIGH = 800f;
        private const float FEEDBACK_MAX_E3_MAX_LOW = 80f;
        private const float FEEDBACK_MAX_E3_MIN_HIGH = 80f;
        private const float FEEDBACK_MAX_E3_MIN_LOW = 8f;
        private const float FEEDBACK_MAX_I4_MAX_HIGH = 40f;
        private const float FEEDBACK_MAX_I4_MAX_LOW = 4f;
        private const float FEEDBACK_MAX_I4_MIN_HIGH = 4f;
        private const float FEEDBACK_MAX_I4_MIN_LOW = 0.4f;
        private const float FEEDBACK_MAX_SPEED_MAX = 2500f;
        private const float FEEDBACK_MAX_SPEED_MIN = 250;
        private const float FEEDBACK_MAX_AI2_MAX = 10f;
        private const float FEEDBACK_MAX_AI2_MIN = 1f;
        /// <summary>
        /// These are the full scales for the I4I3 source, one for each combination of the input 3
        /// and input 4 ranges. All four combinations share the lower limit FEEDBACK_MAX_E3I4_MIN
        /// (32).
        /// </summary>
        private const float FEEDBACK_MAX_E3_LOW_I4_LOW = 320f;
        private const float FEEDBACK_MAX_E3_LOW_I4_HIGH = 3200f;
        private const float FEEDBACK_MAX_E3_HIGH_I4_LOW = 3200f;
        private const float FEEDBACK_MAX_E3_HIGH_I4_HIGH = 32000f;
        private const float FEEDBACK_MAX_E3I4_MIN = 32f;

        /// <summary>
        /// This is created in the constructor but only started from the ThyristorType branch of
        /// OnSettingsChanged. OnTimerRange then stops and restarts it on each pass.
        /// </summary>
        private System.Timers.Timer rangeTimer;
        /// <summary>
        /// This flag is set when the function type changes, either by the ThyristorType handler or
        /// through the FctChanged property. OnTimerRange clears it the first time it finds input 4
        /// on the wrong E range, so the Yes/No range prompt is asked once per function change and
        /// not on every tick.
        /// </summary>
        private bool fctChanged = false;
        /// <summary>
        /// This index is passed to GetMultiInstanceOf each time a controller is needed. It decides
        /// which interface module every write and range query talks to.
        /// </summary>
        private int module9063Index = 0;
        private LVEmsGlobal.ACNetwork acNetwork = LVEmsGlobal.ACNetwork.Net240Vac60Hz;
        /// <summary>
        /// This flag is false until the first timer tick has copied the live ranges into rangeE3
        /// and rangeI4. Without that copy, the first tick would compare against the field defaults
        /// and could reset FeedbackMax even though nothing changed.
        /// </summary>
        private bool rangeInitialized = false;
        /// <summary>
        /// This flag is true only while the opened interface is the one at module9063Index. When it
        /// is true, OnTimerRange shows a message box before asking for a range change; when it is
        /// false, the request is sent silently.
        /// </summary>
        private bool daiOpened = false;

        /// <summary>
        /// These are passed as the order argument of the Translation attributes. ThyristorType is
        /// the only property that uses FunctionSelectionOrder (2); every other property uses
        /// FunctionSettingsOrder (1).
        /// </summary>
        public const int FunctionSelectionOrder = 2;
        public const int FunctionSettingsOrder = 1;

        /// <summary>
        /// The constructor binds every listed setting to OnSettingsChanged and prepares the range
        /// timer without starting it. FctChanged and the pseudo-name "Refresh" are not subscribed.
        /// </summary>
        public CalsaRenSettings()
        {
            // Each string must equal a property name. A setting left out of this list is never
            // written to the device when the user edits it, because OnSettingsChanged is what
            // calls WriteSetting.
            this["ThyristorType"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["FiringAngle"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["StartTime"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["StopTime"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Q1"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Q2"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Q3"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Q4"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Q5"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Q6"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["StartStop"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["RelayControl"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["ControlInput"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["OnTimeControl"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["ArcCosine"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["ZeroCrossing"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["CtrlModeSinglePhase"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["LoadConfiguration"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["CtrlModeThreePhase"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["PeriodInCycles"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["PeriodInS"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["OnTimeInCycles"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["OnTimeInS"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["CommandInput"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Command"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Kp"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Ki"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Feedback"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["FeedbackMax"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["CutOffFreq"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["InverterLimit"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["StarterMode"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["MotorFullLoadAmps"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["InitialTorque"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["CurrentLimit"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["TStart"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["KickStartTime"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["SoftStop"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Overload"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["OverloadClass"].SettingsChanged += new SettingsHandler(OnSettingsChanged);

            // The timer is a System.Timers.Timer, so its Elapsed event runs on a thread-pool
            // thread unless SynchronizingObject is set. The ThyristorType handler sets
            // SynchronizingObject to the module form before the first start.
            rangeTimer = new System.Timers.Timer();
            rangeTimer.Elapsed += new ElapsedEventHandler(OnTimerRange);
            // The interval is 1000 ms, so the input ranges are polled about once a second.
            // AutoReset is left at its default, which is why OnTimerRange stops and restarts the
            // timer itself.
            rangeTimer.Interval = 1000;
        }
        #region Instrument Settings
        /// <summary>
        /// SetPackages replaces the allowed values of this enum at run time, according to which
        /// packages the module reports. A change to it triggers the largest reset in
        /// OnSettingsChanged.
        /// </summary>
        [DefaultValue(LVEmsThyristor.FunctionType.Ac1ActivePower), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSelectionOrder, "LKEY_124", "LKEY_123", "")]
        public LVEmsThyristor.FunctionType ThyristorType
        {
            get { return thyristorType; }
            set { thyristorType = value; }
        }

        /// <summary>
        /// Changing this stops the output, forces CtrlModeThreePhase back to ByTime and recomputes
        /// the read-only flags. UpdateReadOnly locks CtrlModeThreePhase for the ThreePhaseDelta and
        /// Star configurations.
        /// </summary>
        [DefaultValue(LoadConfiguration.Star), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "LoadConfiguration", "")]
        public LoadConfiguration LoadConfiguration
        {
            get { return loadConfiguration; }
            set { loadConfiguration = value; }
        }

        /// <summary>
        /// This and CtrlModeThreePhase share the "ControlMode" display key. UpdateInterface shows
        /// at most one of them, depending on the function type.
        /// </summary>
        [DefaultValue(LVEmsThyristor.CtrlModeSinglePhase.LowVoltage), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ControlMode", "")]
        public CtrlModeSinglePhase CtrlModeSinglePhase
        {
            get { return ctrlModeSinglePhase; }
            set { ctrlModeSinglePhase = value; }
        }

        /// <summary>
        /// ByCycles makes the handler resend the cycle-based period and on-time. ByTime shows
        /// FiringAngle, StartTime and StopTime instead.
        /// </summary>
        [DefaultValue(LVEmsThyristor.CtrlModeThreePhase.ByTime), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ControlMode", "")]
        public CtrlModeThreePhase CtrlModeThreePhase
        {
            get { return ctrlModeThreePhase; }
            set { ctrlModeThreePhase = value; }
        }

        /// <summary>
        /// When this is Manual, UpdateInterface shows FiringAngle for the phase-angle functions,
        /// and the ControlInput handler forces ArcCosine off.
        /// </summary>
        [DefaultValue(LVEmsThyristor.ControlInputEnum.Manual), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ControlInput", "")]
        public ControlInputEnum ControlInput
        {
            get { return controlInput; }
            set { controlInput = value; }
        }

        /// <summary>
        /// When this is Manual, the OnTimeInCycles or OnTimeInS field becomes visible in the cycle
        /// and time control modes.
        /// </summary>
        [DefaultValue(LVEmsThyristor.OnTimeControlEnum.Manual), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "OnTimeControl", "")]
        public OnTimeControlEnum OnTimeControl
        {
            get { return onTimeControl; }
            set { onTimeControl = value; }
        }

        /// <summary>
        /// UpdateAllowedValue allows Manual, DAI and Analog for most functions but only Manual and
        /// DAI for MultipleDimmer. With MultipleDimmer, a change also resends FeedbackMax.
        /// </summary>
        [DefaultValue(LVEmsThyristor.CommandInputEnum.Manual), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "CommandInput", "")]
        public CommandInputEnum CommandInput
        {
            get { return commandInput; }
            set { commandInput = value; }
        }

        /// <summary>
        /// Valid values run from 0 to 100. The field is shown only for MultipleDimmer with a Manual
        /// command input, and each change is mirrored onto the first knob of the graphic panel.
        /// </summary>
        [DefaultValue(0f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0f, 100f, "0", false)]
        [Step(5f, 1f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "Command", "")]
        public float Command
        {
            get { return command; }
            set { command = value; }
        }

        /// <summary>
        /// Valid values are whole numbers from 100 to 180. Only MultipleDimmer shows this setting.
        /// </summary>
        [DefaultValue(120), Localizable(true)]
        [TypeConverter(typeof(IntTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(int), 100, 180, "0", false)]
        [Step(5, 1)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "InverterLimit", "")]
        public int InverterLimit
        {
            get { return inverterLimit; }
            set { inverterLimit = value; }
        }

        [DefaultValue(LVEmsThyristor.StarterModeEnum.FC), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "StarterMode", "")]
        public StarterModeEnum StarterMode
        {
            get { return starterMode; }
            set { starterMode = value; }
        }

        /// <summary>
        /// Valid values run from 0.4 to 2.0, with two decimals. The setting is shown for
        /// DcChopperControl and AcMotorFullServicePack, and changes are mirrored onto the first
        /// knob.
        /// </summary>
        [DefaultValue(1.2f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0.4f, 2f, "0.00", false)]
        [Step(0.1f, 0.01f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "MotorFullLoadAmps", "")]
        public float MotorFullLoadAmps
        {
            get { return motorFullLoadAmps; }
            set { motorFullLoadAmps = value; }
        }

        [DefaultValue(InitialTorqueEnum.Medium), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "InitialTorque", "")]
        public InitialTorqueEnum InitialTorque
        {
            get { return initialTorque; }
            set { initialTorque = value; }
        }

        [DefaultValue(CurrentLimitEnum.Medium), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "CurrentLimit", "")]
        public CurrentLimitEnum CurrentLimit
        {
            get { return currentLimit; }
            set { currentLimit = value; }
        }

        /// <summary>
        /// Valid values are whole numbers from 2 to 200. Only AcMotorFullServicePack shows this
        /// setting.
        /// </summary>
        [DefaultValue(2), Localizable(true)]
        [TypeConverter(typeof(IntTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(int), 2, 200, "0", false)]
        [Step(5, 1)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "TStart", "")]
        public int TStart
        {
            get { return tStart; }
            set { tStart = value; }
        }

        [DefaultValue(LVEmsThyristor.KickStartTimeEnum.Disabled), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "KickStartTime", "")]
        public KickStartTimeEnum KickStartTime
        {
            get { return kickStartTime; }
            set { kickStartTime = value; }
        }

        [DefaultValue(SoftStopEnum.Disabled), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "SoftStop", "")]
        public SoftStopEnum SoftStop
        {
            get { return softStop; }
            set { softStop = value; }
        }

        [DefaultValue(OverloadState.On), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "Overload", "")]
        public OverloadState Overload
        {
            get { return overload; }
            set { overload = value; }
        }

        [DefaultValue(ClassEnum.Ten), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "OverloadClass", "")]
        public ClassEnum OverloadClass
        {
            get { return overloadClass; }
            set { overloadClass = value; }
        }

        /// <summary>
        /// This is forced Off whenever the function type changes and whenever ControlInput becomes
        /// Manual.
        /// </summary>
        [DefaultValue(ArcCosineState.Off), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ArcCosine", "")]
        public ArcCosineState ArcCosine
        {
            get { return arcCosine; }
            set { arcCosine = value; }
        }

        /// <summary>
        /// Besides user edits, UpdateInterface sets this to On each time it lays out AcArcCosine in
        /// HighVoltageTime mode.
        /// </summary>
        [DefaultValue(ZeroCrossingState.Off), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ZeroCrossing", "")]
        public ZeroCrossingState ZeroCrossing
        {
            get { return zeroCrossing; }
            set { zeroCrossing = value; }
        }

        /// <summary>
        /// Valid values run from 0 to 180 with one decimal. The ThyristorType handler clears the
        /// read-only flag and resets the value to 180.
        /// </summary>
        [DefaultValue(180f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0f, 180f, "0.0", false)]
        [Step(10f, 1f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "FiringAngle", "")]
        public float FiringAngle
        {
            get { return firingAngle; }
            set { firingAngle = value; }
        }

        /// <summary>
        /// Valid values are whole numbers from 4 to 100. After a change, OnTimeInCycles is pulled
        /// down to its Up bound if it now exceeds it.
        /// </summary>
        [DefaultValue(10), Localizable(true)]
        [TypeConverter(typeof(IntTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(int), 4, 100, "0", false)]
        [Step(10, 1)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "PeriodInCycles", "")]
        public int PeriodInCycles
        {
            get { return periodInCycles; }
            set { periodInCycles = value; }
        }

        /// <summary>
        /// Valid values run from 0.1 to 20 with three decimals. After a change, OnTimeInS is pulled
        /// down to its Up bound if it now exceeds it.
        /// </summary>
        [DefaultValue(15f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0.1f, 20f, "0.000", false)]
        [Step(0.1f, 0.01f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "PeriodInS", "")]
        public float PeriodInS
        {
            get { return periodInS; }
            set { periodInS = value; }
        }

        /// <summary>
        /// Valid values are whole numbers from 0 to 100. The PeriodInCycles handler may lower this
        /// value, so it can change without a direct edit.
        /// </summary>
        [DefaultValue(0), Localizable(true)]
        [TypeConverter(typeof(IntTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(int), 0, 100, "0", false)]
        [Step(10, 1)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "OnTimeInCycles", "")]
        public int OnTimeInCycles
        {
            get { return onTimeInCycles; }
            set { onTimeInCycles = value; }
        }

        [DefaultValue(7.5f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0f, 20f, "0.000", false)]
        [Step(0.01f, 0.001f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "OnTimeInS", "")]
        public float OnTimeInS
        {
            get { return onTimeInS; }
            set { onTimeInS = value; }
        }

        /// <summary>
        /// StartTime and StopTime both accept 0 to 100 and are reset to 0 on every function change.
        /// For MultipleDimmer they get different labels and help text.
        /// </summary>
        [DefaultValue(0f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0f, 100f, "0.0", false)]
        [Step(10f, 1f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "StartTime", "")]
        public float StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        [DefaultValue(0f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0f, 100f, "0.0", false)]
        [Step(10f, 1f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "StopTime", "")]
        public float StopTime
        {
            get { return stopTime; }
            set { stopTime = value; }
        }

        /// <summary>
        /// The AcControlRelay branch of the function-type handler resets this to Reset.
        /// </summary>
        [DefaultValue(LVEmsThyristor.RelayControlState.Reset), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "RelayControl", "")]
        public RelayControlState RelayControl
        {
            get { return relayControl; }
            set { relayControl = value; }
        }

        /// <summary>
        /// Q1 to Q6 allow Off, On and Active, except under AcControlRelay, where NO_COM replaces
        /// Active. UpdateReadOnly locks the outputs a function does not use.
        /// </summary>
        [DefaultValue(QState.Off), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "SettingQ1", "")]
        public QState Q1
        {
            get { return q1; }
            set { q1 = value; }
        }

        [DefaultValue(QState.Off), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "SettingQ2", "")]
        public QState Q2
        {
            get { return q2; }
            set { q2 = value; }
        }

        [DefaultValue(QState.Off), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "SettingQ3", "")]
        public QState Q3
        {
            get { return q3; }
            set { q3 = value; }
        }

        [DefaultValue(QState.Off), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "SettingQ4", "")]
        public QState Q4
        {
            get { return q4; }
            set { q4 = value; }
        }

        [DefaultValue(QState.Off), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "SettingQ5", "")]
        public QState Q5
        {
            get { return q5; }
            set { q5 = value; }
        }

        [DefaultValue(QState.Off), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "SettingQ6", "")]
        public QState Q6
        {
            get { return q6; }
            set { q6 = value; }
        }

        /// <summary>
        /// WriteSetting turns this into a boolean, true only for ON. Several handlers force it OFF
        /// before changing the control configuration.
        /// </summary>
        [DefaultValue(StartStopStatus.OFF), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "LKEY_129", "")]
        public StartStopStatus StartStop
        {
            get { return startStop; }
            set { startStop = value; }
        }

        /// <summary>
        /// Valid values are whole numbers from 10 to 100, sent with SetThyristorFC. It is visible
        /// for MultipleDimmer with every feedback source except Speed.
        /// </summary>
        [DefaultValue(20), Localizable(true)]
        [TypeConverter(typeof(IntTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(int), 10, 100, "0", false)]
        [Step(100, 1)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "CutOffFreq", "")]
        public int CutOffFreq
        {
            get { return cutOffFreq; }
            set { cutOffFreq = value; }
        }

        /// <summary>
        /// The validation range is 0 to 10 with two decimals. The setting is shown only for
        /// MultipleDimmer.
        /// </summary>
        [DefaultValue(0.2f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0f, 10f, "0.00", false)]
        [Step(1f, 0.1f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "Kp", "")]
        public float Kp
        {
            get { return kp; }
            set { kp = value; }
        }

        /// <summary>
        /// The validation range is 0 to 200 with two decimals. The setting is shown only for
        /// MultipleDimmer.
        /// </summary>
        [DefaultValue(0.3f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 0f, 200f, "0.00", false)]
        [Step(1f, 0.1f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "Ki", "")]
        public float Ki
        {
            get { return ki; }
            set { ki = value; }
        }

        /// <summary>
        /// Changing this forces StartStop OFF. For MultipleDimmer it also resets the FeedbackMax
        /// limits and value to the full scale of the new source.
        /// </summary>
        [DefaultValue(LVEmsThyristor.FeedbackEnum.E3), Localizable(true)]
        [TypeConverter(typeof(EnumerationConverter)), Browsable(true), ReadOnly(false)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "Feedback", "")]
        public FeedbackEnum Feedback
        {
            get { return feedback; }
            set { feedback = value; }
        }

        /// <summary>
        /// The static limits (80 to 800) and the display key match the E3 source on its MaxHigh
        /// range. The Feedback handler and OnTimerRange replace Up, Bottom and the label at run
        /// time, so the real bounds depend on the source and the input ranges.
        /// </summary>
        [DefaultValue(800f), Localizable(true)]
        [TypeConverter(typeof(FloatTypeConverter)), Browsable(true), ReadOnly(false)]
        [Validation(typeof(float), 80f, 800f, "0.0", false)]
        [Step(5f, 1f)]
        [Translation("RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "FeedbackMaxE3High", "")]
        public float FeedbackMax
        {
            get { return feedbackMax; }
            set { feedbackMax = value; }
        }

        // Write only settings
        public bool FctChanged
        {
            // This is write-only and just raises the flag OnTimerRange uses to ask about the input
            // 4 range once after a function change.
            set { fctChanged = value; }
        }
        #endregion

        #region LVSetting method implementation
        /// <summary>
        /// Sends the current value of one named setting to the device by mapping the name to one
        /// controller call. A name that matches no case, such as an unsubscribed property, does
        /// nothing.
        /// </summary>
        public override void WriteSetting(string name)
        {
            // The module, form and controller are looked up again on every call, so writes always
            // go to the controller at the current module9063Index.
            CalsaRenModule module = CalsaRen.GetApp().Module;
            CalsaRenModuleForm moduleForm = (CalsaRenModuleForm)module.ModuleForm;

            IFactory acqFactory = module.AcqFactory;
            IEmsDaiController daiController = (IEmsDaiController)acqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NoError;

            // Values are read back through this[name].Value and cast to the type the controller
            // expects. A setting whose stored value has a different type would fail at the cast.
            switch (name)
            {
                case "ThyristorType":
                    daiController.SetThyristorType((LVEmsThyristor.FunctionType)this["ThyristorType"].Value);
                    break;
                case "LoadConfiguration":
                    daiController.SetThyristorLoadConfig((LoadConfiguration)this["LoadConfiguration"].Value);
                    break;
                case "CtrlModeSinglePhase":
                    daiController.SetCtrlModeSinglePhase((CtrlModeSinglePhase)this["CtrlModeSinglePhase"].Value);
                    break;
                case "CtrlModeThreePhase":
                    daiController.SetCtrlModeThreePhase((CtrlModeThreePhase)this["CtrlModeThreePhase"].Value);
                    break;
                case "FiringAngle":
                    daiController.SetThyristorFiringAngle((float)this["FiringAngle"].Value);
                    break;
                case "PeriodInCycles":
                    daiController.SetThyristorPeriodInCycles((int)this["PeriodInCycles"].Value);
                    break;
                case "PeriodInS":
                    daiController.SetThyristorPeriodInS((float)this["PeriodInS"].Value);
                    break;
                case "OnTimeInCycles":
                    daiController.SetThyristorOnTimeInCycles((int)this["OnTimeInCycles"].Value);
                    break;
                case "OnTimeInS":
                    daiController.SetThyristorOnTimeInS((float)this["OnTimeInS"].Value);
                    break;
                case "StartTime":
                    daiController.SetThyristorStartTime((float)this["StartTime"].Value);
                    break;
                case "StopTime":
                    daiController.SetThyristorStopTime((float)this["StopTime"].Value);
                    break;
                // The outputs are paired as Q1/Q4, Q2/Q5 and Q3/Q6 onto the P and N channels of
                // outputs 1, 2 and 3, which is why the cases are not in numeric order.
                case "Q1":
                    daiController.SetThyristorOutput1P((QState)this["Q1"].Value);
                    break;
                case "Q4":
                    daiController.SetThyristorOutput1N((QState)this["Q4"].Value);
                    break;
                case "Q2":
                    daiController.SetThyristorOutput2P((QState)this["Q2"].Value);
                    break;
                case "Q5":
                    daiController.SetThyristorOutput2N((QState)this["Q5"].Value);
                    break;
                case "Q3":
                    daiController.SetThyristorOutput3P((QState)this["Q3"].Value);
                    break;
                case "Q6":
                    daiController.SetThyristorOutput3N((QState)this["Q6"].Value);
                    break;
                // The device takes a boolean here, so any status other than ON switches it off.
                case "StartStop":
                    daiController.SetThyristorPower((StartStopStatus)this["StartStop"].Value == StartStopStatus.ON);
                    break;
                case "RelayControl":
                    daiController.SetThyristorRelayControl((RelayControlState)this["RelayControl"].Value);
                    break;
                case "ControlInput":
                    daiController.SetThyristorControlInput((ControlInputEnum)this["ControlInput"].Value);
                    break;
                case "OnTimeControl":
                    daiController.SetThyristorOnTimeControl((OnTimeControlEnum)this["OnTimeControl"].Value);
                    break;
                case "ArcCosine":
                    daiController.SetThyristorArcCosine((ArcCosineState)this["ArcCosine"].Value);
                    break;
                case "ZeroCrossing":
                    daiController.SetThyristorZeroCrossing((ZeroCrossingState)this["ZeroCrossing"].Value);
                    break;
                case "CommandInput":
                    daiController.SetThyristorCommandInput((CommandInputEnum)this["CommandInput"].Value);
                    break;
                case "InverterLimit":
                    daiController.SetThyristorInverterLimit((int)this["InverterLimit"].Value);
                    break;
                case "StarterMode":
                    daiController.SetThyristorStarterMode((StarterModeEnum)this["StarterMode"].Value);
                    break;
                case "MotorFullLoadAmps":
                    daiController.SetThyristorMotorFullLoadAmps((float)this["MotorFullLoadAmps"].Value);
                    break;
                case "InitialTorque":
                    daiController.SetThyristorInitialTorque((InitialTorqueEnum)this["InitialTorque"].Value);
                    break;
                case "CurrentLimit":
                    daiController.SetThyristorCurrentLimit((CurrentLimitEnum)this["CurrentLimit"].Value);
                    break;
                case "TStart":
                    daiController.SetThyristorTStart((int)this["TStart"].Value);
                    break;
                case "KickStartTime":
                    daiController.SetThyristorKickStartTime((KickStartTimeEnum)this["KickStartTime"].Value);
                    break;
                case "SoftStop":
                    daiController.SetThyristorSoftStop((SoftStopEnum)this["SoftStop"].Value);
                    break;
                case "Overload":
                    daiController.SetThyristorOverload((OverloadState)this["Overload"].Value);
                    break;
                case "OverloadClass":
                    daiController.SetThyristorOverloadClass((ClassEnum)this["OverloadClass"].Value);
                    break;
                case "Command":
                    daiController.SetThyristorCommand((float)this["Command"].Value);
                    break;
                // CutOffFreq is sent through SetThyristorFC.
                case "CutOffFreq":
                    daiController.SetThyristorFC((int)this["CutOffFreq"].Value);
                    break;
                case "Kp":
                    daiController.SetThyristorKp((float)this["Kp"].Value);
                    break;
                case "Ki":
                    daiController.SetThyristorKi((float)this["Ki"].Value);
                    break;
                case "Feedback":
                    daiController.SetThyristorFeedback((LVEmsThyristor.FeedbackEnum)this["Feedback"].Value);
                    break;
                // Sends FeedbackMax as a fraction of the full scale of the current source and
                // range, which it reads live from the controller. For example, E3 on MaxHigh with
                // 400 sends 400 / 800 = 0.5, while E3 on a lower range with 40 sends 40 / 80 =
                // 0.5. It reads the locally stored Feedback value, so Feedback should be set
                // before this is written.
                case "FeedbackMax":
                    switch ((LVEmsThyristor.FeedbackEnum)this["Feedback"].Value)
                    {
                        case LVEmsThyristor.FeedbackEnum.E3:
                            if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_E3_MAX_HIGH);
                            else
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_E3_MAX_LOW);
                            break;
                        case LVEmsThyristor.FeedbackEnum.I4:
                            if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High)
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_I4_MAX_HIGH);
                            else
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_I4_MAX_LOW);
                            break;
                        // Speed and AI2 do not depend on an input range, so their divisors are
                        // fixed at 2500 and 10. For example, a Speed maximum of 1250 is sent as
                        // 0.5.
                        case LVEmsThyristor.FeedbackEnum.Speed:
                            daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_SPEED_MAX);
                            break;
                        case LVEmsThyristor.FeedbackEnum.AI2:
                            daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_AI2_MAX);
                            break;
                        // Each of the four combinations of the input 4 and input 3 ranges has its
                        // own divisor. For example, I4 High with E3 MinLow divides by 3200, so
                        // 1600 is sent as 0.5. If the live ranges match none of the four pairs,
                        // nothing is sent.
                        case LVEmsThyristor.FeedbackEnum.I4I3:
                            if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.Low &&
                                daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MinLow)
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_E3_LOW_I4_LOW);
                            else if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High &&
                                daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MinLow)
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_E3_LOW_I4_HIGH);
                            else if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.Low &&
                                daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_E3_HIGH_I4_LOW);
                            else if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High &&
                                daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_E3_HIGH_I4_HIGH);
                            break;
                        // E3E2 uses the same input 3 range test and divisors as E3.
                        case LVEmsThyristor.FeedbackEnum.E3E2:
                            if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_E3_MAX_HIGH);
                            else
                                daiController.SetThyristorFeedbackMax((float)this["FeedbackMax"].Value / FEEDBACK_MAX_E3_MAX_LOW);
                            break;
                    }
                    break;
                // "Refresh" is not a property; it asks the controller to refresh the thyristor
                // function and can be passed to WriteSetting by name.
                case "Refresh":
                    daiController.RefreshThyristor();
                    break;
            }

            if (error != LVEmsGlobal.ErrorType.NoError)
            {
                moduleForm.RaiseError(error);
            }
        }

        /// <summary>
        /// Pushes every setting to the device in a fixed order, for example after SetPackages.
        /// ThyristorType is not among the names written here.
        /// </summary>
        public override void WriteAllSettings()
        {
            // StartStop and RelayControl go first, so the run state reaches the device before the
            // timing and control values that follow.
            this.WriteSetting("StartStop");
            this.WriteSetting("RelayControl");
            this.WriteSetting("FiringAngle");
            // Only one period/on-time pair is sent, in seconds for HighVoltageTime and in cycles
            // for every other single-phase mode.
            if ((CtrlModeSinglePhase)this["CtrlModeSinglePhase"].Value == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime)
            {
                this.WriteSetting("PeriodInS");
                this.WriteSetting("OnTimeInS");
            }
            else
            {
                this.WriteSetting("PeriodInCycles");
                this.WriteSetting("OnTimeInCycles");
            }
            this.WriteSetting("StartTime");
            this.WriteSetting("StopTime");
            this.WriteSetting("Q1");
            this.WriteSetting("Q2");
            this.WriteSetting("Q3");
            this.WriteSetting("Q4");
            this.WriteSetting("Q5");
            this.WriteSetting("Q6");
            this.WriteSetting("ControlInput");
            this.WriteSetting("OnTimeControl");
            this.WriteSetting("ArcCosine");
            this.WriteSetting("ZeroCrossing");
            this.WriteSetting("LoadConfiguration");
            this.WriteSetting("CtrlModeSinglePhase");
            this.WriteSetting("CtrlModeThreePhase");
            this.WriteSetting("CommandInput");
            this.WriteSetting("InverterLimit");
            this.WriteSetting("StarterMode");
            this.WriteSetting("MotorFullLoadAmps");
            this.WriteSetting("InitialTorque");
            this.WriteSetting("CurrentLimit");
            this.WriteSetting("TStart");
            this.WriteSetting("KickStartTime");
            this.WriteSetting("SoftStop");
            this.WriteSetting("Overload");
            this.WriteSetting("OverloadClass");
            this.WriteSetting("Command");
            this.WriteSetting("CutOffFreq");
            this.WriteSetting("Kp");
            this.WriteSetting("Ki");
            // Feedback is written before FeedbackMax, because WriteSetting("FeedbackMax") picks
            // its divisor from the stored Feedback value.
            this.WriteSetting("Feedback");
            this.WriteSetting("FeedbackMax");
        }

        /// <summary>
        /// Rebuilds the list of selectable function types from the package flags the module
        /// reports, then pushes all settings.
        /// </summary>
        public void SetPackages(int[] package)
        {
            int nbElements = 0;
            // Module9063Packages turns the raw package array into the ThyristorActive and
            // SVCActive flags used below.
            Module9063Packages packs = new Module9063Packages(package);

            if (packs.ThyristorActive)
            {
                nbElements += Module9063Packages.BasePackThyristor.Length;
            }
            if (packs.SVCActive)
            {
                nbElements += Module9063Packages.SVCPack.Length;
            }
            // A first pass sizes the array exactly. With both packages active, its length is
            // BasePackThyristor.Length plus SVCPack.Length; with neither active, it is an empty
            // array and no function type can be chosen.
            base["ThyristorType"].AllowedEnumValues = new object[nbElements];
            // The counter is reset so that it serves as the copy offset in the second pass:
            // thyristor entries start at 0, and SVC entries follow right after them.
            nbElements = 0;

            if (packs.ThyristorActive)
            {
                Module9063Packages.BasePackThyristor.CopyTo((object[])base["ThyristorType"].AllowedEnumValues, nbElements);
                nbElements += Module9063Packages.BasePackThyristor.Length;
            }
            if (packs.SVCActive)
            {
                Module9063Packages.SVCPack.CopyTo((object[])base["ThyristorType"].AllowedEnumValues, nbElements);
                nbElements += Module9063Packages.SVCPack.Length;
            }
            // Ac1ActivePower is selected only when the thyristor package is active. Otherwise the
            // current function type is left as it was.
            if (packs.ThyristorActive)
            {
                base["ThyristorType"].Value = LVEmsThyristor.FunctionType.Ac1ActivePower;
            }

            this.WriteAllSettings();
        }

        /// <summary>
        /// Selects which interface module later calls talk to. It should be set before
        /// WriteAllSettings or the timer run, or they use index 0.
        /// </summary>
        public void SetModule9063Index(int index)
        {
            module9063Index = index;
        }

        /// <summary>
        /// This flag is true only if the interface that was opened is the one at module9063Index;
        /// any other index clears it.
        /// </summary>
        public void SetDAIOpened(int moduleIndex)
        {
            daiOpened = (moduleIndex == module9063Index);
        }

        public void SetDAIClosed()
        {
            daiOpened = false;
        }

        public void SetACNetwork(LVEmsGlobal.ACNetwork networkFreq)
        {
            acNetwork = networkFreq;
        }

        /// <summary>
        /// Sets the display names that depend on the function type and the live input ranges,
        /// reading the ranges from the controller on each call.
        /// </summary>
        public void UpdateDisplayName()
        {
            CalsaRenModule module = CalsaRen.GetApp().Module;
            IFactory acqFactory = module.AcqFactory;
            IEmsDaiController daiController = (IEmsDaiController)acqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);

            // The StartTime and StopTime labels are reset to the generic text first, so leaving
            // MultipleDimmer restores them.
            base["StartTime"].SetDisplayName(Strings.StartTime);
            base["StopTime"].SetDisplayName(Strings.StopTime);

            // This switches on the thyristorType backing field, and only MultipleDimmer changes
            // labels. For every other function, FeedbackMax keeps whatever label it last had.
            switch (thyristorType)
            {
                case LVEmsThyristor.FunctionType.MultipleDimmer:
                    switch ((int)base["Feedback"].Value)
                    {
                        case (int)LVEmsThyristor.FeedbackEnum.E3:
                            if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxE3High);
                            else
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxE3Low);
                            break;
                        case (int)LVEmsThyristor.FeedbackEnum.I4:
                            if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High)
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxI4High);
                            else
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxI4Low);
                            break;
                        case (int)LVEmsThyristor.FeedbackEnum.Speed:
                            base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxSpeed);
                            break;
                        case (int)LVEmsThyristor.FeedbackEnum.AI2:
                            base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxAI2);
                            break;
                        // The I4I3 label is chosen from the pair of ranges. If the pair matches
                        // none of the four combinations, the previous FeedbackMax label stays.
                        case (int)LVEmsThyristor.FeedbackEnum.I4I3:
                            if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MinLow &&
                                daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.Low)
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxE3LowI4Low);
                            else if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh &&
                                daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.Low)
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxE3HighI4Low);
                            else if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MinLow &&
                                daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High)
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxE3LowI4High);
                            else if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh &&
                                daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High)
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxE3HighI4High);
                            break;
                        case (int)LVEmsThyristor.FeedbackEnum.E3E2:
                            if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxE3High);
                            else
                                base["FeedbackMax"].SetDisplayName(Strings.FeedbackMaxE3Low);
                            break;
                    }

                    base["StartTime"].SetDisplayName(Strings.StartTimeFeedback);
                    base["StopTime"].SetDisplayName(Strings.StopTimeFeedback);
                    break;
            }
        }

        /// <summary>
        /// Assigns generic help text to every setting and then overrides it for the function type
        /// held in thyristorType.
        /// </summary>
        public void UpdateHelp()
        {
            base["ThyristorType"].SetDescription(Strings.HelpFunction);
            base["FiringAngle"].SetDescription(Strings.HelpFireAngleQ1);
            base["StartTime"].SetDescription(Strings.HelpStartTime);
            base["StopTime"].SetDescription(Strings.HelpStopTime);
            // By default every output is described as not available. The switch below replaces
            // that text only for the outputs the current function uses.
            base["Q1"].SetDescription(Strings.HelpQNotAvailable);
            base["Q2"].SetDescription(Strings.HelpQNotAvailable);
            base["Q3"].SetDescription(Strings.HelpQNotAvailable);
            base["Q4"].SetDescription(Strings.HelpQNotAvailable);
            base["Q5"].SetDescription(Strings.HelpQNotAvailable);
            base["Q6"].SetDescription(Strings.HelpQNotAvailable);
            base["StartStop"].SetDescription(Strings.HelpStartStop);
            base["RelayControl"].SetDescription(Strings.HelpRelayControl);
            base["ControlInput"].SetDescription(Strings.HelpControlInput);
            base["OnTimeControl"].SetDescription(Strings.HelpOnTimeControl);
            base["ArcCosine"].SetDescription(Strings.HelpArcCosine);
            base["ZeroCrossing"].SetDescription(Strings.HelpZeroCrossing);
            base["CtrlModeSinglePhase"].SetDescription(Strings.HelpCtrlModeSingle);
            base["LoadConfiguration"].SetDescription(Strings.HelpLoadConfiguration);
            base["CtrlModeThreePhase"].SetDescription(Strings.HelpControlModeThree);
            base["PeriodInCycles"].SetDescription(Strings.HelpPeriod);
            base["PeriodInS"].SetDescription(Strings.HelpPeriod);
            base["OnTimeInCycles"].SetDescription(Strings.HelpOnTime);
            base["OnTimeInS"].SetDescription(Strings.HelpOnTime);
            base["CommandInput"].SetDescription(Strings.HelpCommandInput);
            base["Command"].SetDescription(Strings.HelpCommand);
            base["Kp"].SetDescription(Strings.HelpKp);
            base["Ki"].SetDescription(Strings.HelpKi);
            base["Feedback"].SetDescription(Strings.HelpFeedbackInput);
            base["FeedbackMax"].SetDescription(Strings.HelpFeedbackMax);
            base["CutOffFreq"].SetDescription(Strings.HelpCutOffFreq);
            base["InverterLimit"].SetDescription(Strings.HelpInverterLimit);
            base["StarterMode"].SetDescription(Strings.HelpStarterMode);
            base["MotorFullLoadAmps"].SetDescription(Strings.HelpFLA);
            base["InitialTorque"].SetDescription(Strings.HelpInitialTorque);
            base["CurrentLimit"].SetDescription(Strings.HelpCurrentLimit);
            base["TStart"].SetDescription(Strings.HelpTStart);
            base["KickStartTime"].SetDescription(Strings.HelpKickStart);
            base["SoftStop"].SetDescription(Strings.HelpSoftStop);
            base["Overload"].SetDescription(Strings.HelpOverload);
            base["OverloadClass"].SetDescription(Strings.HelpOverloadClass);

            // The overrides follow the outputs each function presets. For example, Ac2ActivePower
            // marks Q1, Q4, Q2 and Q5 as active and adds matching FiringAngle help, while Q3 and
            // Q6 keep the not-available text.
            switch (thyristorType)
            {
                case LVEmsThyristor.FunctionType.Ac1ActivePower:
                    base["Q1"].SetDescription(Strings.HelpQActive);
                    break;
                case LVEmsThyristor.FunctionType.Ac2ActivePower:
                    base["FiringAngle"].SetDescription(Strings.HelpFireAngleQ1Q4Q2Q5);
                    base["Q1"].SetDescription(Strings.HelpQActive);
                    base["Q4"].SetDescription(Strings.HelpQActive);
                    base["Q2"].SetDescription(Strings.HelpQActive);
                    base["Q5"].SetDescription(Strings.HelpQActive);
                    break;
                case LVEmsThyristor.FunctionType.Ac3ActivePower:
                    base["FiringAngle"].SetDescription(Strings.HelpFireAngleQ1Q4Q2Q5Q3Q6);
                    base["Q1"].SetDescription(Strings.HelpQActive);
                    base["Q4"].SetDescription(Strings.HelpQActive);
                    base["Q2"].SetDescription(Strings.HelpQActive);
                    base["Q5"].SetDescription(Strings.HelpQActive);
                    base["Q3"].SetDescription(Strings.HelpQActive);
                    base["Q6"].SetDescription(Strings.HelpQActive);
                    break;
                case LVEmsThyristor.FunctionType.MultipleDimmer:
                    base["StartTime"].SetDescription(Strings.HelpStartTimeFeedback);
                    base["StopTime"].SetDescription(Strings.HelpStopTimeFeecback);
                    base["Q1"].SetDescription(Strings.HelpQActive);
                    base["Q4"].SetDescription(Strings.HelpQActive);
                    base["Q2"].SetDescription(Strings.HelpQActive);
                    base["Q5"].SetDescription(Strings.HelpQActive);
                    base["Q3"].SetDescription(Strings.HelpQActive);
                    base["Q6"].SetDescription(Strings.HelpQActive);
                    break;
                case LVEmsThyristor.FunctionType.AcControlRelay:
                    base["Q1"].SetDescription(Strings.HelpQRelay);
                    base["Q4"].SetDescription(Strings.HelpQRelay);
                    break;
                case LVEmsThyristor.FunctionType.AcArcCosine:
                    base["FiringAngle"].SetDescription(Strings.HelpFireAngleQ1Q4);
                    base["Q1"].SetDescription(Strings.HelpQActive);
                    base["Q4"].SetDescription(Strings.HelpQActive);
                    break;
                case LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime:
                    base["OnTimeControl"].SetDescription(Strings.HelpOnTimeCtrlThree);
                    base["PeriodInCycles"].SetDescription(Strings.HelpPeriodThree);
                    base["OnTimeInCycles"].SetDescription(Strings.HelpOnTimeThree);
                    base["FiringAngle"].SetDescription(Strings.HelpFireAngleThree);
                    base["Q1"].SetDescription(Strings.HelpQActive);
                    base["Q4"].SetDescription(Strings.HelpQActive);
                    base["Q2"].SetDescription(Strings.HelpQActive);
                    base["Q5"].SetDescription(Strings.HelpQActive);
                    base["Q3"].SetDescription(Strings.HelpQActive);
                    base["Q6"].SetDescription(Strings.HelpQActive);
                    break;
                case LVEmsThyristor.FunctionType.DcChopperControl:
                    base["StartStop"].SetDescription(Strings.HelpStartStopStarted);
                    break;
                case LVEmsThyristor.FunctionType.AcMotorFullServicePack:
                    base["StartStop"].SetDescription(Strings.HelpStartStopStarted);
                    // The current-limiting kick-start help is used only when starterMode is
                    // CurrentLimiting. The StarterMode handler calls this method again so that the
                    // text follows mode changes.
                    if (starterMode == StarterModeEnum.CurrentLimiting)
                        base["KickStartTime"].SetDescription(Strings.HelpKickStartCL);
                    break;
            }
        }
        #endregion
        
        #region Event handlers
        /// <summary>
        /// Runs for each subscribed setting after its value changes. It writes the new value to the
        /// device first, then applies the side effects of that setting. Several cases assign other
        /// settings, each of which is also subscribed to this handler.
        /// </summary>
        protected void OnSettingsChanged(object sender, SettingEventArgs args)
        {
            CalsaRenModule module = CalsaRen.GetApp().Module;
            CalsaRenModuleForm moduleForm = (CalsaRenModuleForm)module.ModuleForm;
            IFactory acqFactory = module.AcqFactory;
            // The controller is needed here only to read the input ranges in the Feedback case.
            IEmsDaiController daiController = (IEmsDaiController)acqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);

            // The device is updated before any dependent setting is reset. For example, a new
            // ThyristorType is sent before the handler forces StartStop OFF and presets the
            // outputs.
            WriteSetting(args.Setting.PropertyName);

            switch (args.Setting.PropertyName)
            {
                // For these settings, the WriteSetting call above is all that happens.
                case "StartStop":
                case "RelayControl":
                case "StartTime":
                case "StopTime":
                case "ArcCosine":
                case "ZeroCrossing":
                case "InverterLimit":
                case "InitialTorque":
                case "CurrentLimit":
                case "TStart":
                case "KickStartTime":
                case "SoftStop":
                case "Overload":
                case "OverloadClass":
                case "CutOffFreq":
                case "Q1":
                case "Q2":
                case "Q3":
                case "Q4":
                case "Q5":
                case "Q6":
                    break;
                // The knob is updated with SetValueNoEvent, so the panel shows the new value
                // without raising a knob change event.
                case "FiringAngle":
                    moduleForm.ThyristorCtrlGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["FiringAngle"].Value);
                    break;
                // After the knobs are recalculated, OnTimeInCycles is pulled down to its Up bound
                // if it now exceeds it. For example, an on-time of 10 with an Up of 8 becomes 8.
                case "PeriodInCycles":
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
                    if ((int)this["OnTimeInCycles"].Value > (int)this["OnTimeInCycles"].Up)
                    {
                        this["OnTimeInCycles"].Value = this["OnTimeInCycles"].Up;
                    }
                    break;
                // This is the seconds version of the clamp above, applied to OnTimeInS.
                case "PeriodInS":
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
                    if ((float)this["OnTimeInS"].Value > (float)this["OnTimeInS"].Up)
                    {
                        this["OnTimeInS"].Value = this["OnTimeInS"].Up;
                    }
                    break;
                case "OnTimeInCycles":
                    moduleForm.ThyristorCtrlGraphicPanel.FirstKnobButton.SetValueNoEvent((int)this["OnTimeInCycles"].Value);
                    break;
                case "OnTimeInS":
                    moduleForm.ThyristorCtrlGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["OnTimeInS"].Value);
                    break;
                // The layout is rebuilt first. Switching to Manual then forces ArcCosine Off, and
                // the panel is redrawn last so it shows the final state.
                case "ControlInput":
                    UpdateInterface();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
                    if ((int)this["ControlInput"].Value == (int)LVEmsThyristor.ControlInputEnum.Manual)
                    {
                        this["ArcCosine"].Value = LVEmsThyristor.ArcCosineState.Off;
                    }
                    moduleForm.ThyristorCtrlGraphicPanel.Refresh();
                    break;
                case "OnTimeControl":
                    UpdateInterface();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
                    break;
                // For MultipleDimmer, FeedbackMax is sent again before the layout changes.
                // WriteSetting recomputes the scaled value from the live input ranges.
                case "CommandInput":
                    if ((int)this["ThyristorType"].Value == (int)LVEmsThyristor.FunctionType.MultipleDimmer)
                        WriteSetting("FeedbackMax");
                    UpdateInterface();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
                    break;
                // A starter mode change affects both visibility (InitialTorque or CurrentLimit)
                // and the kick-start help text, so both are rebuilt.
                case "StarterMode":
                    UpdateInterface();
                    UpdateHelp();
                    break;
                case "MotorFullLoadAmps":
                    moduleForm.ThyristorCtrlGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["MotorFullLoadAmps"].Value);
                    break;
                case "Command":
                    moduleForm.ThyristorCtrlGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["Command"].Value);
                    break;
                // The output is stopped before the feedback source changes. Limits and values are
                // reset only for MultipleDimmer.
                case "Feedback":
                    this["StartStop"].Value = StartStopStatus.OFF;
                    if ((int)this["ThyristorType"].Value == (int)LVEmsThyristor.FunctionType.MultipleDimmer)
                    {
                        // For each source, Up is set before Bottom and Value, and Value is reset
                        // to the new full scale. For example, E3 on a range other than MaxHigh
                        // gives Up 80, Bottom 8 and Value 80.
                        switch ((int)this["Feedback"].Value)
                        {
                            case (int)LVEmsThyristor.FeedbackEnum.E3:
                                if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_MAX_HIGH;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3_MAX_LOW;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_MAX_HIGH;
                                }
                                else
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_MAX_LOW;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3_MIN_LOW;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_MAX_LOW;
                                }
                                break;
                            case (int)LVEmsThyristor.FeedbackEnum.I4:
                                if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High)
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_I4_MAX_HIGH;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_I4_MAX_LOW;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_I4_MAX_HIGH;
                                }
                                else
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_I4_MAX_LOW;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_I4_MIN_LOW;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_I4_MAX_LOW;
                                }
                                break;
                            case (int)LVEmsThyristor.FeedbackEnum.Speed:
                                this["FeedbackMax"].Up = FEEDBACK_MAX_SPEED_MAX;
                                this["FeedbackMax"].Bottom = FEEDBACK_MAX_SPEED_MIN;
                                this["FeedbackMax"].Value = FEEDBACK_MAX_SPEED_MAX;
                                break;
                            case (int)LVEmsThyristor.FeedbackEnum.AI2:
                                this["FeedbackMax"].Up = FEEDBACK_MAX_AI2_MAX;
                                this["FeedbackMax"].Bottom = FEEDBACK_MAX_AI2_MIN;
                                this["FeedbackMax"].Value = FEEDBACK_MAX_AI2_MAX;
                                break;
                            // For I4I3, Up and Value are taken from the range pair and Bottom is
                            // always 32. For example, I4 High with E3 MinLow gives Up 3200 and
                            // Value 3200. If the pair matches none of the four combinations, the
                            // limits are left unchanged.
                            case (int)LVEmsThyristor.FeedbackEnum.I4I3:
                                if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.Low &&
                                    daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MinLow)
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_LOW_I4_LOW;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3I4_MIN;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_LOW_I4_LOW;
                                }
                                else if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High &&
                                    daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MinLow)
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_LOW_I4_HIGH;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3I4_MIN;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_LOW_I4_HIGH;
                                }
                                else if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.Low &&
                                    daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_HIGH_I4_LOW;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3I4_MIN;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_HIGH_I4_LOW;
                                }
                                else if (daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4) == InputRangeI.High &&
                                    daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_HIGH_I4_HIGH;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3I4_MIN;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_HIGH_I4_HIGH;
                                }
                                break;
                            case (int)LVEmsThyristor.FeedbackEnum.E3E2:
                                if (daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3) == InputRangeE.MaxHigh)
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_MAX_HIGH;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3_MAX_LOW;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_MAX_HIGH;
                                }
                                else
                                {
                                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_MAX_LOW;
                                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3_MIN_LOW;
                                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_MAX_LOW;
                                }
                                break;
                        }
                    }
                    // The label and the layout are refreshed for every function type, not only for
                    // MultipleDimmer.
                    UpdateDisplayName();
                    UpdateInterface();
                    break;
                // Changing the load configuration stops the output, forces the three-phase mode
                // back to ByTime and recomputes which settings are read-only before the layout is
                // rebuilt.
                case "LoadConfiguration":
                    moduleForm.DiagramPanel.UpdateDiagram();
                    this["StartStop"].Value = StartStopStatus.OFF;
                    this["CtrlModeThreePhase"].Value = LVEmsThyristor.CtrlModeThreePhase.ByTime;
                    UpdateReadOnly();
                    UpdateInterface();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
                    moduleForm.ThyristorCtrlGraphicPanel.Refresh();
                    break;
                // The diagram is redrawn and the output stopped before the layout changes. The
                // switch below resends the timing pair for the new mode; LowVoltage resends
                // nothing.
                case "CtrlModeSinglePhase":
                    moduleForm.DiagramPanel.UpdateDiagram();
                    this["StartStop"].Value = StartStopStatus.OFF;
                    UpdateInterface();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
                    moduleForm.ThyristorCtrlGraphicPanel.Refresh();

                    switch ((CtrlModeSinglePhase)this["CtrlModeSinglePhase"].Value)
                    {
                        case LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle:
                            //Change from Time mode to Cycle mode require that the Period and OnTime value be written
                            this.WriteSetting("PeriodInCycles");
                            this.WriteSetting("OnTimeInCycles");
                            break;
                        case LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime:
                            //Change from Cycle mode to Time mode require that the Period and OnTime value be written
                            this.WriteSetting("PeriodInS");
                            this.WriteSetting("OnTimeInS");
                            break;
                    }
                    break;
                // Only ByCycles resends the period and on-time pair. ByTime relies on FiringAngle,
                // StartTime and StopTime, which are already stored on the device.
                case "CtrlModeThreePhase":
                    moduleForm.DiagramPanel.UpdateDiagram();
                    this["StartStop"].Value = StartStopStatus.OFF;
                    UpdateInterface();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
                    moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
                    moduleForm.ThyristorCtrlGraphicPanel.Refresh();
                    if ((CtrlModeThreePhase)this["CtrlModeThreePhase"].Value == LVEmsThyristor.CtrlModeThreePhase.ByCycles)
                    {
                        this.WriteSetting("PeriodInCycles");
                        this.WriteSetting("OnTimeInCycles");
                    }
                    break;
                // A function type change resets most settings to a known state and restarts range
                // polling.
                case "ThyristorType":
                    rangeTimer.Stop();
                    // Each pass runs on the UI thread, which owns the controls it updates.
                    rangeTimer.SynchronizingObject = moduleForm;
                    // Raising this flag allows OnTimerRange to show the Yes/No range prompt once
                    // for the new function.
                    fctChanged = true;
                    moduleForm.DiagramPanel.UpdateDiagram();
                    this["StartStop"].Value = StartStopStatus.OFF;
                    // The read-only flag on FiringAngle is cleared before its value is reset to
                    // 180. The common resets that follow apply to every function type.
                    this["FiringAngle"].ReadOnly = false;
                    this["FiringAngle"].Value = 180f;
                    this["CtrlModeThreePhase"].Value = LVEmsThyristor.CtrlModeThreePhase.ByTime;
                    this["ArcCosine"].Value = LVEmsThyristor.ArcCosineState.Off;
                    this["StartTime"].Value = 0.0f;
                    this["StopTime"].Value = 0.0f;
                    // Each function presets its outputs and then starts the timer. A function type
                    // that matches none of these cases leaves the outputs unchanged and the timer
                    // stopped.
                    switch ((int)this["ThyristorType"].Value)
                    {
                        case (int)LVEmsThyristor.FunctionType.Ac1ActivePower:
                            this["Q1"].Value = QState.Active;
                            this["Q2"].Value = QState.Off;
                            this["Q3"].Value = QState.Off;
                            this["Q4"].Value = QState.Off;
                            this["Q5"].Value = QState.Off;
                            this["Q6"].Value = QState.Off;
                            rangeTimer.Start();
                            break;
                        case (int)LVEmsThyristor.FunctionType.Ac2ActivePower:
                            this["Q1"].Value = QState.Active;
                            this["Q2"].Value = QState.Active;
                            this["Q3"].Value = QState.Off;
                            this["Q4"].Value = QState.Active;
                            this["Q5"].Value = QState.Active;
                            this["Q6"].Value = QState.Off;
                            rangeTimer.Start();
                            break;
                        case (int)LVEmsThyristor.FunctionType.Ac3ActivePower:
                            this["Q1"].Value = QState.Active;
                            this["Q2"].Value = QState.Active;
                            this["Q3"].Value = QState.Active;
                            this["Q4"].Value = QState.Active;
                            this["Q5"].Value = QState.Active;
                            this["Q6"].Value = QState.Active;
                            rangeTimer.Start();
                            break;
                        case (int)LVEmsThyristor.FunctionType.MultipleDimmer:
                            this["Q1"].Value = QState.Active;
                            this["Q2"].Value = QState.Active;
                            this["Q3"].Value = QState.Active;
                            this["Q4"].Value = QState.Active;
                            this["Q5"].Value = QState.Active;
                            this["Q6"].Value = QState.Active;
                            rangeTimer.Start();
                            break;
                        // AcControlRelay marks Q1 and Q4 NO_COM here. UpdateAllowedValue, called
                        // below, then puts NO_COM into the allowed list of each output.
                        case (int)LVEmsThyristor.FunctionType.AcControlRelay:
                            this["RelayControl"].Value = RelayControlState.Reset;
                            this["Q1"].Value = QState.NO_COM;
                            this["Q2"].Value = QState.Off;
                            this["Q3"].Value = QState.Off;
                            this["Q4"].Value = QState.NO_COM;
                            this["Q5"].Value = QState.Off;
                            this["Q6"].Value = QState.Off;
                            rangeTimer.Start();
                            break;
                        // AcArcCosine starts in LowVoltage single-phase mode, with only the Q1/Q4
                        // pair active.
                        case (int)LVEmsThyristor.FunctionType.AcArcCosine:
                            this["CtrlModeSinglePhase"].Value = LVEmsThyristor.CtrlModeSinglePhase.LowVoltage;
                            this["Q1"].Value = QState.Active;
                            this["Q2"].Value = QState.Off;
                            this["Q3"].Value = QState.Off;
                            this["Q4"].Value = QState.Active;
                            this["Q5"].Value = QState.Off;
                            this["Q6"].Value = QState.Off;
                            rangeTimer.Start();
                            break;
                        // Full-conduction three-phase control forces the Star load configuration,
                        // which also makes UpdateReadOnly lock CtrlModeThreePhase.
                        case (int)LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime:
                            this["LoadConfiguration"].Value = LVEmsThyristor.LoadConfiguration.Star;
                            this["Q1"].Value = QState.Active;
                            this["Q2"].Value = QState.Active;
                            this["Q3"].Value = QState.Active;
                            this["Q4"].Value = QState.Active;
                            this["Q5"].Value = QState.Active;
                            this["Q6"].Value = QState.Active;
                            rangeTimer.Start();
                            break;
                        // DcChopperControl and AcMotorFullServicePack switch StartStop back ON
                        // after the common OFF, and UpdateReadOnly then locks it for both.
                        case (int)LVEmsThyristor.FunctionType.DcChopperControl:
                            this["StartStop"].Value = StartStopStatus.ON;
                            rangeTimer.Start();
                            break;
                        case (int)LVEmsThyristor.FunctionType.AcMotorFullServicePack:
                            this["Q1"].Value = QState.Active;
                            this["Q2"].Value = QState.Active;
                            this["Q3"].Value = QState.Active;
                            this["Q4"].Value = QState.Active;
                            this["Q5"].Value = QState.Active;
                            this["Q6"].Value = QState.Active;
                            this["StartStop"].Value = StartStopStatus.ON;
                            rangeTimer.Start();
                            break;
                    }
                    // The refresh order matters: read-only flags, labels and allowed values are
                    // updated before UpdateInterface rebuilds the visible layout, and help text
                    // comes last.
                    UpdateReadOnly();
                    UpdateCategories();
                    UpdateDisplayName();
                    UpdateAllowedValue();
                    UpdateInterface();
                    UpdateHelp();
                    break;
            }
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Sets which settings the user may edit. The flags depend on the load configuration and on
        /// the function type.
        /// </summary>
        private void UpdateReadOnly()
        {
            // CtrlModeThreePhase is locked for the ThreePhaseDelta and Star load configurations
            // and unlocked for any other.
            if ((int)this["LoadConfiguration"].Value == (int)LVEmsThyristor.LoadConfiguration.ThreePhaseDelta ||
                (int)this["LoadConfiguration"].Value == (int)LVEmsThyristor.LoadConfiguration.Star)
                this["CtrlModeThreePhase"].ReadOnly = true;
            else
                this["CtrlModeThreePhase"].ReadOnly = false;

            // StartStop is unlocked first, so only the function types below that lock it keep it
            // locked.
            this["StartStop"].ReadOnly = false;
            switch ((int)this["ThyristorType"].Value)
            {
                case (int)LVEmsThyristor.FunctionType.Ac1ActivePower:
                    this["Q1"].ReadOnly = false;
                    this["Q2"].ReadOnly = true;
                    this["Q3"].ReadOnly = true;
                    this["Q4"].ReadOnly = true;
                    this["Q5"].ReadOnly = true;
                    this["Q6"].ReadOnly = true;
                    break;
                case (int)LVEmsThyristor.FunctionType.Ac2ActivePower:
                    this["Q1"].ReadOnly = false;
                    this["Q2"].ReadOnly = false;
                    this["Q3"].ReadOnly = true;
                    this["Q4"].ReadOnly = false;
                    this["Q5"].ReadOnly = false;
                    this["Q6"].ReadOnly = true;
                    break;
                case (int)LVEmsThyristor.FunctionType.Ac3ActivePower:
                    this["Q1"].ReadOnly = false;
                    this["Q2"].ReadOnly = false;
                    this["Q3"].ReadOnly = false;
                    this["Q4"].ReadOnly = false;
                    this["Q5"].ReadOnly = false;
                    this["Q6"].ReadOnly = false;
                    break;
                case (int)LVEmsThyristor.FunctionType.MultipleDimmer:
                    this["Q1"].ReadOnly = false;
                    this["Q2"].ReadOnly = false;
                    this["Q3"].ReadOnly = false;
                    this["Q4"].ReadOnly = false;
                    this["Q5"].ReadOnly = false;
                    this["Q6"].ReadOnly = false;
                    break;
                case (int)LVEmsThyristor.FunctionType.AcControlRelay:
                    this["Q1"].ReadOnly = false;
                    this["Q2"].ReadOnly = true;
                    this["Q3"].ReadOnly = true;
                    this["Q4"].ReadOnly = false;
                    this["Q5"].ReadOnly = true;
                    this["Q6"].ReadOnly = true;
                    break;
                case (int)LVEmsThyristor.FunctionType.AcArcCosine:
                    this["Q1"].ReadOnly = false;
                    this["Q2"].ReadOnly = true;
                    this["Q3"].ReadOnly = true;
                    this["Q4"].ReadOnly = false;
                    this["Q5"].ReadOnly = true;
                    this["Q6"].ReadOnly = true;
                    break;
                case (int)LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime:
                    this["Q1"].ReadOnly = false;
                    this["Q2"].ReadOnly = false;
                    this["Q3"].ReadOnly = false;
                    this["Q4"].ReadOnly = false;
                    this["Q5"].ReadOnly = false;
                    this["Q6"].ReadOnly = false;
                    break;
                // DcChopperControl changes only StartStop here. The output read-only flags keep
                // whatever state the previous function left them in.
                case (int)LVEmsThyristor.FunctionType.DcChopperControl:
                    this["StartStop"].ReadOnly = true;
                    break;
                case (int)LVEmsThyristor.FunctionType.AcMotorFullServicePack:
                    this["Q1"].ReadOnly = false;
                    this["Q2"].ReadOnly = false;
                    this["Q3"].ReadOnly = false;
                    this["Q4"].ReadOnly = false;
                    this["Q5"].ReadOnly = false;
                    this["Q6"].ReadOnly = false;
                    this["StartStop"].ReadOnly = true;
                    break;
            }
        }

        private void UpdateCategories()
        {
        }

        /// <summary>
        /// Resets the allowed values of the outputs and of CommandInput to their general lists,
        /// then narrows or replaces them for two function types.
        /// </summary>
        private void UpdateAllowedValue()
        {
            this["Q1"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.Active };
            this["Q2"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.Active };
            this["Q3"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.Active };
            this["Q4"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.Active };
            this["Q5"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.Active };
            this["Q6"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.Active };
            this["CommandInput"].AllowedEnumValues = new object[] { CommandInputEnum.Manual, CommandInputEnum.DAI, CommandInputEnum.Analog };

            switch ((int)this["ThyristorType"].Value)
            {
                // MultipleDimmer removes the Analog command input.
                case (int)LVEmsThyristor.FunctionType.MultipleDimmer:
                    this["CommandInput"].AllowedEnumValues = new object[] { CommandInputEnum.Manual, CommandInputEnum.DAI };
                    break;
                // AcControlRelay replaces Active with NO_COM for all six outputs, which matches
                // the NO_COM presets on Q1 and Q4.
                case (int)LVEmsThyristor.FunctionType.AcControlRelay:
                    this["Q1"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.NO_COM };
                    this["Q2"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.NO_COM };
                    this["Q3"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.NO_COM };
                    this["Q4"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.NO_COM };
                    this["Q5"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.NO_COM };
                    this["Q6"].AllowedEnumValues = new object[3] { QState.Off, QState.On, QState.NO_COM };
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the visible layout. Every setting is hidden first, then the current function
        /// type re-enables its own set, and the graphic panel is refreshed last.
        /// </summary>
        private void UpdateInterface()
        {
            CalsaRenModule module = CalsaRen.GetApp().Module;
            CalsaRenModuleForm moduleForm = (CalsaRenModuleForm)module.ModuleForm;

            // Because everything is hidden first, a setting that no branch below turns on stays
            // hidden. This includes every setting when thyristorType matches no case.
            this["FiringAngle"].Visible = false;
            this["StartStop"].Visible = false;
            this["RelayControl"].Visible = false;
            this["LoadConfiguration"].Visible = false;
            this["CtrlModeSinglePhase"].Visible = false;
            this["CtrlModeThreePhase"].Visible = false;
            this["OnTimeInCycles"].Visible = false;
            this["OnTimeInS"].Visible = false;
            this["PeriodInCycles"].Visible = false;
            this["PeriodInS"].Visible = false;
            this["StartTime"].Visible = false;
            this["StopTime"].Visible = false;
            this["ArcCosine"].Visible = false;
            this["ZeroCrossing"].Visible = false;
            this["ControlInput"].Visible = false;
            this["OnTimeControl"].Visible = false;
            this["Q1"].Visible = false;
            this["Q2"].Visible = false;
            this["Q3"].Visible = false;
            this["Q4"].Visible = false;
            this["Q5"].Visible = false;
            this["Q6"].Visible = false;
            this["Command"].Visible = false;
            this["CommandInput"].Visible = false;
            this["InverterLimit"].Visible = false;
            this["StarterMode"].Visible = false;
            this["MotorFullLoadAmps"].Visible = false;
            this["InitialTorque"].Visible = false;
            this["CurrentLimit"].Visible = false;
            this["TStart"].Visible = false;
            this["KickStartTime"].Visible = false;
            this["SoftStop"].Visible = false;
            this["Overload"].Visible = false;
            this["OverloadClass"].Visible = false;
            this["CutOffFreq"].Visible = false;
            this["Kp"].Visible = false;
            this["Ki"].Visible = false;
            this["Feedback"].Visible = false;
            this["FeedbackMax"].Visible = false;

            // Most branches use the fields (thyristorType, controlInput, commandInput,
            // onTimeControl); some inner switches read this[...].Value instead.
            switch (thyristorType)
            {
                case LVEmsThyristor.FunctionType.Ac1ActivePower:
                    this["StartStop"].Visible = true;
                    if (controlInput == LVEmsThyristor.ControlInputEnum.Manual)
                    {
                        this["FiringAngle"].Visible = true;
                    }
                    this["ControlInput"].Visible = true;
                    this["Q1"].Visible = true;
                    this["Q2"].Visible = true;
                    this["Q3"].Visible = true;
                    this["Q4"].Visible = true;
                    this["Q5"].Visible = true;
                    this["Q6"].Visible = true;
                    this["StartTime"].Visible = true;
                    this["StopTime"].Visible = true;
                    break;
                case LVEmsThyristor.FunctionType.Ac2ActivePower:
                    this["StartStop"].Visible = true;
                    if (controlInput == LVEmsThyristor.ControlInputEnum.Manual)
                    {
                        this["FiringAngle"].Visible = true;
                    }
                    else
                    {
                        this["ArcCosine"].Visible = true;
                    }
                    this["ControlInput"].Visible = true;
                    this["Q1"].Visible = true;
                    this["Q2"].Visible = true;
                    this["Q3"].Visible = true;
                    this["Q4"].Visible = true;
                    this["Q5"].Visible = true;
                    this["Q6"].Visible = true;
                    this["StartTime"].Visible = true;
                    this["StopTime"].Visible = true;
                    break;
                case LVEmsThyristor.FunctionType.Ac3ActivePower:
                    this["StartStop"].Visible = true;
                    if (controlInput == LVEmsThyristor.ControlInputEnum.Manual)
                    {
                        this["FiringAngle"].Visible = true;
                    }
                    else
                    {
                        this["ArcCosine"].Visible = true;
                    }
                    this["ControlInput"].Visible = true;
                    this["Q1"].Visible = true;
                    this["Q2"].Visible = true;
                    this["Q3"].Visible = true;
                    this["Q4"].Visible = true;
                    this["Q5"].Visible = true;
                    this["Q6"].Visible = true;
                    this["StartTime"].Visible = true;
                    this["StopTime"].Visible = true;
                    break;
                // MultipleDimmer shows the command, gains and feedback settings. Command is
                // visible only while the command input is Manual.
                case LVEmsThyristor.FunctionType.MultipleDimmer:
                    this["StartStop"].Visible = true;
                    if (commandInput == LVEmsThyristor.CommandInputEnum.Manual)
                        this["Command"].Visible = true;
                    this["CommandInput"].Visible = true;
                    this["InverterLimit"].Visible = true;
                    this["ArcCosine"].Visible = true;
                    this["Kp"].Visible = true;
                    this["Ki"].Visible = true;
                    this["Feedback"].Visible = true;
                    this["FeedbackMax"].Visible = true;
                    // CutOffFreq appears for every listed feedback source but not for Speed.
                    switch ((int)this["Feedback"].Value)
                    {
                        case (int)LVEmsThyristor.FeedbackEnum.E3:
                        case (int)LVEmsThyristor.FeedbackEnum.I4:
                        case (int)LVEmsThyristor.FeedbackEnum.AI2:
                        case (int)LVEmsThyristor.FeedbackEnum.I4I3:
                        case (int)LVEmsThyristor.FeedbackEnum.E3E2:
                            this["CutOffFreq"].Visible = true;
                            break;
                    }
                    this["StartTime"].Visible = true;
                    this["StopTime"].Visible = true;
                    this["Q1"].Visible = true;
                    this["Q2"].Visible = true;
                    this["Q3"].Visible = true;
                    this["Q4"].Visible = true;
                    this["Q5"].Visible = true;
                    this["Q6"].Visible = true;
                    break;
                case LVEmsThyristor.FunctionType.AcControlRelay:
                    this["StartStop"].Visible = true;
                    this["RelayControl"].Visible = true;
                    this["ZeroCrossing"].Visible = true;
                    this["Q1"].Visible = true;
                    this["Q2"].Visible = true;
                    this["Q3"].Visible = true;
                    this["Q4"].Visible = true;
                    this["Q5"].Visible = true;
                    this["Q6"].Visible = true;
                    break;
                // AcArcCosine's layout depends on the single-phase mode: the two high-voltage
                // modes show period and on-time, and LowVoltage shows the firing-angle controls.
                case LVEmsThyristor.FunctionType.AcArcCosine:
                    this["StartStop"].Visible = true;
                    this["CtrlModeSinglePhase"].Visible = true;
                    switch ((int)this["CtrlModeSinglePhase"].Value)
                    {
                        case (int)LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle:
                            if (onTimeControl == LVEmsThyristor.OnTimeControlEnum.Manual)
                                this["OnTimeInCycles"].Visible = true;
                            this["PeriodInCycles"].Visible = true;
                            this["OnTimeControl"].Visible = true;
                            break;
                        case (int)LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime:
                            if (onTimeControl == LVEmsThyristor.OnTimeControlEnum.Manual)
                                this["OnTimeInS"].Visible = true;
                            // This branch also assigns a value: ZeroCrossing is set to On each
                            // time the HighVoltageTime layout is built, and that setting is
                            // subscribed to OnSettingsChanged.
                            this["ZeroCrossing"].Value = LVEmsThyristor.ZeroCrossingState.On;
                            this["PeriodInS"].Visible = true;
                            this["OnTimeControl"].Visible = true;
                            break;
                        case (int)LVEmsThyristor.CtrlModeSinglePhase.LowVoltage:
                            if (controlInput == LVEmsThyristor.ControlInputEnum.Manual)
                            {
                                this["FiringAngle"].Visible = true;
                            }
                            this["ControlInput"].Visible = true;
                            break;
                    }
                    this["Q1"].Visible = true;
                    this["Q2"].Visible = true;
                    this["Q3"].Visible = true;
                    this["Q4"].Visible = true;
                    this["Q5"].Visible = true;
                    this["Q6"].Visible = true;
                    break;
                // Full-conduction three-phase control shows either the firing-angle and start/stop
                // times (ByTime) or the cycle-based period and on-time (ByCycles).
                case LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime:
                    this["StartStop"].Visible = true;
                    this["LoadConfiguration"].Visible = true;
                    this["CtrlModeThreePhase"].Visible = true;
                    switch ((int)this["CtrlModeThreePhase"].Value)
                    {
                        case (int)LVEmsThyristor.CtrlModeThreePhase.ByTime:
                            if (controlInput == LVEmsThyristor.ControlInputEnum.Manual)
                            {
                                this["FiringAngle"].Visible = true;
                            }
                            this["StartTime"].Visible = true;
                            this["StopTime"].Visible = true;
                            this["ControlInput"].Visible = true;
                            break;
                        case (int)LVEmsThyristor.CtrlModeThreePhase.ByCycles:
                            if (onTimeControl == LVEmsThyristor.OnTimeControlEnum.Manual)
                                this["OnTimeInCycles"].Visible = true;
                            this["PeriodInCycles"].Visible = true;
                            this["OnTimeControl"].Visible = true;
                            break;
                    }
                    this["Q1"].Visible = true;
                    this["Q2"].Visible = true;
                    this["Q3"].Visible = true;
                    this["Q4"].Visible = true;
                    this["Q5"].Visible = true;
                    this["Q6"].Visible = true;
                    break;
                case LVEmsThyristor.FunctionType.DcChopperControl:
                    this["MotorFullLoadAmps"].Visible = true;
                    this["Overload"].Visible = true;
                    this["OverloadClass"].Visible = true;
                    this["StartStop"].Visible = true;
                    break;
                // The motor pack shows InitialTorque for the FC starter mode and CurrentLimit for
                // any other mode.
                case LVEmsThyristor.FunctionType.AcMotorFullServicePack:
                    this["StarterMode"].Visible = true;
                    this["MotorFullLoadAmps"].Visible = true;
                    if ((LVEmsThyristor.StarterModeEnum)this["StarterMode"].Value == LVEmsThyristor.StarterModeEnum.FC)
                        this["InitialTorque"].Visible = true;
                    else
                        this["CurrentLimit"].Visible = true;
                    this["TStart"].Visible = true;
                    this["KickStartTime"].Visible = true;
                    this["SoftStop"].Visible = true;
                    this["Overload"].Visible = true;
                    this["OverloadClass"].Visible = true;
                    this["StartStop"].Visible = true;
                    break;
            }

            // The panel is recalculated after the visibility flags are final, so the knobs,
            // buttons and meters match the settings now shown.
            moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobSetting();
            moduleForm.ThyristorCtrlGraphicPanel.UpdateButtonSetting();
            moduleForm.ThyristorCtrlGraphicPanel.UpdateMeters();
            moduleForm.ThyristorCtrlGraphicPanel.UpdateKnobsAndMetersPosition();
        }

        /// <summary>
        /// Runs on the UI thread about once per second. It polls the interface's input ranges for
        /// inputs 3 and 4 and keeps the FeedbackMax limits, label and hardware value in step with
        /// them. It also checks the input 4 range each function needs, and can disable Start/Stop,
        /// warn the user or ask for a range update. The timer is stopped on entry and restarted on
        /// exit, so a slow pass, such as one blocked on a modal message box, never overlaps the
        /// next tick.
        /// </summary>
        private void OnTimerRange(object source, ElapsedEventArgs e)
        {
            // The instrument is fetched so that range changes can be requested through
            // SendRangeUpdateNeeded.
            CalsaRen instrument = (CalsaRen)LVApp.GetApp(typeof(CalsaRen));

            LVModule module = CalsaRen.GetApp().Module;
            CalsaRenModuleForm moduleForm = (CalsaRenModuleForm)module.ModuleForm;
            // fct is captured before the range checks, so a pass works with the function type in
            // force when it started.
            LVEmsThyristor.FunctionType fct = (LVEmsThyristor.FunctionType)this["ThyristorType"].Value;
            IFactory acqFactory = module.AcqFactory;
            IEmsDaiController daiController = (IEmsDaiController)acqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);

            // From here to the final Start the timer cannot fire again, including while a message
            // box is waiting for the user.
            rangeTimer.Stop();

            // On the first pass the cached ranges are copied from the device, so the comparisons
            // below see no change and FeedbackMax is not reset just because polling began.
            if (rangeInitialized == false)
            {
                rangeE3 = daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3);
                rangeI4 = daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4);
                rangeInitialized = true;
            }

            // The UI culture is set to the selected language here, so the Strings resources used
            // for display names and warnings come out in that language.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(LVLanguage.GetLanguage());

            // The four blocks below each handle one feedback source. A range change on an input is
            // acted on only if the current source uses that input.
            LVEmsGlobal.InputRangeE rangeE = daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3);
            if (rangeE3 != rangeE && (int)this["Feedback"].Value == (int)LVEmsThyristor.FeedbackEnum.E3)
            {
                // Only MultipleDimmer relabels FeedbackMax; the limits below are rewritten
                // whatever the function type.
                if ((LVEmsThyristor.FunctionType)this["ThyristorType"].Value == LVEmsThyristor.FunctionType.MultipleDimmer)
                    UpdateDisplayName();
                
                // The cache is updated before the limits are chosen, so the same change is not
                // handled again on the next tick.
                rangeE3 = rangeE;
                if (rangeE3 == LVEmsGlobal.InputRangeE.MaxHigh)
                {
                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_MAX_HIGH;
                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3_MAX_LOW;
                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_MAX_HIGH;
                }
                else
                {
                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_MAX_LOW;
                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3_MIN_LOW;
                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_MAX_LOW;
                }
                // The new value is sent immediately, divided by the full scale of the new range.
                WriteSetting("FeedbackMax");
            }

            // rangeE4 is filled near the end from input 4's range setting, read as an E range.
            LVEmsGlobal.InputRangeE rangeE4;
            LVEmsGlobal.InputRangeI rangeI = daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4);
            if (rangeI4 != rangeI && (int)this["Feedback"].Value == (int)LVEmsThyristor.FeedbackEnum.I4)
            {
                if ((LVEmsThyristor.FunctionType)this["ThyristorType"].Value == LVEmsThyristor.FunctionType.MultipleDimmer)
                    UpdateDisplayName();

                rangeI4 = rangeI;
                if (rangeI4 == LVEmsGlobal.InputRangeI.High)
                {
                    this["FeedbackMax"].Up = FEEDBACK_MAX_I4_MAX_HIGH;
                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_I4_MAX_LOW;
                    this["FeedbackMax"].Value = FEEDBACK_MAX_I4_MAX_HIGH;
                }
                else
                {
                    this["FeedbackMax"].Up = FEEDBACK_MAX_I4_MAX_LOW;
                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_I4_MIN_LOW;
                    this["FeedbackMax"].Value = FEEDBACK_MAX_I4_MAX_LOW;
                }
                WriteSetting("FeedbackMax");
            }

            // Input 4 is read again here, so the I4I3 check compares against a fresh reading after
            // the I4 block may have updated rangeI4.
            rangeI = daiController.GetInputRangeI((int)LVEmsGlobal.AnalogInput.Input4);

            // For I4I3 a change on either input counts. Both caches are updated together before
            // the range pair chooses the new limits.
            if (rangeI4 != rangeI || rangeE3 != rangeE)
            {
                if ((int)this["Feedback"].Value == (int)LVEmsThyristor.FeedbackEnum.I4I3)
                {
                    if ((LVEmsThyristor.FunctionType)this["ThyristorType"].Value == LVEmsThyristor.FunctionType.MultipleDimmer)
                        UpdateDisplayName();

                    rangeI4 = rangeI;
                    rangeE3 = rangeE;

                    //IMPORTANT: RangeE = Low and RangeI = Low => BUT RangeE and RangeI value didn't match index value in this code
                    if (rangeE3 == LVEmsGlobal.InputRangeE.MinLow && rangeI4 == LVEmsGlobal.InputRangeI.Low)//rangeE = Low and rangeI = Low
                    {
                        // For this pair, Up and Value become 320 and Bottom 32. WriteSetting then
                        // divides by 320 for the same pair, so the device receives 1.0.
                        this["FeedbackMax"].Up = FEEDBACK_MAX_E3_LOW_I4_LOW;
                        this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3I4_MIN;
                        this["FeedbackMax"].Value = FEEDBACK_MAX_E3_LOW_I4_LOW;
                    }
                    else if (rangeE3 == LVEmsGlobal.InputRangeE.MaxHigh && rangeI4 == LVEmsGlobal.InputRangeI.Low)
                    {
                        this["FeedbackMax"].Up = FEEDBACK_MAX_E3_LOW_I4_HIGH;
                        this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3I4_MIN;
                        this["FeedbackMax"].Value = FEEDBACK_MAX_E3_LOW_I4_HIGH;
                    }
                    else if (rangeE3 == LVEmsGlobal.InputRangeE.MinLow && rangeI4 == LVEmsGlobal.InputRangeI.High)
                    {
                        this["FeedbackMax"].Up = FEEDBACK_MAX_E3_HIGH_I4_LOW;
                        this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3I4_MIN;
                        this["FeedbackMax"].Value = FEEDBACK_MAX_E3_HIGH_I4_LOW;
                    }
                    else if (rangeE3 == LVEmsGlobal.InputRangeE.MaxHigh && rangeI4 == LVEmsGlobal.InputRangeI.High)
                    {
                        this["FeedbackMax"].Up = FEEDBACK_MAX_E3_HIGH_I4_HIGH;
                        this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3I4_MIN;
                        this["FeedbackMax"].Value = FEEDBACK_MAX_E3_HIGH_I4_HIGH;
                    }
                    WriteSetting("FeedbackMax");
                }
            }

            // Input 3 is read again for the E3E2 source, which uses the same limits as E3.
            rangeE = daiController.GetInputRangeE((int)LVEmsGlobal.AnalogInput.Input3);
            if (rangeE3 != rangeE && (int)this["Feedback"].Value == (int)LVEmsThyristor.FeedbackEnum.E3E2)
            {
                if ((LVEmsThyristor.FunctionType)this["ThyristorType"].Value == LVEmsThyristor.FunctionType.MultipleDimmer)
                    UpdateDisplayName();

                rangeE3 = rangeE;
                if (rangeE3 == LVEmsGlobal.InputRangeE.MaxHigh)
                {
                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_MAX_HIGH;
                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3_MAX_LOW;
                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_MAX_HIGH;
                }
                else
                {
                    this["FeedbackMax"].Up = FEEDBACK_MAX_E3_MAX_LOW;
                    this["FeedbackMax"].Bottom = FEEDBACK_MAX_E3_MIN_LOW;
                    this["FeedbackMax"].Value = FEEDBACK_MAX_E3_MAX_LOW;
                }
                WriteSetting("FeedbackMax");
            }

            // The function checks below use input 4's range settings, read with
            // GetInputRangeSettingE and GetInputRangeSettingI, instead of the live ranges used
            // above.
            rangeE4 = (LVEmsGlobal.InputRangeE)daiController.GetInputRangeSettingE((int)LVEmsGlobal.AnalogInput.Input4);
            rangeI = (LVEmsGlobal.InputRangeI)daiController.GetInputRangeSettingI((int)LVEmsGlobal.AnalogInput.Input4);
            if (fct == LVEmsThyristor.FunctionType.DcChopperControl)
            {
                if (rangeI != LVEmsGlobal.InputRangeI.High)
                {
                    if (daiOpened)
                    {
                        string msg = Strings.WarningRangeI4H + "\n\n" +
                            Strings.RangeWillBeChange;
                        // Modal box shown with the module form as owner; the timer is already
                        // stopped, so ticks cannot pile up behind it.
                        MessageBox.Show(moduleForm, msg, Strings.LKEY_102, MessageBoxButtons.OK);
                        instrument.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.DAIFlip);
                    }
                    else
                    {
                        instrument.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.DAIFlip);
                    }
                }
            }
            else if (fct == LVEmsThyristor.FunctionType.AcMotorFullServicePack)
            {
                if (rangeI != LVEmsGlobal.InputRangeI.High || rangeE4 != LVEmsGlobal.InputRangeE.MinLow)
                {
                    if (daiOpened)
                    {
                        string msg = Strings.WarningRangeE4LI4H + "\n\n" +
                            Strings.RangeWillBeChange;

                        MessageBox.Show(moduleForm, msg, Strings.LKEY_102, MessageBoxButtons.OK);
                        instrument.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.ManbyAuto);
                    }
                    else
                    {
                        instrument.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.ManbyAuto);
                    }
                }
            }
            else if (rangeE4 != LVEmsGlobal.InputRangeE.MinLow)
            {
                // All other functions need input 4 on the MinLow E range. Until it is, the output
                // is forced OFF, StartStop is locked, and the panel's start/stop button is
                // disabled.
                if ((StartStopStatus)this["StartStop"].Value != StartStopStatus.OFF)
                {
                    this["StartStop"].Value = StartStopStatus.OFF;
                }
                this["StartStop"].ReadOnly = true;
                moduleForm.ThyristorCtrlGraphicPanel.ButtonStartStop.Enabled = false;

                // The prompt runs only once per function change. With the interface open, the
                // range change is requested only if the user answers Yes; otherwise it is
                // requested without asking.
                if (fctChanged == true)
                {
                    fctChanged = false;
                    if (daiOpened)
                    {
                        string msg = Strings.WarningRangeE4L + "\n\n" +
                            Strings.RangeChangingOption;

                        DialogResult result = MessageBox.Show(moduleForm, msg, Strings.LKEY_102,
                            MessageBoxButtons.YesNo);

                        if (result == DialogResult.Yes)
                        {
                            instrument.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.DAIFlipManbyAuto);
                        }
                    }
                    else
                    {
                        instrument.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.DAIFlipManbyAuto);
                    }
                }
            }
            else
            {
                // This branch runs only for functions other than DcChopperControl and
                // AcMotorFullServicePack. It unlocks StartStop and re-enables the button once the
                // range is right, while UpdateReadOnly keeps StartStop locked for those two.
                this["StartStop"].ReadOnly = false;
                moduleForm.ThyristorCtrlGraphicPanel.ButtonStartStop.Enabled = true;
            }

            // The timer restarts only once the whole pass, including any message box, has
            // finished. The next tick therefore comes about one interval after this pass ends.
            rangeTimer.Start();
        }

        #endregion
    }
}
