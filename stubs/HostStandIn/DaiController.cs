// Stand-in for the controller of one data acquisition interface (DAI, module 9063) as the host's
// acquisition server exposes it: keeps every value the instrument writes, prints each call as a line,
// answers the serial number and the input ranges, and hands out LVThyristorData frames computed
// from what it holds (see ComputeFrame) to the data providers attached to it.
namespace HostStandIn
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;
    using RaltaLia.Acq;
    using RaltaLia.AcqInterfaces;
    using RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
    using RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    public class DaiController : MarshalByRefObject, IEmsDaiController
    {
        // Starter model. Each RefreshThyristor advances simulated time by StepSeconds (the
        // instrument's continuous refresh asks every 500 ms); every other call only changes state,
        // so the frames depend on the sequence of calls alone.
        // - Start runs the motor when power is on, a starter function is selected and it is not
        //   tripped; Stop, power off or another function stop it.
        // - The motor draws MotorAmps at full load, so the running current is MotorAmps / FLA setting
        //   in %FLA. Starting, it draws six times that: for 1 s on a direct on-line start
        //   (DcChopperControl, or the motor pack in FC mode), or for TStart seconds capped at the
        //   current limit (Low 250, Medium 350, High 450 %FLA) in CurrentLimiting mode.
        // - Heat (0..1 = trip level) rises by (I^2 - 1) / (35 * class s) per second while running (I
        //   in multiples of FLA: class N trips after N s at 600 %FLA from cold) and falls by 1/60 per
        //   second while stopped. With Overload on, reaching 1 trips and stops the motor.
        // - Reset clears a trip once heat is down to ResetHeat; until then the frame's reset-locked
        //   flag is set and the recovery time counts the seconds left.
        public const float StepSeconds = 0.5f;
        public const float MotorAmps = 1.2f;
        public const float ResetHeat = 0.75f;
        private const float CoolSeconds = 60f;

        private readonly object sync = new object();
        private readonly List<string> calls = new List<string>();
        private readonly Dictionary<string, string> lastAnswers = new Dictionary<string, string>();
        private readonly List<LVBasicAcqDataProvider> providers = new List<LVBasicAcqDataProvider>();
        // Ranges by input number (1..4). Live ranges start as the instrument assumes them (E MaxHigh,
        // so FeedbackMax's default 800 V is E3's full scale; I High); range settings start as
        // OnTimerRange needs them on input 4 for every function to run without a warning (E MinLow,
        // I High).
        private readonly InputRangeE[] rangeE = { InputRangeE.MaxHigh, InputRangeE.MaxHigh, InputRangeE.MaxHigh, InputRangeE.MaxHigh, InputRangeE.MaxHigh };
        private readonly InputRangeI[] rangeI = { InputRangeI.High, InputRangeI.High, InputRangeI.High, InputRangeI.High, InputRangeI.High };
        private readonly InputRangeE[] rangeSettingE = { InputRangeE.MinLow, InputRangeE.MinLow, InputRangeE.MinLow, InputRangeE.MinLow, InputRangeE.MinLow };
        private readonly InputRangeI[] rangeSettingI = { InputRangeI.High, InputRangeI.High, InputRangeI.High, InputRangeI.High, InputRangeI.High };
        private int externalInput;

        // What the model reads, with the instrument's defaults until written.
        private FunctionType function = FunctionType.Ac1ActivePower;
        private ControlInputEnum controlInput = ControlInputEnum.Manual;
        private float firingAngle = 180f;
        private bool power;
        private StarterModeEnum starterMode = StarterModeEnum.FC;
        private float fla = 1.2f;
        private CurrentLimitEnum currentLimit = CurrentLimitEnum.Medium;
        private int tStart = 2;
        private OverloadState overload = OverloadState.On;
        private ClassEnum overloadClass = ClassEnum.Ten;
        private bool running;
        private bool tripped;
        private float startElapsed;
        private float heat;

        public DaiController(int index)
        {
            Index = index;
            Values = new ConcurrentDictionary<string, object>();
            Output = Console.Out;
        }

        public int Index { get; private set; }

        /// <summary>The last argument of each method called (null for methods without one).</summary>
        public ConcurrentDictionary<string, object> Values { get; private set; }

        /// <summary>Where the call lines are printed ("DAI[index] ..."); Console.Out by default.</summary>
        public TextWriter Output { get; set; }

        /// <summary>A copy of every call line so far, oldest first, without the "DAI[index] " prefix.</summary>
        public string[] Calls
        {
            get { lock (sync) { return calls.ToArray(); } }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region Host side
        public void Attach(LVBasicAcqDataProvider provider)
        {
            lock (sync)
            {
                providers.Add(provider);
            }
        }

        public void SetInputRangeE(int input, InputRangeE range) { lock (sync) { rangeE[input] = range; } }
        public void SetInputRangeI(int input, InputRangeI range) { lock (sync) { rangeI[input] = range; } }
        public void SetInputRangeSettingE(int input, InputRangeE range) { lock (sync) { rangeSettingE[input] = range; } }
        public void SetInputRangeSettingI(int input, InputRangeI range) { lock (sync) { rangeSettingI[input] = range; } }

        /// <summary>The external control input as a 0..4095 reading; publishes a new frame.</summary>
        public int ExternalInput
        {
            get { lock (sync) { return externalInput; } }
            set
            {
                lock (sync) { externalInput = value; }
                Publish();
            }
        }

        /// <summary>The frame that SetMeterData reads, from the state held now.</summary>
        public float[] ComputeFrame()
        {
            lock (sync)
            {
                float[] frame = new float[6];
                if (IsStarter)
                {
                    frame[0] = LineCurrent();
                    frame[1] = tripped ? 1 : 0;
                    frame[2] = running ? 1 : 0;
                    frame[3] = ResetLocked ? 1 : 0;
                    frame[4] = heat * 10;
                    frame[5] = ResetLocked ? (heat - ResetHeat) * CoolSeconds : 0;
                }
                else
                {
                    frame[0] = controlInput == ControlInputEnum.Manual ? firingAngle / 180f * 4095f : externalInput;
                }
                return frame;
            }
        }

        /// <summary>Hands a new frame to every attached provider.</summary>
        public void Publish()
        {
            // Under the lock, so that the last frame published always shows the latest state.
            lock (sync)
            {
                float[] frame = ComputeFrame();
                foreach (LVBasicAcqDataProvider provider in providers)
                    provider.Publish(new LVThyristorData(frame));
            }
        }
        #endregion

        #region Model
        private bool IsStarter
        {
            get { return function == FunctionType.DcChopperControl || function == FunctionType.AcMotorFullServicePack; }
        }

        private bool CurrentLimiting
        {
            get { return function == FunctionType.AcMotorFullServicePack && starterMode == StarterModeEnum.CurrentLimiting; }
        }

        /// <summary>Tripped and not yet cooled to ResetHeat (with a margin for float steps).</summary>
        private bool ResetLocked
        {
            get { return tripped && heat > ResetHeat + 1e-4f; }
        }

        private float LineCurrent()
        {
            if (!running)
                return 0;
            float runPercent = MotorAmps / fla * 100;
            if (startElapsed >= (CurrentLimiting ? tStart : 1f))
                return runPercent;
            float limit = currentLimit == CurrentLimitEnum.Low ? 250 : currentLimit == CurrentLimitEnum.Medium ? 350 : 450;
            return CurrentLimiting ? Math.Min(6 * runPercent, limit) : 6 * runPercent;
        }

        private void Advance(float seconds)
        {
            if (running)
            {
                float i = LineCurrent() / 100;
                float classSeconds = overloadClass == ClassEnum.Ten ? 10 : overloadClass == ClassEnum.Twenty ? 20 : 30;
                heat += (i * i - 1) * seconds / (35 * classSeconds);
                startElapsed += seconds;
            }
            else
            {
                heat -= seconds / CoolSeconds;
            }
            heat = Math.Max(0f, Math.Min(1f, heat));
            if (running && overload == OverloadState.On && heat >= 1)
            {
                tripped = true;
                running = false;
            }
        }
        #endregion

        #region Call recording
        private void Log(string line, bool print)
        {
            lock (sync)
            {
                calls.Add(line);
                if (print)
                    Output.WriteLine("DAI[" + Index + "] " + line);
            }
        }

        private static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Records a call with one argument, applies it to the model and publishes a frame.</summary>
        private void Write(object value, Action apply = null, [CallerMemberName] string method = null)
        {
            lock (sync)
            {
                Values[method] = value;
                if (apply != null)
                    apply();
                Log(method + "(" + Text(value) + ")", true);
            }
            Publish();
        }

        private void Command(Action apply, [CallerMemberName] string method = null)
        {
            lock (sync)
            {
                Values[method] = null;
                if (apply != null)
                    apply();
                Log(method + "()", true);
            }
            Publish();
        }

        /// <summary>Records a query; its line is printed only when the answer differs from the last one
        /// given to the same query, so the instrument's once-a-second range polling stays quiet.</summary>
        private T Answer<T>(string argument, T answer, [CallerMemberName] string method = null)
        {
            lock (sync)
            {
                string line = method + "(" + argument + ") -> " + Text(answer);
                string key = method + "(" + argument + ")";
                string last;
                bool print = !lastAnswers.TryGetValue(key, out last) || last != line;
                lastAnswers[key] = line;
                Log(line, print);
                return answer;
            }
        }
        #endregion

        #region IEmsDaiController
        public string GetModuleSerialNumber()
        {
            return Answer("", "9063-" + (481200 + Index).ToString(CultureInfo.InvariantCulture));
        }

        public void OpenThyristors() { Command(null); }
        public void CloseThyristors() { Command(null); }

        public void RefreshThyristor()
        {
            Command(() => Advance(StepSeconds));
        }

        public void SetThyristorStart()
        {
            Command(() =>
            {
                if (power && IsStarter && !tripped && !running)
                {
                    running = true;
                    startElapsed = 0;
                }
            });
        }

        public void SetThyristorStop() { Command(() => running = false); }

        public void SetThyristorReset()
        {
            Command(() =>
            {
                if (!ResetLocked)
                    tripped = false;
            });
        }

        public void SetThyristorType(FunctionType type)
        {
            Write(type, () =>
            {
                function = type;
                if (!IsStarter)
                    running = false;
            });
        }

        public void SetThyristorPower(bool on)
        {
            Write(on, () =>
            {
                power = on;
                if (!on)
                    running = false;
            });
        }

        public void SetThyristorFiringAngle(float angle) { Write(angle, () => firingAngle = angle); }
        public void SetThyristorControlInput(ControlInputEnum input) { Write(input, () => controlInput = input); }
        public void SetThyristorStarterMode(StarterModeEnum mode) { Write(mode, () => starterMode = mode); }
        public void SetThyristorMotorFullLoadAmps(float amps) { Write(amps, () => fla = amps); }
        public void SetThyristorCurrentLimit(CurrentLimitEnum limit) { Write(limit, () => currentLimit = limit); }
        public void SetThyristorTStart(int seconds) { Write(seconds, () => tStart = seconds); }
        public void SetThyristorOverload(OverloadState state) { Write(state, () => overload = state); }
        public void SetThyristorOverloadClass(ClassEnum overloadClass) { Write(overloadClass, () => this.overloadClass = overloadClass); }

        public void SetThyristorLoadConfig(LoadConfiguration config) { Write(config); }
        public void SetCtrlModeSinglePhase(CtrlModeSinglePhase mode) { Write(mode); }
        public void SetCtrlModeThreePhase(CtrlModeThreePhase mode) { Write(mode); }
        public void SetThyristorPeriodInCycles(int cycles) { Write(cycles); }
        public void SetThyristorPeriodInS(float seconds) { Write(seconds); }
        public void SetThyristorOnTimeInCycles(int cycles) { Write(cycles); }
        public void SetThyristorOnTimeInS(float seconds) { Write(seconds); }
        public void SetThyristorStartTime(float seconds) { Write(seconds); }
        public void SetThyristorStopTime(float seconds) { Write(seconds); }
        public void SetThyristorOutput1P(QState state) { Write(state); }
        public void SetThyristorOutput1N(QState state) { Write(state); }
        public void SetThyristorOutput2P(QState state) { Write(state); }
        public void SetThyristorOutput2N(QState state) { Write(state); }
        public void SetThyristorOutput3P(QState state) { Write(state); }
        public void SetThyristorOutput3N(QState state) { Write(state); }
        public void SetThyristorRelayControl(RelayControlState state) { Write(state); }
        public void SetThyristorOnTimeControl(OnTimeControlEnum control) { Write(control); }
        public void SetThyristorArcCosine(ArcCosineState state) { Write(state); }
        public void SetThyristorZeroCrossing(ZeroCrossingState state) { Write(state); }
        public void SetThyristorCommandInput(CommandInputEnum input) { Write(input); }
        public void SetThyristorInverterLimit(int limit) { Write(limit); }
        public void SetThyristorInitialTorque(InitialTorqueEnum torque) { Write(torque); }
        public void SetThyristorKickStartTime(KickStartTimeEnum kickStart) { Write(kickStart); }
        public void SetThyristorSoftStop(SoftStopEnum softStop) { Write(softStop); }
        public void SetThyristorCommand(float command) { Write(command); }
        public void SetThyristorFC(int cutOffFrequency) { Write(cutOffFrequency); }
        public void SetThyristorKp(float kp) { Write(kp); }
        public void SetThyristorKi(float ki) { Write(ki); }
        public void SetThyristorFeedback(FeedbackEnum feedback) { Write(feedback); }
        public void SetThyristorFeedbackMax(float fraction) { Write(fraction); }

        public InputRangeE GetInputRangeE(int input) { lock (sync) { return Answer(Text(input), rangeE[input]); } }
        public InputRangeI GetInputRangeI(int input) { lock (sync) { return Answer(Text(input), rangeI[input]); } }
        public int GetInputRangeSettingE(int input) { lock (sync) { return (int)Answer(Text(input), rangeSettingE[input]); } }
        public int GetInputRangeSettingI(int input) { lock (sync) { return (int)Answer(Text(input), rangeSettingI[input]); } }
        #endregion
    }
}
