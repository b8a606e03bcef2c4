namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using RaltaLia.Settings;
    using Xunit;
    using LVEmsGlobal = RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;
    using static ThyristorSteps;

    [Collection("Instrument")]
    public class SettingTests
    {
        private readonly InstrumentFixture f;

        public SettingTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        // Job 5: a value edited in the grid reaches the DAI (StartStop as the power flag) and the
        // knob showing it follows.
        [Fact]
        public void EditedSettingReachesTheDai()
        {
            Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);

            f.Edit("FiringAngle", 90f);
            Assert.Equal(90f, f.Dai.Values["SetThyristorFiringAngle"]);
            Assert.Equal(90f, f.OnUi(() => f.Panel.FirstKnobButton.Value));

            f.Edit("StartStop", StartStopStatus.ON);
            Assert.Equal(true, f.Dai.Values["SetThyristorPower"]);
            f.Edit("StartStop", StartStopStatus.OFF);
            Assert.Equal(false, f.Dai.Values["SetThyristorPower"]);
        }

        // Rule of job 5: for MultipleDimmer the feedback source and the input ranges set
        // FeedbackMax's limits, label and value (top of scale), and the DAI gets FeedbackMax as a
        // fraction of the full scale of that source and range.
        [Theory]
        [InlineData(LVEmsThyristor.FeedbackEnum.E3, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.High, 80, 800, "FeedbackMaxE3High", 400, 0.5)]
        [InlineData(LVEmsThyristor.FeedbackEnum.E3, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.High, 8, 80, "FeedbackMaxE3Low", 20, 0.25)]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.High, 4, 40, "FeedbackMaxI4High", 10, 0.25)]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.Low, 0.4, 4, "FeedbackMaxI4Low", 1, 0.25)]
        [InlineData(LVEmsThyristor.FeedbackEnum.Speed, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.High, 250, 2500, "FeedbackMaxSpeed", 1250, 0.5)]
        [InlineData(LVEmsThyristor.FeedbackEnum.AI2, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.High, 1, 10, "FeedbackMaxAI2", 5, 0.5)]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4I3, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.Low, 32, 320, "FeedbackMaxE3LowI4Low", 160, 0.5)]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4I3, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.High, 32, 3200, "FeedbackMaxE3LowI4High", 1600, 0.5)]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4I3, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.Low, 32, 3200, "FeedbackMaxE3HighI4Low", 800, 0.25)]
        [InlineData(LVEmsThyristor.FeedbackEnum.I4I3, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.High, 32, 32000, "FeedbackMaxE3HighI4High", 16000, 0.5)]
        [InlineData(LVEmsThyristor.FeedbackEnum.E3E2, LVEmsGlobal.InputRangeE.MaxHigh, LVEmsGlobal.InputRangeI.High, 80, 800, "FeedbackMaxE3High", 200, 0.25)]
        [InlineData(LVEmsThyristor.FeedbackEnum.E3E2, LVEmsGlobal.InputRangeE.MinLow, LVEmsGlobal.InputRangeI.High, 8, 80, "FeedbackMaxE3Low", 40, 0.5)]
        public void FeedbackMaxFollowsTheSourceAndRangeAndIsSentAsAFraction(LVEmsThyristor.FeedbackEnum feedback,
            LVEmsGlobal.InputRangeE rangeE3, LVEmsGlobal.InputRangeI rangeI4, double bottom, double up, string label,
            double value, double fraction)
        {
            Prepare(f, LVEmsThyristor.FunctionType.MultipleDimmer);
            try
            {
                f.Dai.SetInputRangeE(3, rangeE3);
                f.Dai.SetInputRangeI(4, rangeI4);
                f.Edit("StartStop", StartStopStatus.ON);
                f.Edit("Feedback", feedback);
                // The range timer reacts to range changes of the source too: let it settle.
                WaitRangeTimer(f);

                Assert.Equal(StartStopStatus.OFF, f.Settings["StartStop"].Value);
                Assert.Equal((float)bottom, f.Settings["FeedbackMax"].Bottom);
                Assert.Equal((float)up, f.Settings["FeedbackMax"].Up);
                Assert.Equal((float)up, f.Settings["FeedbackMax"].Value);
                Assert.Equal(Res(label), Grid(f, "FeedbackMax").DisplayName);
                Assert.Equal(1f, f.Dai.Values["SetThyristorFeedbackMax"]);

                f.Edit("FeedbackMax", value);
                Assert.Equal((float)fraction, f.Dai.Values["SetThyristorFeedbackMax"]);
            }
            finally
            {
                f.Dai.SetInputRangeE(3, LVEmsGlobal.InputRangeE.MaxHigh);
                f.Dai.SetInputRangeI(4, LVEmsGlobal.InputRangeI.High);
                // The timer takes the restored ranges only while the source that uses them is set.
                if (rangeE3 != LVEmsGlobal.InputRangeE.MaxHigh || rangeI4 != LVEmsGlobal.InputRangeI.High)
                    WaitRangeTimer(f);
                f.Edit("Feedback", LVEmsThyristor.FeedbackEnum.E3);
            }
        }

        // Rule of job 5: OnTime never exceeds the period; shortening the period clamps it (and the
        // DAI gets the clamped value), and a longer OnTime is then refused. Cycles and seconds.
        [Theory]
        [InlineData("Cycle", "PeriodInCycles", "OnTimeInCycles", "SetThyristorOnTimeInCycles", 10, 9, 8)]
        [InlineData("Time", "PeriodInS", "OnTimeInS", "SetThyristorOnTimeInS", 15, 10, 5)]
        public void OnTimeIsClampedToThePeriod(string mode, string period, string onTime, string dai,
            double firstPeriod, double longOnTime, double shortPeriod)
        {
            Prepare(f, LVEmsThyristor.FunctionType.AcArcCosine, mode);
            f.Edit(period, firstPeriod);
            f.Edit(onTime, longOnTime);
            Assert.Equal(longOnTime, Convert.ToDouble(f.Dai.Values[dai]));

            f.Edit(period, shortPeriod);

            Assert.Equal(shortPeriod, Convert.ToDouble(f.Settings[onTime].Value));
            Assert.Equal(shortPeriod, Convert.ToDouble(f.Dai.Values[dai]));
            AssertRefused(onTime, shortPeriod + 1, dai);
        }

        // Rule of job 5: the grid refuses a value above Up or below Bottom; the old value stays
        // and nothing is written to the DAI.
        [Theory]
        [InlineData(180.5)]
        [InlineData(-0.5)]
        public void OutOfRangeValueIsRefused(double value)
        {
            Prepare(f, LVEmsThyristor.FunctionType.Ac1ActivePower);
            f.Edit("FiringAngle", 45f);

            AssertRefused("FiringAngle", value, "SetThyristorFiringAngle");
        }

        private void AssertRefused(string name, double value, string dai)
        {
            object old = f.Settings[name].Value;
            int writes = Count(f, dai + "(");

            Exception e = Record.Exception(() => f.Edit(name, value));

            Assert.IsType<ArgumentOutOfRangeException>(e?.GetBaseException());
            Assert.Equal(old, f.Settings[name].Value);
            Assert.Equal(writes, Count(f, dai + "("));
        }
    }
}
