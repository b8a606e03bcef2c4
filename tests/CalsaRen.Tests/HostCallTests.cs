/*
 * Tests the calls the host makes through `f.Proxy`: language, GetSettings/SetSettings snapshots,
 * the data table, stop and reconnect, AC network and connection state. Each test drives a change
 * through the proxy or `f.Edit`. It then checks the settings, the form (read on the UI thread
 * through `OnUi`) and the values at the DAI, and puts the shared state back in `finally`.
 * `Columns`, `Data` and `Restore` wrap the host calls that fill `ref` arguments or take effect
 * later on the UI thread, so the tests can compare plain arrays and wait for a snapshot to land.
 */
namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using RaltaLia.Settings;
    using Xunit;
    using LVEmsGlobal = RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    /// <summary>The host's calls over remoting: language, save and restore, data table, stop,
    /// network and connection state.</summary>
    [Collection("Instrument")]
    public class HostCallTests
    {
        /// <summary>
        /// Fixture instance handed in by xUnit, shared with the other "Instrument" tests.
        /// </summary>
        private readonly InstrumentFixture f;

        public HostCallTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        /// <summary>The host's data-table columns, as "name [unit]".</summary>
        private string[] Columns()
        {
            // `GetTableSetting` fills all three arguments by `ref`. The instrument and table names
            // are asserted on every call, so each column check also checks the table's identity.
            string instrument = null, name = null;
            ArrayList columns = new ArrayList();
            f.Proxy.GetTableSetting(ref instrument, ref name, ref columns);
            Assert.Equal("CalsaRen", instrument);
            Assert.Equal("Thyristor Control", name);
            // An empty unit still yields brackets, as in "Proportional Gain (Kp) []".
            return columns.Cast<LVRecordSetting>().Select(c => c.Name + " [" + c.Unit + "]").ToArray();
        }

        private LVRecordData[] Data()
        {
            ArrayList data = new ArrayList();
            // Fills the list by `ref`, one record per column, in the same order as `Columns`.
            f.Proxy.GetTableData(ref data);
            return data.Cast<LVRecordData>().ToArray();
        }

        /// <summary>Applies a snapshot as the host does and waits until the UI thread has run it.</summary>
        private void Restore(CalsaRenSerializable saved)
        {
            // The empty second argument is passed as the host passes it.
            f.Proxy.SetSettings(saved, "");
            // Treats window bounds matching the snapshot as the sign it has been applied. A
            // snapshot whose bounds equal the current ones passes at once, which is why the tests
            // move the window before restoring.
            Assert.True(InstrumentFixture.WaitFor(() => f.OnUi(() => f.Form.Location == saved.WindowLocation && f.Form.Size == saved.WindowSize)));
        }

        // Job 14: SetLanguage switches the culture and reads menus, groups, labels and help texts
        // again from the resources.
        [Fact]
        public void SetLanguageSwitchesCultureAndReadsTextsAgain()
        {
            // Controls are reached by private field name, since the form exposes no property for
            // them.
            MenuItem file = InstrumentFixture.Field<MenuItem>(f.Form, "fileMenu");
            Control meters = InstrumentFixture.Field<Control>(f.Panel, "metersGroupBox");
            Label title = InstrumentFixture.Field<Label>(f.Form.DiagramPanel, "titleLabel");
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac2ActivePower);
            try
            {
                f.OnUi(() =>
                {
                    // Overwrites the texts with "x" so the asserts prove `SetLanguage` reread them
                    // instead of leaving them in place.
                    file.Text = meters.Text = title.Text = "x";
                    f.Settings["ThyristorType"].SetDescription("x");
                });
                f.Proxy.SetLanguage("fr");
                Assert.Equal("fr", f.App.Settings["Language"].Value);
                Assert.Equal("&File", f.OnUi(() => file.Text));
                Assert.Equal("Meter", f.OnUi(() => meters.Text));
                Assert.Equal("Single-Phase Bridge", f.OnUi(() => title.Text));
                Assert.Equal("Sets the function.", f.Settings["ThyristorType"].Description);
                // Formatting 1.5f on the UI thread gives "1,5" only if that thread's culture
                // switched to French.
                Assert.Equal("1,5", f.OnUi(() => 1.5f.ToString()));
            }
            finally
            {
                // Returns to English so later tests find the English texts they assert.
                f.Proxy.SetLanguage("en");
            }
        }

        // Job 15: what GetSettings saved, settings and window place, comes back with SetSettings.
        [Fact]
        public void SetSettingsBringsBackWhatGetSettingsSaved()
        {
            // Snapshot of the state before the test, restored in `finally`.
            CalsaRenSerializable before = (CalsaRenSerializable)f.Proxy.GetSettings();
            try
            {
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.AcArcCosine);
                f.Edit("CtrlModeSinglePhase", LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle);
                f.Edit("PeriodInCycles", 20);
                f.Edit("OnTimeInCycles", 5);
                // Moves the window so the snapshot taken next carries known bounds.
                f.OnUi(() => f.Form.SetBounds(40, 30, 900, 600));
                CalsaRenSerializable saved = (CalsaRenSerializable)f.Proxy.GetSettings();

                // Changes the function and the bounds so that a restore which did nothing would
                // fail the asserts below.
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac2ActivePower);
                f.OnUi(() => f.Form.SetBounds(80, 60, 1000, 650));
                Restore(saved);

                Assert.Equal(new Rectangle(40, 30, 900, 600), f.OnUi(() => f.Form.Bounds));
                Assert.Equal(LVEmsThyristor.FunctionType.AcArcCosine, f.Settings["ThyristorType"].Value);
                Assert.Equal(LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle, f.Settings["CtrlModeSinglePhase"].Value);
                Assert.Equal(20, f.Settings["PeriodInCycles"].Value);
                Assert.Equal(5, f.Settings["OnTimeInCycles"].Value);
                // The restored values must also reach the DAI, not just the settings.
                Assert.Equal(LVEmsThyristor.FunctionType.AcArcCosine, f.Dai.Values["SetThyristorType"]);
                Assert.Equal(20, f.Dai.Values["SetThyristorPeriodInCycles"]);
                Assert.Equal(5, f.Dai.Values["SetThyristorOnTimeInCycles"]);
            }
            finally
            {
                Restore(before);
            }
        }

        // Rule (job 15): SetSettings applies every field, enums stored as ints, and StartStop comes
        // back ON only for the chopper and the motor pack, whatever was saved.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.MultipleDimmer, StartStopStatus.OFF)]
        [InlineData(LVEmsThyristor.FunctionType.Ac2ActivePower, StartStopStatus.OFF)]
        [InlineData(LVEmsThyristor.FunctionType.DcChopperControl, StartStopStatus.ON)]
        [InlineData(LVEmsThyristor.FunctionType.AcMotorFullServicePack, StartStopStatus.ON)]
        public void SetSettingsAppliesEveryField(LVEmsThyristor.FunctionType function, StartStopStatus startStop)
        {
            // Fills each field with a non-zero value (except Q3, CurrentLimit and Overload).
            // StartStop is stored as an int through the ternary, so the check below can tell
            // whether the function or the snapshot decided it.
            CalsaRenSerializable saved = new CalsaRenSerializable
            {
                ThyristorType = (int)function, FiringAngle = 42.5f, StartTime = 1.5f, StopTime = 2.5f,
                Q1 = 1, Q2 = 2, Q3 = 0, Q4 = 1, Q5 = 2, Q6 = 1,
                StartStop = startStop == StartStopStatus.ON ? 0 : 1, RelayControl = 2,
                ControlInput = 1, OnTimeControl = 1, ArcCosine = 1, ZeroCrossing = 1,
                CtrlModeSinglePhase = 2, ThyristorLoadConfig = 2, CtrlModeThreePhase = 1,
                PeriodInCycles = 20, PeriodInS = 4.5f, OnTimeInCycles = 7, OnTimeInS = 1.25f,
                CommandInput = 1, Command = 55.5f, Kp = 0.75f, Ki = 1.5f, Feedback = 1, FeedbackMax = 20f,
                CutOffFreq = 60, InverterLimit = 150, StarterMode = 1, MotorFullLoadAmps = 1.5f,
                InitialTorque = 2, CurrentLimit = 0, TStart = 5, KickStartTime = 1, SoftStop = 1,
                Overload = 0, OverloadClass = 2, WindowLocation = new Point(30, 20), WindowSize = new Size(880, 620),
            };
            CalsaRenSerializable before = (CalsaRenSerializable)f.Proxy.GetSettings();
            try
            {
                Restore(saved);
                CalsaRenSerializable back = (CalsaRenSerializable)f.Proxy.GetSettings();

                // Walks every public field by reflection and compares with `Equals`, so a boxed
                // int or float must come back with the same type and value; the failure message
                // names the field.
                foreach (FieldInfo field in typeof(CalsaRenSerializable).GetFields())
                {
                    // StartStop alone is expected from the test case, not from the snapshot.
                    object expected = field.Name == "StartStop" ? (int)startStop : field.GetValue(saved);
                    Assert.True(expected.Equals(field.GetValue(back)), field.Name + ": " + field.GetValue(back));
                }
                Assert.Equal(startStop == StartStopStatus.ON, f.Dai.Values["SetThyristorPower"]);
                Assert.Equal(42.5f, f.Dai.Values["SetThyristorFiringAngle"]);
                // The int 2 saved for OverloadClass must reach the DAI as `ClassEnum.Thirty`.
                Assert.Equal(LVEmsThyristor.ClassEnum.Thirty, f.Dai.Values["SetThyristorOverloadClass"]);
            }
            finally
            {
                Restore(before);
            }
        }

        // Job 16: the data table holds the visible values with their units, or the meter in the
        // firing angle's place when it shows.
        [Fact]
        public void DataTableHoldsVisibleValuesOrTheMeter()
        {
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            f.Edit("ControlInput", LVEmsThyristor.ControlInputEnum.Manual);
            f.Edit("FiringAngle", 90f);
            f.Edit("StartTime", 1.5f);
            Assert.Equal(new[] { "Firing Angle [°]", "Start Time (s) [s]", "Stop Time (s) [s]" }, Columns());
            // StopTime was never edited here, so its current value (0) is what the table must
            // hold.
            Assert.Equal(new[] { 90f, 1.5f, 0f }, Data().Select(d => d.Value));
            try
            {
                // ExternalVolt makes the meter show, so the firing-angle column becomes the
                // meter's.
                f.Edit("ControlInput", LVEmsThyristor.ControlInputEnum.ExternalVolt);
                f.Dai.ExternalInput = 2048;
                // Waits until the meter reads within 0.1 of 90 before reading the table, since the
                // meter value does not follow the DAI input at once.
                Assert.True(InstrumentFixture.WaitFor(() => Math.Abs(f.Panel.Meter.Value - 90f) < 0.1f));
                // Same three columns, with the first renamed with the "T1: " prefix of the meter.
                Assert.Equal(new[] { "T1: Firing Angle [°]", "Start Time (s) [s]", "Stop Time (s) [s]" }, Columns());
                Assert.Equal(new[] { 90f, 1.5f, 0f }, Data().Select(d => d.Value));
            }
            finally
            {
                // Clears the external input before going back to Manual so the next test starts
                // from zero.
                f.Dai.ExternalInput = 0;
                f.Edit("ControlInput", LVEmsThyristor.ControlInputEnum.Manual);
            }
        }

        // Rule (job 16): per function and mode, the columns are those of the visible values (the
        // meter first when it shows), and GetTableData gives one value per column, in that order.
        [Theory]
        [InlineData(LVEmsThyristor.FunctionType.MultipleDimmer, "CommandInput", LVEmsThyristor.CommandInputEnum.Manual,
            new[] { "T1: Firing Angle [°]", "Ramp-Up Time (s) [s]", "Ramp-Down Time (s) [s]", "Command [%]", "Proportional Gain (Kp) []", "Integral Gain (Ki) []", "Cut-off Frequency (Hz) [Hz]" })]
        [InlineData(LVEmsThyristor.FunctionType.MultipleDimmer, "CommandInput", LVEmsThyristor.CommandInputEnum.DAI,
            new[] { "T1: Firing Angle [°]", "Ramp-Up Time (s) [s]", "Ramp-Down Time (s) [s]", "Proportional Gain (Kp) []", "Integral Gain (Ki) []", "Cut-off Frequency (Hz) [Hz]" })]
        [InlineData(LVEmsThyristor.FunctionType.AcControlRelay, null, null, new string[0])]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "CtrlModeSinglePhase", LVEmsThyristor.CtrlModeSinglePhase.LowVoltage,
            new[] { "Firing Angle [°]" })]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "CtrlModeSinglePhase", LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle,
            new[] { "T1: Duty Cycle [%]", "Period (cycles) []", "On Time (cycles) []" })]
        [InlineData(LVEmsThyristor.FunctionType.AcArcCosine, "CtrlModeSinglePhase", LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime,
            new[] { "T1: Duty Cycle [%]", "Period (s) [s]", "On Time (s) [s]" })]
        [InlineData(LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime, null, null,
            new[] { "Firing Angle [°]", "Start Time (s) [s]", "Stop Time (s) [s]" })]
        [InlineData(LVEmsThyristor.FunctionType.DcChopperControl, null, null, new[] { "Motor Full Load Amps (A) [A]" })]
        [InlineData(LVEmsThyristor.FunctionType.AcMotorFullServicePack, null, null, new[] { "Motor Full Load Amps (A) [A]", "Start Time (s) [s]" })]
        public void DataTableColumnsFollowFunctionAndMode(LVEmsThyristor.FunctionType function, string setting, object value, string[] columns)
        {
            f.Edit("ThyristorType", function);
            try
            {
                if (setting != null)
                    f.Edit(setting, value);
                Assert.Equal(columns, Columns());
                // Each record name must be its column without the unit suffix; "Cut-off Frequency
                // (Hz) [Hz]" cuts at the last " [" to "Cut-off Frequency (Hz)". AcControlRelay
                // expects no columns and therefore no records.
                Assert.Equal(columns.Select(c => c.Substring(0, c.LastIndexOf(" ["))), Data().Select(d => d.Name));
            }
            finally
            {
                // Only CommandInput needs a reset; the other modes belong to functions that the
                // next line replaces.
                if (setting == "CommandInput")
                    f.Edit("CommandInput", LVEmsThyristor.CommandInputEnum.Manual);
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Job 17: StopThyristor and ReconnectThyristor turn StartStop off, on the button and on the DAI.
        [Fact]
        public void StopAndReconnectTurnStartStopOff()
        {
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            foreach (Action call in new Action[] { f.Proxy.StopThyristor, f.Proxy.ReconnectThyristor })
            {
                // Turns power on at the start of each pass, so both calls are tested from the ON
                // state.
                f.Edit("StartStop", StartStopStatus.ON);
                Assert.Equal(true, f.Dai.Values["SetThyristorPower"]);
                Assert.True(f.OnUi(() => f.Panel.ButtonStartStop.Checked));
                // Each call must clear StartStop, the DAI power and the button together.
                call();
                Assert.Equal(StartStopStatus.OFF, f.Settings["StartStop"].Value);
                Assert.Equal(false, f.Dai.Values["SetThyristorPower"]);
                Assert.False(f.OnUi(() => f.Panel.ButtonStartStop.Checked));
            }
        }

        // Job 18: SetACNetwork sets CutOffFreq's upper limit, 180 on 60 Hz networks and 150
        // otherwise, and the grid refuses a frequency above it.
        [Theory]
        [InlineData(LVEmsGlobal.ACNetwork.Net208Vac60Hz, 180)]
        [InlineData(LVEmsGlobal.ACNetwork.Net240Vac60Hz, 180)]
        [InlineData(LVEmsGlobal.ACNetwork.Net220Vac50Hz, 150)]
        [InlineData(LVEmsGlobal.ACNetwork.Net380Vac50Hz, 150)]
        public void SetACNetworkSetsCutOffFrequencyLimit(LVEmsGlobal.ACNetwork network, int up)
        {
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.MultipleDimmer);
            // The limit and value are saved because the restore below sets them back explicitly
            // after resetting the network.
            object oldUp = f.Settings["CutOffFreq"].Up;
            object oldValue = f.Settings["CutOffFreq"].Value;
            try
            {
                f.Proxy.SetACNetwork(network);
                Assert.Equal(up, f.Settings["CutOffFreq"].Up);
                // A value exactly at the limit is accepted and sent to the DAI as FC.
                f.Edit("CutOffFreq", up);
                Assert.Equal(up, f.Dai.Values["SetThyristorFC"]);
                // One above the limit must throw from the edit and leave the value at the limit.
                Assert.NotNull(Record.Exception(() => f.Edit("CutOffFreq", up + 1)));
                Assert.Equal(up, f.Settings["CutOffFreq"].Value);
            }
            finally
            {
                // Resets to a 60 Hz network first, then restores the saved limit and value in that
                // order, so the old value fits the old limit.
                f.Proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Net240Vac60Hz);
                f.Settings["CutOffFreq"].Up = oldUp;
                f.Edit("CutOffFreq", oldValue);
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
        }

        // Job 20: SetConnectionState shows the state in the status bar for this module's serial
        // number only, and GetConnectionState returns it.
        [Fact]
        public void ConnectionStateShowsForThisModuleOnly()
        {
            // The connection state is shown in the second status-bar item.
            ToolStripItem state = InstrumentFixture.Field<StatusStrip>(f.Form, "statusStrip").Items[1];
            string serial = f.Dai.GetModuleSerialNumber();
            try
            {
                // A serial number other than this module's must change neither the label nor the
                // reported state.
                f.Proxy.SetConnectionState("9063-999999", LVEmsGlobal.ConnectionState.Disconnected);
                Assert.Equal("Connected", f.OnUi(() => state.Text));
                Assert.Equal(LVEmsGlobal.ConnectionState.Connected, f.Proxy.GetConnectionState());

                // This module's own serial number takes effect: the label turns red and the state
                // reads back Disconnected.
                f.Proxy.SetConnectionState(serial, LVEmsGlobal.ConnectionState.Disconnected);
                Assert.Equal("Not connected", f.OnUi(() => state.Text));
                Assert.Equal(Color.Red, f.OnUi(() => state.ForeColor));
                Assert.Equal(LVEmsGlobal.ConnectionState.Disconnected, f.Proxy.GetConnectionState());
            }
            finally
            {
                f.Proxy.SetConnectionState(serial, LVEmsGlobal.ConnectionState.Connected);
            }
            // Checked after `finally` to show that reconnecting restores the label and state.
            Assert.Equal("Connected", f.OnUi(() => state.Text));
            Assert.Equal(LVEmsGlobal.ConnectionState.Connected, f.Proxy.GetConnectionState());
        }
    }
}
