namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Resources;
    using System.Windows.Forms;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    /// <summary>
    /// Steps shared by the function, setting and graphic panel tests: putting the instrument in a
    /// known function and mode through the settings grid, and reading what the user sees.
    /// </summary>
    internal static class ThyristorSteps
    {
        private static readonly ResourceManager Strings = new ResourceManager(
            "RaltaLia.Instruments.CalsaRen.Resources.Translation.Strings", typeof(CalsaRen).Assembly);

        /// <summary>The instrument's text for a resource key.</summary>
        public static string Res(string key)
        {
            return Strings.GetString(key);
        }

        /// <summary>
        /// Chooses a function through the grid from a known start: the settings that outlive a
        /// function change (command input, feedback, starter mode, control input) are put back to
        /// their defaults first. mode "Cycle" or "Time" selects the burst-fire modes (on-time
        /// control then set to onTime).
        /// </summary>
        public static void Prepare(InstrumentFixture f, LVEmsThyristor.FunctionType fn, string mode = "",
            LVEmsThyristor.ControlInputEnum input = LVEmsThyristor.ControlInputEnum.Manual,
            LVEmsThyristor.OnTimeControlEnum onTime = LVEmsThyristor.OnTimeControlEnum.Manual)
        {
            if (!Is(f, "CommandInput", LVEmsThyristor.CommandInputEnum.Manual) || !Is(f, "Feedback", LVEmsThyristor.FeedbackEnum.E3))
            {
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.MultipleDimmer);
                f.Edit("CommandInput", LVEmsThyristor.CommandInputEnum.Manual);
                if (!Is(f, "Feedback", LVEmsThyristor.FeedbackEnum.E3))
                    f.Edit("Feedback", LVEmsThyristor.FeedbackEnum.E3);
            }
            if (!Is(f, "StarterMode", LVEmsThyristor.StarterModeEnum.FC))
            {
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.AcMotorFullServicePack);
                f.Edit("StarterMode", LVEmsThyristor.StarterModeEnum.FC);
            }
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            f.Edit("ControlInput", input);
            if (fn != LVEmsThyristor.FunctionType.Ac1ActivePower)
                f.Edit("ThyristorType", fn);
            if (mode == "")
                return;
            if (fn == LVEmsThyristor.FunctionType.AcArcCosine)
            {
                f.Edit("CtrlModeSinglePhase", mode == "Cycle" ? LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle : LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime);
            }
            else
            {
                f.Edit("LoadConfiguration", LVEmsThyristor.LoadConfiguration.Config_3S3S);
                f.Edit("CtrlModeThreePhase", LVEmsThyristor.CtrlModeThreePhase.ByCycles);
            }
            f.Edit("OnTimeControl", onTime);
        }

        public static bool Is(InstrumentFixture f, string name, object value)
        {
            return f.Settings[name].Value.Equals(value);
        }

        /// <summary>A designer control of the graphic panel.</summary>
        public static T Ctl<T>(InstrumentFixture f, string field) where T : Control
        {
            return InstrumentFixture.Field<T>(f.Panel, field);
        }

        /// <summary>Whether the control shows (itself and its parents), read on the UI thread.</summary>
        public static bool Shows(InstrumentFixture f, Control c)
        {
            return f.OnUi(() => c.Visible);
        }

        /// <summary>Clicks a button of the graphic panel as the user does.</summary>
        public static void Click(InstrumentFixture f, string field)
        {
            Control c = Ctl<Control>(f, field);
            f.OnUi(() => InstrumentFixture.Call(c, "OnClick", EventArgs.Empty));
        }

        /// <summary>The grid's descriptor of a setting (null when the grid does not list it).</summary>
        public static PropertyDescriptor Grid(InstrumentFixture f, string name)
        {
            return f.OnUi(() => TypeDescriptor.GetProperties(f.Settings)[name]);
        }

        /// <summary>How many calls the DAI got that start with the text.</summary>
        public static int Count(InstrumentFixture f, string start)
        {
            return f.Dai.Calls.Count(c => c.StartsWith(start, StringComparison.Ordinal));
        }

        /// <summary>Waits until the range timer has run two passes more (it polls every second).</summary>
        public static void WaitRangeTimer(InstrumentFixture f)
        {
            int passes = Count(f, "GetInputRangeSettingI(");
            InstrumentFixture.WaitFor(() => Count(f, "GetInputRangeSettingI(") >= passes + 2, 5000);
        }
    }
}
