namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    /// <summary>The View and Help menus, the refresh buttons and the connections window.</summary>
    [Collection("Instrument")]
    public class ViewTests
    {
        private readonly InstrumentFixture f;

        public ViewTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        private int Refreshes
        {
            get { return f.Dai.Calls.Count(c => c == "RefreshThyristor()"); }
        }

        private MenuItem Menu(string field)
        {
            return InstrumentFixture.Field<MenuItem>(f.Form, field);
        }

        /// <summary>Opens the View menu as a user does, so its Popup recomputes the check marks.</summary>
        private void PopupView()
        {
            f.OnUi(() => InstrumentFixture.Call(Menu("viewMenu"), "OnPopup", EventArgs.Empty));
        }

        // Job 9: View > Refresh is offered only for a non-manual control input, and the menu item
        // and the panel's refresh button each make the DAI refresh once.
        [Fact]
        public void RefreshMenuFollowsControlInputAndRefreshesOnce()
        {
            MenuItem refresh = Menu("viewRefreshMenu");
            CheckBox button = InstrumentFixture.Field<CheckBox>(f.Panel, "refreshButton");
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            f.Edit("ControlInput", LVEmsThyristor.ControlInputEnum.Manual);
            Assert.False(refresh.Enabled);
            Assert.False(Menu("viewContinuousRefreshMenu").Enabled);
            try
            {
                f.Edit("ControlInput", LVEmsThyristor.ControlInputEnum.ExternalVolt);
                Assert.True(refresh.Enabled);
                Assert.True(Menu("viewContinuousRefreshMenu").Enabled);

                int before = Refreshes;
                f.OnUi(() => refresh.PerformClick());
                Assert.Equal(before + 1, Refreshes);
                f.OnUi(() => InstrumentFixture.Call(button, "OnClick", EventArgs.Empty));
                Assert.Equal(before + 2, Refreshes);
                Assert.False(button.Checked);
            }
            finally
            {
                f.Edit("ControlInput", LVEmsThyristor.ControlInputEnum.Manual);
            }
        }

        // Job 9: Continuous Refresh makes the DAI refresh every 500 ms until it is clicked off (here
        // from the panel's button), the menu check mark and the button following the timer.
        [Fact]
        public void ContinuousRefreshRepeatsUntilStopped()
        {
            MenuItem continuous = Menu("viewContinuousRefreshMenu");
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            try
            {
                int before = Refreshes;
                f.OnUi(() => continuous.PerformClick());
                Assert.True(continuous.Checked);
                Assert.True(f.Panel.ContRefreshButton.Checked);
                Thread.Sleep(1700);
                Assert.InRange(Refreshes - before, 2, 4);

                f.OnUi(() => InstrumentFixture.Call(f.Panel.ContRefreshButton, "OnClick", EventArgs.Empty));
                Assert.False(continuous.Checked);
                Assert.False(f.Panel.ContRefreshButton.Checked);
                Thread.Sleep(600);
                int stopped = Refreshes;
                Thread.Sleep(1200);
                Assert.Equal(stopped, Refreshes);
            }
            finally
            {
                if (continuous.Checked)
                    f.OnUi(() => continuous.PerformClick());
            }
        }

        // Job 10: View > Settings hides the settings panel and shows it again, its check mark
        // telling which it will do.
        [Fact]
        public void SettingsMenuHidesAndShowsThePanel()
        {
            MenuItem settings = Menu("settingsMenu");
            try
            {
                PopupView();
                Assert.True(settings.Checked);
                f.OnUi(() => settings.PerformClick());
                Assert.True(f.Form.ThyristorCtrlSettingsPanel.IsHidden);
                Assert.False(f.OnUi(() => f.Form.ThyristorCtrlSettingsPanel.Visible));

                PopupView();
                Assert.False(settings.Checked);
                f.OnUi(() => settings.PerformClick());
                Assert.False(f.Form.ThyristorCtrlSettingsPanel.IsHidden);
                Assert.True(f.OnUi(() => f.Form.ThyristorCtrlSettingsPanel.Visible));
            }
            finally
            {
                f.OnUi(() => f.Form.ThyristorCtrlSettingsPanel.Show());
            }
        }

        // Job 10: Zoom-In and Zoom-Out scale the diagram picture by a quarter of its size.
        [Fact]
        public void ZoomInAndOutScaleTheDiagram()
        {
            PictureBox picture = InstrumentFixture.Field<PictureBox>(f.Form.DiagramPanel, "diagramPicture");
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac2ActivePower);
            Size image = f.OnUi(() => picture.Image.Size);
            Size start = f.OnUi(() => picture.Size);

            f.OnUi(() => Menu("menuZoomIn").PerformClick());
            Assert.Equal(new Size(start.Width + image.Width / 4, start.Height + image.Height / 4), f.OnUi(() => picture.Size));
            f.OnUi(() => Menu("menuZoomOut").PerformClick());
            Assert.Equal(start, f.OnUi(() => picture.Size));
        }

        // Job 11: Show Connections opens the connections window with the function's facade
        // picture, and another function brings another picture.
        [Fact]
        public void ShowConnectionsOpensTheFacadeOfTheFunction()
        {
            Button show = InstrumentFixture.Field<Button>(f.Panel, "buttonShowConnections");
            CalsaRenConnectionsForm connections = f.Form.ConnectionsForm;
            f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            try
            {
                Assert.True(f.OnUi(() => show.Visible));
                f.OnUi(() => InstrumentFixture.Call(show, "OnClick", EventArgs.Empty));
                Assert.True(f.OnUi(() => connections.Visible));
                Assert.Equal("Connections", f.OnUi(() => connections.Text));
                Image first = f.OnUi(() => connections.Picture);
                Assert.NotNull(first);

                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.AcMotorFullServicePack);
                Image second = f.OnUi(() => connections.Picture);
                Assert.NotNull(second);
                Assert.NotSame(first, second);

                // Only the user's close hides it; another close reason (application exit) goes on.
                FormClosingEventArgs exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
                f.OnUi(() => InstrumentFixture.Call(connections, "OnFormClosing", exit));
                Assert.False(exit.Cancel);
            }
            finally
            {
                f.OnUi(() => connections.Close());
                f.Edit("ThyristorType", LVEmsThyristor.FunctionType.Ac1ActivePower);
            }
            Assert.False(f.OnUi(() => connections.Visible));
        }

        // Job 12: Help > Contents shows the help message box.
        [Fact]
        public void HelpContentsShowsTheHelpBox()
        {
            Func<Form> box = () => f.OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm"));
            Assert.Null(box());
            f.Form.BeginInvoke((Action)(() => Menu("contentsMenu").PerformClick()));
            Form shown = null;
            try
            {
                Assert.True(InstrumentFixture.WaitFor(() => (shown = box()) != null));
                Assert.Equal("Help", f.OnUi(() => shown.Text));
                Assert.StartsWith("Thyristor Control drives the thyristors", InstrumentFixture.Field<string>(shown, "msgbox_text"));
            }
            finally
            {
                if (InstrumentFixture.WaitFor(() => (shown = box()) != null))
                    f.OnUi(() => shown.Close());
            }
            Assert.True(InstrumentFixture.WaitFor(() => box() == null));
        }
    }
}
