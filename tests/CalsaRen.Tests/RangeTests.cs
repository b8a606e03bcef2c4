/*
 * Tests the instrument's range timer through the shared fixture. They change the simulated DAI's
 * input ranges and range settings, then poll for the effects on the FeedbackMax setting, on the
 * StartStop setting and button, on the logged events and on a message box. Mark records a position
 * in the fixture's shared event list, so counts see only later events. Timer passes are detected
 * by counting the DAI's recorded reads of input 4's range setting. Each test chooses a function
 * first and, in a finally block, puts ranges and function back, because every test in the
 * collection shares the same fixture state.
 */
namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using RaltaLia.Settings;
    using Xunit;
    using LVEmsGlobal = RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    /// <summary>The range timer: FeedbackMax following the DAI's input ranges, the input-4 range
    /// each function needs, and the host's DAI window.</summary>
    [Collection("Instrument")]
    public class RangeTests
    {
        /// <summary>
        /// The exact event text that counts as the host being asked to change input 4's range for
        /// the AC functions used here; the starter test expects other texts.
        /// </summary>
        private const string AskFlipManByAuto = "RangeUpdateNeeded DAIFlipManbyAuto 0";
        private readonly InstrumentFixture f;
        /// <summary>
        /// Index into f.Events set by Mark; events before it belong to earlier steps or other tests
        /// and are skipped.
        /// </summary>
        private int mark;

        public RangeTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        private SettingItem FeedbackMax
        {
            get { return f.Settings["FeedbackMax"]; }
        }

        /// <summary>Marks where the events of interest start (the earlier ones stay for other tests).</summary>
        private void Mark()
        {
            // Takes the count under a lock on the list, as EventsSinceMark does, so the mark and
            // the later copy are read the same way.
            lock (f.Events)
                mark = f.Events.Count;
        }

        private string[] EventsSinceMark()
        {
            // Copies the tail into an array under the lock, so Count can scan it after the lock is
            // released.
            lock (f.Events)
                return f.Events.Skip(mark).ToArray();
        }

        private int Count(string evt)
        {
            // Exact match only, so "RangeUpdateNeeded DAIFlip 0" is not counted as
            // AskFlipManByAuto.
            return EventsSinceMark().Count(e => e == evt);
        }

        private static Form Box()
        {
            // Matches the message box by its type name string; gives null while no such form is
            // open.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
        }

        /// <summary>
        /// Waits for a whole pass of the range timer (input 4's range setting is read last), so that
        /// its first pass has taken the present ranges as the baseline that changes are seen against.
        /// </summary>
        private void WaitForTimerPass()
        {
            // A new GetInputRangeSettingI(4) call means the timer has reached the last read of a
            // pass.
            Func<int> passes = () => f.Dai.Calls.Count(c => c.StartsWith("GetInputRangeSettingI(4)"));
            int before = passes();
            Assert.True(InstrumentFixture.WaitFor(() => passes() > before, 3000));
        }

        /// <summary>Puts input 4's range settings back and waits until the timer unlocks StartStop.</summary>
        private void RestoreInput4()
        {
            // Puts input 4 back on MinLow and High, which the AC1 function accepts; the function
            // is set after the ranges, and the WaitFor result is not asserted, so a slow unlock
            // does not fail cleanup.
            f.Dai.SetInputRangeSettingE(4, LVEmsGlobal.InputRangeE.MinLow);
            f.Dai.SetInputRangeSettingI(4, LVEmsGlobal.InputRangeI.High);
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            InstrumentFixture.WaitFor(() => f.OnUi(() => f.Panel.ButtonStartStop.Enabled), 3000);
        }

        // Job 19: with E3 feedback, FeedbackMax's limits, name and value follow input 3's range, and
        // an edited value reaches the DAI as a fraction of the new full scale.
        [Fact]
        public void FeedbackMaxFollowsTheInputRange()
        {
            // FeedbackMax follows input 3 only for MultipleDimmer with E3 feedback; on the default
            // high range its name shows 80 to 800 V.
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.MultipleDimmer);
            f.Edit("Feedback", LVEmsThyristor.FeedbackEnum.E3);
            Assert.Equal("Feedback Max (80 to 800 V)", FeedbackMax.DisplayName);
            try
            {
                // Without this wait, the timer's first pass could take MinLow as its baseline and
                // never see a change.
                WaitForTimerPass();
                f.Dai.SetInputRangeE(3, LVEmsGlobal.InputRangeE.MinLow);
                // The value jumps to the new top of scale, 80, and Bottom becomes a tenth of it,
                // 8.
                Assert.True(InstrumentFixture.WaitFor(() => 80f.Equals(FeedbackMax.Value), 3000));
                Assert.Equal(80f, FeedbackMax.Up);
                Assert.Equal(8f, FeedbackMax.Bottom);
                Assert.Equal("Feedback Max (8 to 80 V)", FeedbackMax.DisplayName);
                f.Edit("FeedbackMax", 40f);
                // 40 out of the new full scale of 80 gives 0.5.
                Assert.Equal(0.5f, f.Dai.Values["SetThyristorFeedbackMax"]);
                // 100 is above the new Up of 80, so the edit must throw.
                Assert.NotNull(Record.Exception(() => f.Edit("FeedbackMax", 100f)));
            }
            finally
            {
                f.Dai.SetInputRangeE(3, LVEmsGlobal.InputRangeE.MaxHigh);
                // Waits for Up to return to 800 while E3 feedback is still set, because the timer
                // takes the range only for the feedback that uses it.
                InstrumentFixture.WaitFor(() => 800f.Equals(FeedbackMax.Up), 3000);
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Rule (job 19): the timer's I4, combined I4I3 and E3E2 branches take the limits, name and
        // top value of the new ranges and send the DAI full scale; other feedback ignores ranges.
        [Theory]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.Low, 40f, 4f, 0.4f, "Feedback Max (0.4 to 4 A)")]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4I3, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.High, 32000f, 3200f, 32f, "Feedback Max (32 to 3200 W)")]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4I3, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.Low, 32000f, 3200f, 32f, "Feedback Max (32 to 3200 W)")]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4I3, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.Low, 32000f, 320f, 32f, "Feedback Max (32 to 320 W)")]
        [InlineData(LVEmsThyristor.FeedbackEnum.E3E2, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.High, 800f, 80f, 8f, "Feedback Max (8 to 80 V)")]
        [InlineData(LVEmsThyristor.FeedbackEnum.AI2, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.Low, 10f, 10f, 1f, "Feedback Max (1 to 10 V)")]
        public void FeedbackMaxFollowsRangesOfItsFeedback(LVEmsThyristor.FeedbackEnum feedback, LVEmsGlobal.InputRangeE e3, LVEmsGlobal.InputRangeI i4,
            float fullUp, float up, float bottom, string name)
        {
            // fullUp is Up under the default ranges (E3 MaxHigh, I4 High); up, bottom and name are
            // expected after the change.
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.MultipleDimmer);
            f.Edit("Feedback", feedback);
            Assert.Equal(fullUp, FeedbackMax.Up);
            // Half of the full scale is sent as the fraction 0.5.
            f.Edit("FeedbackMax", fullUp / 2);
            Assert.Equal(0.5f, f.Dai.Values["SetThyristorFeedbackMax"]);
            try
            {
                WaitForTimerPass();
                f.Dai.SetInputRangeE(3, e3);
                f.Dai.SetInputRangeI(4, i4);
                // Up equals fullUp only in the AI2 row: nothing should change, so the test sleeps
                // past about two timer passes and checks that the half value stayed.
                if (up == fullUp)
                {
                    Thread.Sleep(2500);
                    Assert.Equal(fullUp / 2, FeedbackMax.Value);
                }
                else
                {
                    // Otherwise the timer sets Value to the new top, which is sent as the fraction
                    // 1; for example, I4 on Low gives an Up of 4, a Value of 4 and a fraction of
                    // 1.
                    Assert.True(InstrumentFixture.WaitFor(() => 1f.Equals(f.Dai.Values["SetThyristorFeedbackMax"]), 3000));
                    Assert.Equal(up, FeedbackMax.Value);
                }
                Assert.Equal(up, FeedbackMax.Up);
                Assert.Equal(bottom, FeedbackMax.Bottom);
                Assert.Equal(name, FeedbackMax.DisplayName);
                // The 0.5 from the earlier edit remains only when the ranges did not matter.
                Assert.Equal(up == fullUp ? 0.5f : 1f, f.Dai.Values["SetThyristorFeedbackMax"]);
            }
            finally
            {
                f.Dai.SetInputRangeE(3, LVEmsGlobal.InputRangeE.MaxHigh);
                f.Dai.SetInputRangeI(4, LVEmsGlobal.InputRangeI.High);
                // Waits for the restored full scale while the tested feedback is still selected,
                // then goes back to E3 and AC1.
                InstrumentFixture.WaitFor(() => fullUp.Equals(FeedbackMax.Up), 3000);
                f.Edit("Feedback", LVEmsThyristor.FeedbackEnum.E3);
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Job 19: input 4 on the wrong range stops and locks StartStop, and the host is asked to
        // change the range once after each function change.
        [Fact]
        public void WrongInput4RangeLocksStartStopAndAsksOncePerFunction()
        {
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac2ActivePower);
            // StartStop is turned ON so that the forced stop can be seen.
            f.Edit("StartStop", StartStopStatus.ON);
            Mark();
            bool offUiThread = true;
            // Starts true, so the later Assert.False passes only if the handler ran and
            // InvokeRequired was false when it did.
            SettingsHandler stopped = (s, e) => offUiThread = f.Form.InvokeRequired;
            f.Settings["StartStop"].SettingsChanged += stopped;
            try
            {
                // MaxHigh on input 4's E setting is a wrong range for AC2.
                f.Dai.SetInputRangeSettingE(4, LVEmsGlobal.InputRangeE.MaxHigh);
                Assert.True(InstrumentFixture.WaitFor(() => Count(AskFlipManByAuto) > 0, 3000));
                Assert.Equal(StartStopStatus.OFF, f.Settings["StartStop"].Value);
                Assert.False(offUiThread);
                Assert.Equal(false, f.Dai.Values["SetThyristorPower"]);
                Assert.True(f.Settings["StartStop"].ReadOnly);
                Assert.False(f.OnUi(() => f.Panel.ButtonStartStop.Enabled));
                // The sleep spans more than one timer pass; the count still being 1 shows the
                // request is made once per function, not once per pass.
                Thread.Sleep(1500);
                Assert.Equal(1, Count(AskFlipManByAuto));

                // A function change re-arms the request, so exactly one more is expected.
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
                Assert.True(InstrumentFixture.WaitFor(() => Count(AskFlipManByAuto) == 2, 3000));
                Thread.Sleep(1500);
                Assert.Equal(2, Count(AskFlipManByAuto));
                Assert.True(f.Settings["StartStop"].ReadOnly);
            }
            finally
            {
                // Unsubscribes before the restore, so the restore's StartStop changes do not reach
                // the handler.
                f.Settings["StartStop"].SettingsChanged -= stopped;
                RestoreInput4();
            }
            // Checked outside finally: RestoreInput4 must have unlocked StartStop.
            Assert.False(f.Settings["StartStop"].ReadOnly);
        }

        // Rule (jobs 17, 19): ReconnectThyristor asks the host for the range again, as a function
        // change does.
        [Fact]
        public void ReconnectAsksForTheRangeAgain()
        {
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            Mark();
            try
            {
                f.Dai.SetInputRangeSettingE(4, LVEmsGlobal.InputRangeE.MaxHigh);
                Assert.True(InstrumentFixture.WaitFor(() => Count(AskFlipManByAuto) > 0, 3000));
                // Reconnecting re-arms the request as a function change does, so the count reaches
                // 2 with no range change.
                f.Proxy.ReconnectThyristor();
                Assert.True(InstrumentFixture.WaitFor(() => Count(AskFlipManByAuto) == 2, 3000));
            }
            finally
            {
                RestoreInput4();
            }
        }

        // Rule (job 19): the chopper needs input 4 on High, the motor pack on High and MinLow;
        // otherwise the host is asked every second, and the starter keeps running.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.DcChopperControl, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.Low, "RangeUpdateNeeded DAIFlip 0")]
        [InlineData(LVEmsThyristor.FunctionType.DcChopperControl, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.High, null)]
        [InlineData(LVEmsThyristor.FunctionType.AcMotorFullServicePack, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.Low, "RangeUpdateNeeded ManbyAuto 0")]
        [InlineData(LVEmsThyristor.FunctionType.AcMotorFullServicePack, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.High, "RangeUpdateNeeded ManbyAuto 0")]
        public void StartersAskForTheirInput4Range(LVEmsThyristor.FunctionType function, LVEmsGlobal.InputRangeE e4, LVEmsGlobal.InputRangeI i4, string request)
        {
            // Chopper with MaxHigh and High asks nothing; chopper with MinLow and Low asks
            // DAIFlip; the motor pack asks ManbyAuto in both rows.
            f.Edit("ThyristorType", function);
            try
            {
                Mark();
                f.Dai.SetInputRangeSettingE(4, e4);
                f.Dai.SetInputRangeSettingI(4, i4);
                // 2600 ms covers two to three one-second passes; starters ask on each pass, hence
                // the 2 to 3 range.
                Thread.Sleep(2600);
                if (request == null)
                    Assert.DoesNotContain(EventsSinceMark(), e => e.StartsWith("RangeUpdateNeeded"));
                else
                    Assert.InRange(Count(request), 2, 3);
                // For starters, StartStop stays ON and locked instead of being stopped.
                Assert.Equal(StartStopStatus.ON, f.Settings["StartStop"].Value);
                Assert.True(f.Settings["StartStop"].ReadOnly);
            }
            finally
            {
                RestoreInput4();
            }
        }

        // Job 19: the range warning shows only while this module's DAI window is open, and the
        // host is asked once the user agrees.
        [Fact]
        public void RangeWarningShowsOnlyWhileTheDaiWindowIsOpen()
        {
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            Mark();
            Form box = null;
            try
            {
                // With SetDAIOpened(1), the host is asked directly and no warning box appears.
                f.Proxy.SetDAIOpened(1);
                f.Dai.SetInputRangeSettingE(4, LVEmsGlobal.InputRangeE.MaxHigh);
                Assert.True(InstrumentFixture.WaitFor(() => Count(AskFlipManByAuto) > 0, 3000));
                Assert.Null(Box());

                // A fresh mark, so the second part counts from zero.
                Mark();
                f.Proxy.SetDAIOpened(0);
                // The function change re-arms the check, now with SetDAIOpened(0).
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac2ActivePower);
                Assert.True(InstrumentFixture.WaitFor(() => (box = Box()) != null, 3000));
                Assert.StartsWith("Input E4 must be on the low range.", InstrumentFixture.Field<string>(box, "msgbox_text"));
                // While the box waits for an answer, the host has not been asked.
                Assert.Equal(0, Count(AskFlipManByAuto));
                // DialogResult is set on the box's own thread through Invoke, which closes it as a
                // Yes answer.
                box.Invoke((Action)(() => box.DialogResult = DialogResult.Yes));
                Assert.True(InstrumentFixture.WaitFor(() => Count(AskFlipManByAuto) > 0, 3000));
            }
            finally
            {
                f.Proxy.SetDAIClosed();
                // Answers No to any box still open, so it cannot block later tests.
                if ((box = Box()) != null)
                    box.Invoke((Action)(() => box.DialogResult = DialogResult.No));
                RestoreInput4();
            }
            // After cleanup, no message box may remain.
            Assert.Null(Box());
        }
    }
}
