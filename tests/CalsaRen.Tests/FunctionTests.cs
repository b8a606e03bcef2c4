/*
 * Checks, through the shared instrument fixture, how the chosen thyristor function drives the
 * settings grid, the six Q outputs, the panel controls and the values written to the DAI. Each
 * test changes state through `f.Proxy`, `f.Edit` or `Prepare`. It then reads what reached the DAI
 * from `f.Dai.Values` (last value per method) or `f.Dai.Calls` (the call log), and what the user
 * sees from `f.Settings`, `f.GridNames()` and UI-thread reads through `f.OnUi`. The fixture
 * carries state from one test to the next, so tests that leave a package set or a started function
 * behind restore it in `finally`.
 */
namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using RaltaLia.LVDacEms.LVEmsCommon;
    using RaltaLia.Settings;
    using Xunit;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;
    using static ThyristorSteps;

    /// <summary>
    /// xUnit runs the classes of one named collection one after another, so these tests never race
    /// the other "Instrument" classes for the shared fixture; they do see whatever state those
    /// classes leave behind.
    /// </summary>
    [Collection("Instrument")]
    public class FunctionTests
    {
        /// <summary>
        /// Each name carries a leading space so the constant can be appended to a space-separated
        /// list; `"... StopTime" + Q` splits on ' ' into `StopTime, Q1, ..., Q6` with no empty
        /// entries.
        /// </summary>
        private const string Q = " Q1 Q2 Q3 Q4 Q5 Q6";
        /// <summary>
        /// Grid list shared by the three Ac*ActivePower cases, and the tail of the
        /// AcThreePhaseFullConductionTime list.
        /// </summary>
        private const string FiringAngleSet = "StartStop FiringAngle ControlInput StartTime StopTime" + Q;

        /// <summary>What WriteAllSettings sends, one DAI method per setting (cycles pair outside HighVoltageTime).</summary>
        private static readonly string[] AllSettingWrites =
        {
            "SetThyristorPower", "SetThyristorRelayControl", "SetThyristorFiringAngle", "SetThyristorPeriodInCycles",
            "SetThyristorOnTimeInCycles", "SetThyristorStartTime", "SetThyristorStopTime", "SetThyristorOutput1P",
            "SetThyristorOutput2P", "SetThyristorOutput3P", "SetThyristorOutput1N", "SetThyristorOutput2N",
            "SetThyristorOutput3N", "SetThyristorControlInput", "SetThyristorOnTimeControl", "SetThyristorArcCosine", "SetThyristorZeroCrossing",
            "SetThyristorLoadConfig", "SetCtrlModeSinglePhase", "SetCtrlModeThreePhase", "SetThyristorCommandInput",
            "SetThyristorInverterLimit", "SetThyristorStarterMode", "SetThyristorMotorFullLoadAmps",
            "SetThyristorInitialTorque", "SetThyristorCurrentLimit", "SetThyristorTStart", "SetThyristorKickStartTime",
            "SetThyristorSoftStop", "SetThyristorOverload", "SetThyristorOverloadClass", "SetThyristorCommand",
            "SetThyristorFC", "SetThyristorKp", "SetThyristorKi", "SetThyristorFeedback", "SetThyristorFeedbackMax",
        };

        /// <summary>The DAI output of each Q setting: Q1..Q3 the P outputs, Q4..Q6 the N outputs of legs 1..3.</summary>
        private static readonly string[] Outputs =
        {
            "SetThyristorOutput1P", "SetThyristorOutput2P", "SetThyristorOutput3P",
            "SetThyristorOutput1N", "SetThyristorOutput2N", "SetThyristorOutput3N",
        };

        /// <summary>
        /// Fixture instance handed in by xUnit; every assertion reads the settings, panel, form and
        /// DAI record through it.
        /// </summary>
        private readonly InstrumentFixture f;

        public FunctionTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        // Job 3: the host's packages fill the function list (none without the thyristor pack), the
        // default function is selected and every setting is written to the DAI again.
        [Fact]
        public void AvailablePackagesListThePackSelectTheDefaultAndWriteEverySetting()
        {
            Prepare(f, LVEmsThyristor.FunctionType.AcControlRelay);
            try
            {
                // Marks the end of the call log so that `AssertAllSettingsWritten` only looks at
                // the writes caused by the next `AvailablePackages` call.
                int before = f.Dai.Calls.Length;
                // With `{ 0, 1 }` the allowed-function list must come out empty while the
                // selection stays at AcControlRelay, and every setting is still rewritten.
                f.Proxy.AvailablePackages(new[] { 0, 1 }, 0);
                Assert.Empty((object[])f.Settings["ThyristorType"].AllowedEnumValues);
                Assert.Equal(LVEmsThyristor.FunctionType.AcControlRelay, f.Settings["ThyristorType"].Value);
                AssertAllSettingsWritten(before);

                before = f.Dai.Calls.Length;
                // With `{ 1, 0 }` the allowed list becomes `BasePackThyristor`, and the selection
                // moves to Ac1ActivePower both in the settings and at the DAI.
                f.Proxy.AvailablePackages(new[] { 1, 0 }, 0);
                Assert.Equal(Module9063Packages.BasePackThyristor, (object[])f.Settings["ThyristorType"].AllowedEnumValues);
                Assert.Equal(LVEmsThyristor.FunctionType.Ac1ActivePower, f.Settings["ThyristorType"].Value);
                Assert.Equal(LVEmsThyristor.FunctionType.Ac1ActivePower, f.Dai.Values["SetThyristorType"]);
                AssertAllSettingsWritten(before);
                // Compares a value and not only a call, so the rewrite must send the current Kp
                // and not some other number.
                Assert.Equal(f.Settings["Kp"].Value, f.Dai.Values["SetThyristorKp"]);
            }
            finally
            {
                // Leaves the base pack enabled, which the later tests rely on for their function
                // choices.
                f.Proxy.AvailablePackages(new[] { 1, 0 }, 0);
            }
        }

        // Job 4: choosing MultipleDimmer in the grid sets its outputs and flags, shows its settings
        // with their texts and allowed values, its diagram title, knob, button and meter, writes
        // the DAI and tells the host the data table changed.
        [Fact]
        public void ChoosingAFunctionInTheGridMakesEverythingFollow()
        {
            Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            int tableChanges = TableChanges();

            // Goes through the grid edit path rather than `Prepare`, so the grid's change handling
            // is what must update the outputs, texts and panel.
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.MultipleDimmer);

            Assert.Equal(LVEmsThyristor.FunctionType.MultipleDimmer, f.Dai.Values["SetThyristorType"]);
            Assert.Equal(LVEmsThyristor.QState.Active, f.Dai.Values["SetThyristorOutput3N"]);
            // Q3 is read-only under Ac1ActivePower (locks "wrrrrr"), so a writable Q3 shows the
            // locks followed the new function.
            Assert.False(Grid(f, "Q3").IsReadOnly);
            Assert.Contains("Kp", f.GridNames());
            Assert.DoesNotContain("FiringAngle", f.GridNames());
            // Under MultipleDimmer, StartTime keeps its setting name but takes the feedback
            // display name and help text.
            Assert.Equal(Res("StartTimeFeedback"), Grid(f, "StartTime").DisplayName);
            Assert.Equal(Res("HelpStartTimeFeedback"), Grid(f, "StartTime").Description);
            Assert.Equal(new object[] { LVEmsThyristor.CommandInputEnum.Manual, LVEmsThyristor.CommandInputEnum.DAI },
                (object[])f.Settings["CommandInput"].AllowedEnumValues);
            // Label text is read on the UI thread through `OnUi` because the control belongs to
            // the form's thread.
            Assert.Equal(Res("Title3PhaseFeedback"), f.OnUi(() => InstrumentFixture.Field<Label>(f.Form.DiagramPanel, "titleLabel").Text));
            Assert.True(Shows(f, f.Panel.FirstKnobGrpBox));
            Assert.Equal(Res("Command"), f.OnUi(() => f.Panel.FirstKnobGrpBox.Text));
            Assert.True(Shows(f, f.Panel.ButtonStartStop));
            Assert.True(Shows(f, Ctl<Control>(f, "metersGroupBox")));
            Assert.Equal(Res("MeterFiringAngleDesc"), f.Panel.Meter.Description);
            Assert.True(TableChanges() > tableChanges);
        }

        // Rule of job 4, per function: Q outputs (in the settings and at the DAI), their read-only
        // flags, allowed values and help, the allowed command inputs, the settings the grid lists,
        // and StartStop (ON and locked for the chopper and the motor pack). q: A Active, - Off,
        // N NO_COM; locks: r read-only, w writable; null where the function leaves the Qs alone.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.Ac1ActivePower, "A-----", "wrrrrr", FiringAngleSet, "HelpQActive", false)]
        [InlineData(LVEmsThyristor.FunctionType.Ac2ActivePower, "AA-AA-", "wwrwwr", FiringAngleSet, "HelpQActive", false)]
        [InlineData(LVEmsThyristor.FunctionType.Ac3ActivePower, "AAAAAA", "wwwwww", FiringAngleSet, "HelpQActive", false)]
        [InlineData(LVEmsThyristor.FunctionType.MultipleDimmer, "AAAAAA", "wwwwww",
            "StartStop Command CommandInput InverterLimit ArcCosine Kp Ki Feedback FeedbackMax CutOffFreq StartTime StopTime" + Q,
            "HelpQActive", false)]
        [InlineData(LVEmsThyristor.FunctionType.AcControlRelay, "N--N--", "wrrwrr", "StartStop RelayControl ZeroCrossing" + Q, "HelpQRelay", false)]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "A--A--", "wrrwrr",
            "StartStop CtrlModeSinglePhase FiringAngle ControlInput" + Q, "HelpQActive", false)]
        [InlineData(LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime, "AAAAAA", "wwwwww",
            "LoadConfiguration CtrlModeThreePhase " + FiringAngleSet, "HelpQActive", false)]
        [InlineData(LVEmsThyristor.FunctionType.DcChopperControl, null, null,
            "MotorFullLoadAmps Overload OverloadClass StartStop", "HelpQNotAvailable", true)]
        [InlineData(LVEmsThyristor.FunctionType.AcMotorFullServicePack, "AAAAAA", "wwwwww",
            "StarterMode MotorFullLoadAmps InitialTorque TStart KickStartTime SoftStop Overload OverloadClass StartStop",
            "HelpQNotAvailable", true)]
        public void EachFunctionSetsItsOutputsLocksAndSettings(LVEmsThyristor.FunctionType fn, string q, string locks,
            string visible, string qHelp, bool started)
        {
            try
            {
                // Called inside `try` so that the `finally` reset still runs when preparing a
                // started function fails partway.
                Prepare(f, fn);

                Assert.Equal(fn, f.Dai.Values["SetThyristorType"]);
                // Compares the grid as a sorted set, so order does not matter but extra or missing
                // names fail. ThyristorType is always listed; for Ac1ActivePower the expected set
                // is ThyristorType, StartStop, FiringAngle, ControlInput, StartTime, StopTime and
                // Q1..Q6.
                Assert.Equal(("ThyristorType " + visible).Split(' ').OrderBy(n => n), f.GridNames().OrderBy(n => n));
                bool relay = fn == LVEmsThyristor.FunctionType.AcControlRelay;
                // Index i maps to setting Q(i+1), to `Outputs[i]` and to character i of `q` and
                // `locks`. For AcControlRelay, "N--N--" gives NO_COM on Q1 and Q4 and Off
                // elsewhere, and "wrrwrr" leaves only Q1 and Q4 writable.
                for (int i = 0; i < 6; i++)
                {
                    SettingItem item = f.Settings["Q" + (i + 1)];
                    // A null pattern (DcChopperControl) skips the value and lock checks, but the
                    // allowed values below are still checked for all six Qs.
                    if (q != null)
                    {
                        object state = q[i] == 'A' ? LVEmsThyristor.QState.Active
                            : q[i] == 'N' ? LVEmsThyristor.QState.NO_COM : LVEmsThyristor.QState.Off;
                        Assert.Equal(state, item.Value);
                        Assert.Equal(state, f.Dai.Values[Outputs[i]]);
                        Assert.Equal(locks[i] == 'r', item.ReadOnly);
                    }
                    // Only the relay function offers NO_COM as the third choice; every other
                    // function offers Active.
                    object third = relay ? LVEmsThyristor.QState.NO_COM : LVEmsThyristor.QState.Active;
                    Assert.Equal(new object[] { LVEmsThyristor.QState.Off, LVEmsThyristor.QState.On, third }, (object[])item.AllowedEnumValues);
                }
                Assert.Equal(Res(qHelp), f.Settings["Q1"].Description);
                // MultipleDimmer drops Analog from the command inputs; all other functions keep
                // Manual, DAI and Analog.
                object[] commands = fn == LVEmsThyristor.FunctionType.MultipleDimmer
                    ? new object[] { LVEmsThyristor.CommandInputEnum.Manual, LVEmsThyristor.CommandInputEnum.DAI }
                    : new object[] { LVEmsThyristor.CommandInputEnum.Manual, LVEmsThyristor.CommandInputEnum.DAI, LVEmsThyristor.CommandInputEnum.Analog };
                Assert.Equal(commands, (object[])f.Settings["CommandInput"].AllowedEnumValues);

                // For the chopper and the motor pack, StartStop must be ON, power must be on at
                // the DAI, and the setting must be locked with the started help text; for the
                // rest, all four are the reverse.
                Assert.Equal(started ? StartStopStatus.ON : StartStopStatus.OFF, f.Settings["StartStop"].Value);
                Assert.Equal(started, f.Dai.Values["SetThyristorPower"]);
                Assert.Equal(started, f.Settings["StartStop"].ReadOnly);
                Assert.Equal(Res(started ? "HelpStartStopStarted" : "HelpStartStop"), f.Settings["StartStop"].Description);
            }
            finally
            {
                // Only the started functions leave power on and StartStop locked, so only they
                // need a reset to Ac1ActivePower for later tests.
                if (started)
                    Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        private int TableChanges()
        {
            // Counts SettingsForDataTableChanged entries while holding the event list's own lock;
            // callers compare two counts, never an absolute number.
            lock (f.Events)
                return f.Events.Count(e => e == "SettingsForDataTableChanged");
        }

        private void AssertAllSettingsWritten(int before)
        {
            // Keeps only the "Set" calls made after `before`, so any Get calls made during the
            // rewrite do not count.
            string[] writes = f.Dai.Calls.Skip(before).Where(c => c.StartsWith("Set", StringComparison.Ordinal)).ToArray();
            // Each method must appear at least once. The name is matched together with "(", so
            // SetThyristorFeedback is not satisfied by a SetThyristorFeedbackMax call.
            foreach (string method in AllSettingWrites)
                Assert.Contains(writes, c => c.StartsWith(method + "(", StringComparison.Ordinal));
            // FeedbackMax last, scaled after the Feedback source written just before it.
            Assert.StartsWith("SetThyristorFeedback(", writes[writes.Length - 2]);
            // Order matters only for the last two writes; the rest of the sequence may come in any
            // order.
            Assert.StartsWith("SetThyristorFeedbackMax(", writes[writes.Length - 1]);
        }
    }
}
