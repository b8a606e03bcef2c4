namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;
    using Xunit;

    [Collection("Instrument")]
    public class StartTests
    {
        private readonly InstrumentFixture f;

        public StartTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        // Job 1: started with the host's arguments, the window holds its three panels, the status
        // bar names this module's serial number as connected, and the DAI was opened.
        [Fact]
        public void StartFromHostOpensWindowWithPanelsAndOpensThyristors()
        {
            Assert.True(f.Has("Loaded 0"));
            Assert.True(f.Dai.Values.ContainsKey("OpenThyristors"));
            Assert.Equal(DockState.DockRight, f.Form.ThyristorCtrlSettingsPanel.DockState);
            Assert.False(f.Form.ThyristorCtrlSettingsPanel.IsHidden);
            Assert.Same(f.Form.ThyristorCtrlSettingsPanel, f.App.Module.SettingsPanel);
            Assert.Equal(DockState.Document, f.Form.DiagramPanel.DockState);
            Assert.True(f.OnUi(() => f.Panel.Visible));
            StatusStrip status = InstrumentFixture.Field<StatusStrip>(f.Form, "statusStrip");
            Assert.Equal("Serial number: " + f.Dai.GetModuleSerialNumber(), status.Items[0].Text);
            Assert.Equal("Connected", status.Items[1].Text);
        }
    }
}
