namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using System.Windows.Forms;
    using RaltaLia.Settings;
    using RaltaLia.Windows.Forms;
    using Xunit;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;
    using static ThyristorSteps;

    [Collection("Instrument")]
    public class KnobButtonMeterTests
    {
        /// <summary>
        /// One fixture for the whole collection: settings, DAI values and panel state carry over
        /// from test to test.
        /// </summary>
        private readonly InstrumentFixture f;

        public KnobButtonMeterTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        private Meter Meter1
        {
            get { return f.Panel.Meter; }
        }

        // Job 6: turning the knob (arrow keys, mouse wheel) sets whichever setting it shows, and
        // the DAI gets it.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.Ac1ActivePower, "", "FiringAngle", 90, "Down", 89, "SetThyristorFiringAngle")]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "Cycle", "OnTimeInCycles", 5, "Up", 6, "SetThyristorOnTimeInCycles")]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "Time", "OnTimeInS", 7.5, "Up", 7.501, "SetThyristorOnTimeInS")]
        [InlineData(LVEmsThyristor.FunctionType.MultipleDimmer, "", "Command", 50, "Wheel", 51, "SetThyristorCommand")]
        [InlineData(LVEmsThyristor.FunctionType.DcChopperControl, "", "MotorFullLoadAmps", 1.2, "Up", 1.21, "SetThyristorMotorFullLoadAmps")]
        public void KnobSetsTheSettingItShows(LVEmsThyristor.FunctionType fn, string mode, string setting, double start,
            string turn, double expected, string dai)
        {
            Prepare(f, fn, mode);
            // The period is edited before the start value, so the on-time is written while a
            // period of 10 cycles or 15 s is already set.
            if (mode == "Cycle")
                f.Edit("PeriodInCycles", 10);
            if (mode == "Time")
                f.Edit("PeriodInS", 15f);
            f.Edit(setting, start);
            LVKnobBtn knob = f.Panel.FirstKnobButton;
            Assert.True(Shows(f, f.Panel.FirstKnobGrpBox));
            // Compared to 3 decimal places, as the float settings (7.5, 1.2) may not round-trip
            // exactly through double.
            Assert.Equal(start, f.OnUi(() => knob.Value), 3);

            // A wheel delta of 120 is one notch. The data gives the step per setting: 90 to 89 and
            // 50 to 51 are steps of 1, 7.5 to 7.501 is 0.001, and 1.2 to 1.21 is 0.01.
            f.OnUi(() => turn == "Wheel"
                ? InstrumentFixture.Call(knob, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120))
                : InstrumentFixture.Call(knob, "OnKeyDown", new KeyEventArgs(turn == "Up" ? Keys.Up : Keys.Down)));

            Assert.Equal(expected, Convert.ToDouble(f.Settings[setting].Value), 3);
            Assert.Equal(expected, Convert.ToDouble(f.Dai.Values[dai]), 3);
        }

        // Job 7: the Start/Stop and Open/Close buttons toggle StartStop and RelayControl, the DAI
        // gets them (power flag, relay state) and the buttons show the state.
        [Fact]
        public void StartStopAndRelayButtonsToggleAndReachTheDai()
        {
            Prepare(f, LVEmsThyristor.FunctionType.AcControlRelay);
            CheckBox startStop = f.Panel.ButtonStartStop;
            // The relay button has no panel property, so it is read from its designer field.
            CheckBox onOff = Ctl<CheckBox>(f, "buttonOnOff");

            // Each button is clicked twice, so the test ends with power off and the relay open,
            // the state it began with.
            Click(f, "buttonStartStop");
            Assert.Equal(StartStopStatus.ON, f.Settings["StartStop"].Value);
            Assert.Equal(true, f.Dai.Values["SetThyristorPower"]);
            Assert.True(f.OnUi(() => startStop.Checked));
            Click(f, "buttonStartStop");
            Assert.Equal(StartStopStatus.OFF, f.Settings["StartStop"].Value);
            Assert.Equal(false, f.Dai.Values["SetThyristorPower"]);
            Assert.False(f.OnUi(() => startStop.Checked));

            Click(f, "buttonOnOff");
            Assert.Equal(LVEmsThyristor.RelayControlState.Close, f.Dai.Values["SetThyristorRelayControl"]);
            Assert.True(f.OnUi(() => onOff.Checked));
            Click(f, "buttonOnOff");
            Assert.Equal(LVEmsThyristor.RelayControlState.Open, f.Dai.Values["SetThyristorRelayControl"]);
            Assert.False(f.OnUi(() => onOff.Checked));
        }

        // Rule of job 7: the starter's Start, Stop and Reset buttons each call the DAI.
        [Fact]
        public void StarterButtonsCallTheDai()
        {
            Prepare(f, LVEmsThyristor.FunctionType.DcChopperControl);
            try
            {
                foreach (string button in new[] { "Start", "Stop", "Reset" })
                {
                    // Counting before and after each click makes calls from earlier tests
                    // irrelevant: exactly one more call is expected.
                    int calls = Count(f, "SetThyristor" + button + "()");
                    Click(f, "button" + button);
                    Assert.Equal(calls + 1, Count(f, "SetThyristor" + button + "()"));
                }
            }
            finally
            {
                // Switching back is in finally, so a failed click still leaves the other tests a
                // non-starter function.
                Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Job 8: with an external control input the meter shows the firing angle of the DAI's
        // frames (4095 = 180 degrees) in place of the knob.
        [Fact]
        public void MeterShowsTheFiringAngleFromTheExternalInput()
        {
            Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower, "", LVEmsThyristor.ControlInputEnum.ExternalVolt);
            try
            {
                // With 4095 standing for 180 degrees, 2048 gives 2048 × 180 / 4095 = 90.022.
                f.Dai.ExternalInput = 2048;

                // The meter changes only as refresh frames arrive, so its value is polled within
                // 0.01 rather than read once.
                Assert.True(InstrumentFixture.WaitFor(() => Math.Abs(Meter1.Value - 90.022) < 0.01), "meter " + Meter1.Value);
                Assert.True(Shows(f, Meter1));
                Assert.Equal(Res("MeterFiringAngleDesc"), Meter1.Description);
                Assert.False(Shows(f, f.Panel.FirstKnobGrpBox));
            }
            finally
            {
                // The input is cleared before switching back, so later tests do not start with a
                // reading of 2048.
                f.Dai.ExternalInput = 0;
                Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Rule of job 8: every firing-angle function scales the external reading to 0..180 degrees
        // on a shown firing-angle meter.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.Ac2ActivePower, 1024, 45.011)]
        [InlineData(LVEmsThyristor.FunctionType.Ac3ActivePower, 3071, 134.989)]
        [InlineData(LVEmsThyristor.FunctionType.MultipleDimmer, 4095, 180)]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, 512, 22.505)]
        [InlineData(LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime, 3500, 153.846)]
        public void FiringAngleMeterScalesTheExternalReading(LVEmsThyristor.FunctionType fn, int reading, double degrees)
        {
            Prepare(f, fn, "", LVEmsThyristor.ControlInputEnum.ExternalVolt);
            try
            {
                f.Dai.ExternalInput = reading;

                Assert.True(InstrumentFixture.WaitFor(() => Math.Abs(Meter1.Value - degrees) < 0.01), "meter " + Meter1.Value);
                Assert.True(Shows(f, Meter1));
                Assert.Equal(Res("MeterFiringAngleDesc"), Meter1.Description);
            }
            finally
            {
                f.Dai.ExternalInput = 0;
                Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Rule of job 8: in the burst-fire modes under manual on-time control the meter shows the
        // duty cycle, OnTime / Period in percent, in cycles or in seconds.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "Cycle", 8, 2, 25)]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "Time", 4, 0.5, 12.5)]
        [InlineData(LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime, "Cycle", 5, 3, 60)]
        public void DutyCycleMeterComesFromOnTimeAndPeriod(LVEmsThyristor.FunctionType fn, string mode, double period,
            double onTime, double percent)
        {
            Prepare(f, fn, mode);
            // The mode picks the setting names: PeriodInCycles and OnTimeInCycles, or PeriodInS
            // and OnTimeInS.
            string unit = mode == "Cycle" ? "InCycles" : "InS";

            // Period before on-time; the expected meter is OnTime / Period × 100, e.g. 2 of 8
            // cycles gives 25 and 0.5 of 4 s gives 12.5.
            f.Edit("Period" + unit, period);
            f.Edit("OnTime" + unit, onTime);

            Assert.True(InstrumentFixture.WaitFor(() => Math.Abs(Meter1.Value - percent) < 0.01), "meter " + Meter1.Value);
        }

        // Rule of job 8: an external on-time on the reversed (-10 V) input shows as a negative
        // percentage (4095 = 100 %).
        [Fact]
        public void ExternalOnTimeOnTheReversedInputShowsNegative()
        {
            Prepare(f, LVEmsThyristor.FunctionType.AcArcCosine, "Cycle", LVEmsThyristor.ControlInputEnum.ExternalVoltReversed,
                LVEmsThyristor.OnTimeControlEnum.External);
            try
            {
                f.Dai.ExternalInput = 1024;

                // The meter is expected near −25.006, since 1024 / 4095 × 100 = 25.006 shown with
                // a negative sign on the reversed input.
                Assert.True(InstrumentFixture.WaitFor(() => Math.Abs(Meter1.Value + 25.006) < 0.01), "meter " + Meter1.Value);
            }
            finally
            {
                f.Dai.ExternalInput = 0;
                // On-time control is set back to Manual before the function changes.
                f.Edit("OnTimeControl", LVEmsThyristor.OnTimeControlEnum.Manual);
                Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Rule of job 8, for both starters: the line current meter, the running and trip pictures,
        // the reset lock, the thermal gauge and the recovery time follow the DAI's frames as the
        // motor starts and then trips on overload.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.DcChopperControl)]
        [InlineData(LVEmsThyristor.FunctionType.AcMotorFullServicePack)]
        public void StarterMetersFollowTheMotorUntilItTrips(LVEmsThyristor.FunctionType fn)
        {
            Meter current = Ctl<Meter>(f, "meter2");
            Meter recovery = Ctl<Meter>(f, "meter3");
            Control tripOn = Ctl<Control>(f, "pictureBoxTripOn");
            Control tripOff = Ctl<Control>(f, "pictureBoxTripOff");
            Control runOn = Ctl<Control>(f, "pictureBoxDigOutOn");
            Control runOff = Ctl<Control>(f, "pictureBoxDigOutOff");
            Control reset = Ctl<Control>(f, "buttonReset");
            LVGaugeControl gauge = Ctl<LVGaugeControl>(f, "gaugeOnLineStarter");
            Prepare(f, fn);
            try
            {
                // Starts from a stopped, cooled and reset starter, whatever an earlier test or
                // case left behind.
                StopCoolAndReset();
                f.Edit("Overload", LVEmsThyristor.OverloadState.On);
                f.Edit("OverloadClass", LVEmsThyristor.ClassEnum.Ten);
                // Overload protection on, class Ten and a full-load current of 0.4, below the 1.2
                // restored in finally: the setup under which the test expects a trip.
                f.Edit("MotorFullLoadAmps", 0.4f);

                Click(f, "buttonStart");
                // Running means the run picture is shown without trip, frame element 0 is above
                // zero, and the current meter equals it exactly.
                Assert.True(InstrumentFixture.WaitFor(() => f.OnUi(() =>
                {
                    float[] frame = f.Dai.ComputeFrame();
                    return runOn.Visible && !runOff.Visible && !tripOn.Visible && frame[0] > 0 && current.Value == frame[0];
                })), "running, current " + current.Value);

                // Refreshes the DAI directly, up to 60 times, until frame element 1 is nonzero;
                // the next line fails the test if it never becomes so.
                for (int i = 0; i < 60 && f.Dai.ComputeFrame()[1] == 0; i++)
                    f.Dai.RefreshThyristor();
                Assert.NotEqual(0f, f.Dai.ComputeFrame()[1]);

                // Tripped means the trip and off pictures are shown, Reset is disabled, the
                // current meter reads 0, the gauge level equals frame element 4 truncated to int,
                // and the recovery meter equals element 5.
                Assert.True(InstrumentFixture.WaitFor(() => f.OnUi(() =>
                {
                    float[] frame = f.Dai.ComputeFrame();
                    return tripOn.Visible && !tripOff.Visible && runOff.Visible && !runOn.Visible && !reset.Enabled &&
                        current.Value == 0 && gauge.Level == (int)frame[4] && recovery.Value == frame[5];
                })), "tripped, gauge " + gauge.Level + ", recovery " + recovery.Value);
                Assert.True(gauge.Level >= 7);
                Assert.True(recovery.Value > 0);
                Assert.Equal(Res("MeterLineCurrentDesc"), current.Description);
                Assert.Equal(Res("MeterRecoveryTimeDesc"), recovery.Description);
            }
            finally
            {
                // Cools and resets again, and restores 1.2, so the other starter case and later
                // tests do not inherit the trip or the 0.4 setting.
                StopCoolAndReset();
                f.Edit("MotorFullLoadAmps", 1.2f);
                Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Rule of jobs 4, 6, 7, 8: per function and mode, the graphic panel shows the knob (and its
        // title), the Start/Stop button, the relay group, the starter group with continuous
        // refresh, and the meter (with its description) that the function uses; null: not shown.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.Ac1ActivePower, "", "FiringAngle", true, false, false, null)]
        [InlineData(LVEmsThyristor.FunctionType.Ac2ActivePower, "", "FiringAngle", true, false, false, null)]
        [InlineData(LVEmsThyristor.FunctionType.Ac3ActivePower, "", "FiringAngle", true, false, false, null)]
        [InlineData(LVEmsThyristor.FunctionType.MultipleDimmer, "", "Command", true, false, false, "MeterFiringAngleDesc")]
        [InlineData(LVEmsThyristor.FunctionType.AcControlRelay, "", null, true, true, false, null)]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "", "FiringAngle", true, false, false, null)]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "Cycle", "OnTimeTitle", true, false, false, "MeterDutyCycleDesc")]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "Time", "OnTimeInS", true, false, false, "MeterDutyCycleDesc")]
        [InlineData(LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime, "", "FiringAngle", true, false, false, null)]
        [InlineData(LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime, "Cycle", "OnTimeTitle", true, false, false, "MeterDutyCycleDesc")]
        [InlineData(LVEmsThyristor.FunctionType.DcChopperControl, "", "MotorFullLoadAmps", false, false, true, null)]
        [InlineData(LVEmsThyristor.FunctionType.AcMotorFullServicePack, "", null, false, false, true, null)]
        public void GraphicPanelShowsWhatTheFunctionUses(LVEmsThyristor.FunctionType fn, string mode, string knob,
            bool startStop, bool relay, bool starter, string meter)
        {
            try
            {
                Prepare(f, fn, mode);

                // The knob value names the resource for the knob's title; in the cycle modes that
                // is "OnTimeTitle" rather than a setting name.
                Assert.Equal(knob != null, Shows(f, f.Panel.FirstKnobGrpBox));
                if (knob != null)
                    Assert.Equal(Res(knob), f.OnUi(() => f.Panel.FirstKnobGrpBox.Text));
                Assert.Equal(startStop, Shows(f, f.Panel.ButtonStartStop));
                Assert.Equal(relay, Shows(f, Ctl<Control>(f, "relayControlGrpBox")));
                Assert.Equal(starter, Shows(f, Ctl<Control>(f, "contactorGrpBox")));
                // Continuous refresh is expected to be on exactly for the two starter functions.
                Assert.Equal(starter, f.OnUi(() => f.Panel.ContRefreshButton.Checked));
                Assert.Equal(meter != null, Shows(f, Ctl<Control>(f, "metersGroupBox")));
                if (meter != null)
                    Assert.Equal(Res(meter), Meter1.Description);
            }
            finally
            {
                // Only starter cases are switched back; the Ac1ActivePower row expects continuous
                // refresh off, so it does not carry into later tests.
                if (starter)
                    Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        /// <summary>Stops the starter's motor, lets it cool until a trip can be reset, and resets.</summary>
        private void StopCoolAndReset()
        {
            // Refreshes until frame element 3 is 0, at most 60 times, then resets; it does not
            // assert that element 3 reached 0.
            Click(f, "buttonStop");
            for (int i = 0; i < 60 && f.Dai.ComputeFrame()[3] != 0; i++)
                f.Dai.RefreshThyristor();
            Click(f, "buttonReset");
        }
    }
}
