// Stand-in for the docking library (DockPanelSuite). The only version the package feed serves
// can't show a DockContent here (no theme is served) and lacks members src/ uses
// (DockTabStatusDocument, DockTabStatusToolWindow, a settable Skin, mHelpProvider/OnTranslate on
// DockContent). So this is a plain one: a panel that lays out its contents by dock state (a
// Document fills, the sides take their portion), no tabs, captions or end-user docking; the skin
// classes only hold what designer code sets.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    [Flags]
    public enum DockAreas
    {
        Float = 1,
        DockLeft = 2,
        DockRight = 4,
        DockTop = 8,
        DockBottom = 16,
        Document = 32
    }

    public enum DockState
    {
        Unknown,
        Float,
        Document,
        DockTop,
        DockLeft,
        DockBottom,
        DockRight,
        Hidden
    }

    public enum DocumentStyle
    {
        DockingMdi,
        DockingWindow,
        DockingSdi,
        SystemMdi
    }

    /// <summary>
    /// Holds docked contents: a Document fills what the sides leave; DockRight contents take
    /// DockRightPortion on the right, and so on (a portion above 1 is pixels, else a fraction).
    /// </summary>
    public class DockPanel : Panel
    {
        private double leftPortion = 0.25;
        private double rightPortion = 0.25;
        private double topPortion = 0.25;
        private double bottomPortion = 0.25;

        public DockContent ActiveAutoHideContent { get; set; }
        public bool DockTabStatusDocument { get; set; }
        public bool DockTabStatusToolWindow { get; set; }
        public DocumentStyle DocumentStyle { get; set; }
        public DockPanelSkin Skin { get; set; }

        public Color DockBackColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public double DockLeftPortion
        {
            get { return leftPortion; }
            set { leftPortion = value; Arrange(); }
        }

        public double DockRightPortion
        {
            get { return rightPortion; }
            set { rightPortion = value; Arrange(); }
        }

        public double DockTopPortion
        {
            get { return topPortion; }
            set { topPortion = value; Arrange(); }
        }

        public double DockBottomPortion
        {
            get { return bottomPortion; }
            set { bottomPortion = value; Arrange(); }
        }

        internal void Add(DockContent content, DockState state)
        {
            content.Dock = DockStyleOf(state);
            if (content.Parent != this)
            {
                Controls.Add(content);
            }
            Arrange();
            if (content.Dock == DockStyle.Fill)
            {
                Controls.SetChildIndex(content, 0);
            }
        }

        private static DockStyle DockStyleOf(DockState state)
        {
            switch (state)
            {
                case DockState.DockLeft:
                    return DockStyle.Left;
                case DockState.DockRight:
                    return DockStyle.Right;
                case DockState.DockTop:
                    return DockStyle.Top;
                case DockState.DockBottom:
                    return DockStyle.Bottom;
                default: // Document (and the states this panel does not tell apart)
                    return DockStyle.Fill;
            }
        }

        private static int Pixels(double portion, int whole)
        {
            return portion > 1 ? (int)portion : (int)(portion * whole);
        }

        /// <summary>
        /// Sizes the side contents and moves the filling ones to the front: WinForms docks in
        /// reverse z-order, so a Fill control must come last (index 0) to get what is left.
        /// </summary>
        internal void Arrange()
        {
            SuspendLayout();
            foreach (Control control in Controls)
            {
                switch (control.Dock)
                {
                    case DockStyle.Left:
                        control.Width = Pixels(leftPortion, ClientSize.Width);
                        break;
                    case DockStyle.Right:
                        control.Width = Pixels(rightPortion, ClientSize.Width);
                        break;
                    case DockStyle.Top:
                        control.Height = Pixels(topPortion, ClientSize.Height);
                        break;
                    case DockStyle.Bottom:
                        control.Height = Pixels(bottomPortion, ClientSize.Height);
                        break;
                }
            }
            List<Control> fills = new List<Control>();
            foreach (Control control in Controls)
            {
                if (control.Dock == DockStyle.Fill)
                {
                    fills.Add(control);
                }
            }
            for (int i = fills.Count - 1; i >= 0; i--)
            {
                Controls.SetChildIndex(fills[i], 0);
            }
            ResumeLayout(true);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            Arrange();
        }
    }

    /// <summary>
    /// A form shown inside a DockPanel: Show(panel, state) makes it a borderless child docked per
    /// state. Its Load follows the WinForms rule for child controls: it comes when the panel's
    /// form is shown, or at once when that form is already visible.
    /// </summary>
    public class DockContent : LVForm
    {
        private bool hidden = true;

        public DockContent()
        {
            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop
                | DockAreas.DockBottom | DockAreas.Document;
            AllowEndUserDocking = true;
            CloseButton = true;
        }

        public DockAreas DockAreas { get; set; }
        public DockState ShowHint { get; set; }
        public bool AllowEndUserDocking { get; set; }
        public bool CloseButton { get; set; }
        public DockPanel DockPanel { get; private set; }
        public DockState DockState { get; private set; }

        public bool IsHidden
        {
            get { return hidden; }
        }

        public void Show(DockPanel panel, DockState state)
        {
            DockPanel = panel;
            DockState = state;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            panel.Add(this, state);
            if (state == DockState.Hidden)
            {
                Hide();
                return;
            }
            base.Show();
            hidden = false;
        }

        /// <summary>Shows the content again where it was docked.</summary>
        public new void Show()
        {
            base.Show();
            hidden = false;
            if (DockPanel != null && !TopLevel)
            {
                DockPanel.Arrange();
            }
        }

        public new void Hide()
        {
            base.Hide();
            hidden = true;
        }

        /// <summary>Brings a filling content to the front and gives it the focus.</summary>
        public new void Activate()
        {
            if (TopLevel)
            {
                base.Activate();
                return;
            }
            if (Dock == DockStyle.Fill)
            {
                BringToFront();
            }
            Focus();
        }
    }

    public class DockPanelSkin
    {
        public AutoHideStripSkin AutoHideStripSkin { get; set; }
        public DockPaneStripSkin DockPaneStripSkin { get; set; }
    }

    public class AutoHideStripSkin
    {
        public DockPanelGradient DockStripGradient { get; set; }
        public TabGradient TabGradient { get; set; }
    }

    public class DockPanelGradient
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public LinearGradientMode LinearGradientMode { get; set; }
    }

    public class TabGradient : DockPanelGradient
    {
        public Color TextColor { get; set; }
    }

    public class DockPaneStripSkin
    {
        public DockPaneStripGradient DocumentGradient { get; set; }
        public DockPaneStripToolWindowGradient ToolWindowGradient { get; set; }
    }

    public class DockPaneStripGradient
    {
        public TabGradient ActiveTabGradient { get; set; }
        public TabGradient InactiveTabGradient { get; set; }
        public DockPanelGradient DockStripGradient { get; set; }
    }

    public class DockPaneStripToolWindowGradient : DockPaneStripGradient
    {
        public TabGradient ActiveCaptionGradient { get; set; }
        public TabGradient InactiveCaptionGradient { get; set; }
    }
}
