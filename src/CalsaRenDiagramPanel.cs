/*
 * Picks one wiring image and title from the main form's thyristor settings and shows them in a
 * scrolling area, where a zoom factor sets the picture's size. UpdateDiagram runs when the panel
 * loads and after each language change through OnTranslate. ZoomIn and ZoomOut change the shared
 * zoom field, and ApplyZoom then resizes the picture box from the current image. The zoom field is
 * kept when the diagram changes, so a new image keeps the current magnification.
 */
namespace RaltaLia.Instruments.CalsaRen
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;
    using RaltaLia.Localization;
    using RaltaLia.Instruments.CalsaRen.Resources.Translation;
    using RaltaLia.LVDacEms.LVEmsCommon;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    /// <summary>
    /// Document of the main dock panel: the wiring diagram and the title of the current function
    /// with its control mode or load configuration. The picture can be zoomed in and out.
    /// </summary>
    public class CalsaRenDiagramPanel : DockContent, ITranslatableContainer
    {
        /// <summary>
        /// Zoom starts at 1 and moves by this step. ZoomOut stops lowering it once it reaches this
        /// value, so the smallest factor is 0.25.
        /// </summary>
        private const float ZOOM_STEP = 0.25f;

        private Label titleLabel;
        private Panel picturePanel;
        private PictureBox diagramPicture;
        /// <summary>
        /// Factor applied to the image's own width and height by ApplyZoom.
        /// </summary>
        private float zoom = 1f;

        public CalsaRenDiagramPanel()
        {
            this.titleLabel = new Label();
            this.picturePanel = new Panel();
            this.diagramPicture = new PictureBox();

            this.titleLabel.Dock = DockStyle.Top;
            this.titleLabel.Height = 28;
            this.titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            // Uses the panel's own font family at 11 points, bold, so the title stands out from
            // the diagram.
            this.titleLabel.Font = new Font(this.Font.FontFamily, 11f, FontStyle.Bold);

            // StretchImage makes the image fill the box, so resizing the box in ApplyZoom is what
            // scales the drawing. The parent panel's AutoScroll adds scroll bars once the box
            // outgrows it.
            this.diagramPicture.SizeMode = PictureBoxSizeMode.StretchImage;
            this.diagramPicture.Location = new Point(0, 0);

            this.picturePanel.Dock = DockStyle.Fill;
            this.picturePanel.AutoScroll = true;
            this.picturePanel.BackColor = Color.White;
            this.picturePanel.Controls.Add(this.diagramPicture);

            // The Fill panel is added before the Top label. Docking lays out the last-added
            // control first, so the label takes the top strip and the panel gets the rest.
            this.Controls.Add(this.picturePanel);
            this.Controls.Add(this.titleLabel);
            // The user cannot undock, move or close this document.
            this.AllowEndUserDocking = false;
            this.CloseButton = false;
            this.Text = "Diagram";
            // The diagram is first built on Load, once the main form and its settings exist.
            this.Load += new EventHandler(this.OnLoad);

            // Registered without a provider, so that a language change only calls OnTranslate.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, null);
        }

        public ResourceManager GetRessMgr()
        {
            // Translated strings come from this assembly's resources.
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }

        public override void OnTranslate(object sender, EventArgs e)
        {
            // The base handler runs first, and then the diagram is rebuilt because every title
            // comes from Strings in the current language.
            base.OnTranslate(sender, e);
            UpdateDiagram();
        }

        /// <summary>
        /// Shows the diagram and title of the current function, control mode and load
        /// configuration.
        /// </summary>
        public void UpdateDiagram()
        {
            // The cast assumes the application's main form is a CalsaRenModuleForm. Both control
            // modes are read up front, although only two function types use them.
            CalsaRenSettings settings = ((CalsaRenModuleForm)CalsaRen.GetApp().MainForm).SettingsThyristor;
            LVEmsThyristor.CtrlModeSinglePhase ctrlMode1Ph = (LVEmsThyristor.CtrlModeSinglePhase)settings["CtrlModeSinglePhase"].Value;
            LVEmsThyristor.CtrlModeThreePhase ctrlMode3Ph = (LVEmsThyristor.CtrlModeThreePhase)settings["CtrlModeThreePhase"].Value;
            // If the function type matches no case, image stays null and title stays empty, so the
            // picture is cleared.
            Image image = null;
            string title = "";

            switch ((LVEmsThyristor.FunctionType)settings["ThyristorType"].Value)
            {
                case LVEmsThyristor.FunctionType.Ac1ActivePower:
                    image = Images.Single_Phase_Rectifier;
                    title = Strings.Title1PhaseRectifier;
                    break;
                case LVEmsThyristor.FunctionType.Ac2ActivePower:
                    image = Images.Single_Phase_Thyristor;
                    title = Strings.Title1PhaseBridge;
                    break;
                case LVEmsThyristor.FunctionType.Ac3ActivePower:
                    image = Images.Three_Phase_Thyristor;
                    title = Strings.Title3PhaseBridge;
                    break;
                case LVEmsThyristor.FunctionType.MultipleDimmer:
                    image = Images.Three_Phase_Feedback;
                    title = Strings.Title3PhaseFeedback;
                    break;
                case LVEmsThyristor.FunctionType.AcControlRelay:
                    image = Images.Single_Phase_SSR;
                    title = Strings.Title1PhaseSSR;
                    break;
                case LVEmsThyristor.FunctionType.AcArcCosine:
                    // Only the three listed single-phase modes have a diagram. Any other mode
                    // leaves image null and title empty.
                    switch (ctrlMode1Ph)
                    {
                        case LVEmsThyristor.CtrlModeSinglePhase.LowVoltage:
                            image = Images.Single_Phase_AC_Power;
                            title = Strings.Title1PhaseACPower + ", " + Strings.TitlePhaseControl;
                            break;
                        case LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle:
                            image = Images.Single_Phase_AC_Power_Burst;
                            title = Strings.Title1PhaseACPower + ", " + Strings.TitleBurstFireControl;
                            break;
                        case LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime:
                            image = Images.Single_Phase_AC_Power_Burst_Async;
                            title = Strings.Title1PhaseACPower + ", " + Strings.TitleBurstFireControlAsync;
                            break;
                    }
                    break;
                case LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime:
                    // A load configuration that matches no case leaves title empty, so the title
                    // ends up as just the suffix added below.
                    switch ((LVEmsThyristor.LoadConfiguration)settings["LoadConfiguration"].Value)
                    {
                        case LVEmsThyristor.LoadConfiguration.Star:
                            image = Images.Three_Phase_AC_Power_3S;
                            title = Strings.TitleThreePhaseACPower3S;
                            break;
                        case LVEmsThyristor.LoadConfiguration.ThreePhaseDelta:
                            image = Images.Three_Phase_AC_Power_3D;
                            title = Strings.TitleThreePhaseACPower3D;
                            break;
                        case LVEmsThyristor.LoadConfiguration.Config_3S3S:
                            image = Images.Three_Phase_AC_Power_4S;
                            title = Strings.TitleThreePhaseACPower4S;
                            break;
                        case LVEmsThyristor.LoadConfiguration.Config_3S3D:
                            image = Images.Three_Phase_AC_Power_6D;
                            title = Strings.TitleThreePhaseACPower6D;
                            break;
                    }
                    // For example, Star with ByTime gives the 3S title followed by ", " and the
                    // phase-control text. Every other three-phase mode gives the burst-fire text.
                    title += ", " + (ctrlMode3Ph == LVEmsThyristor.CtrlModeThreePhase.ByTime ? Strings.TitlePhaseControl : Strings.TitleBurstFireControl);
                    break;
                case LVEmsThyristor.FunctionType.DcChopperControl:
                    image = Images.Direct_On_Line_Starter;
                    title = Strings.TitleDirectOnLineStarter;
                    break;
                case LVEmsThyristor.FunctionType.AcMotorFullServicePack:
                    image = Images.Soft_Starter;
                    title = Strings.TitleSoftStarter;
                    break;
            }

            // The previous image is disposed before it is replaced, so each refresh releases the
            // bitmap it had shown.
            if (this.diagramPicture.Image != null)
                this.diagramPicture.Image.Dispose();
            this.diagramPicture.Image = image;
            this.titleLabel.Text = title;
            // Resizes for the new image at the current zoom. For example, an 800×600 image at zoom
            // 1.25 becomes a 1000×750 box.
            ApplyZoom();
        }

        /// <summary>Enlarges the diagram by one step.</summary>
        public void ZoomIn()
        {
            this.zoom += ZOOM_STEP;
            ApplyZoom();
        }

        /// <summary>Reduces the diagram by one step, down to the smallest step.</summary>
        public void ZoomOut()
        {
            if (this.zoom > ZOOM_STEP)
                this.zoom -= ZOOM_STEP;
            ApplyZoom();
        }

        private void ApplyZoom()
        {
            // With no image the box keeps its last size. The int casts truncate, so 333 × 1.25
            // gives 416.
            if (this.diagramPicture.Image != null)
                this.diagramPicture.Size = new Size((int)(this.diagramPicture.Image.Width * this.zoom), (int)(this.diagramPicture.Image.Height * this.zoom));
        }

        private void OnLoad(object sender, EventArgs e)
        {
            UpdateDiagram();
        }
    }
}
