/*
 * Shows a connection diagram whose picture follows the thyristor settings of the running
 * instrument's main form. The constructor reads those settings from CalsaRen's main form, so the
 * instrument must already exist, and subscribes to the four settings that affect the picture; any
 * change to them, and each translation, re-runs the image selection. Closing by the user only
 * hides the form so it can be shown again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.LVDacEms.LVEmsCommon;
using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

using RaltaLia.Instruments.CalsaRen;
using LVResources = RaltaLia.Instruments.CalsaRen.Resources.Translation;

namespace RaltaLia.Instruments.CalsaRen
{
	/// <summary>
	/// Summary description for CalsaRenConnectionsForm.
	/// </summary>
	public class CalsaRenConnectionsForm : LVConnectionsForm
	{
		#region Variables

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Settings
		/// </summary>
		private CalsaRenSettings settings;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructeur, appelé lors de l'instanciation
		/// </summary>
		public CalsaRenConnectionsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Default picture, used until SelectImageFromThyristorType sets Picture from the
			// settings.
			PictureDiagram.Image = LVResources.Images.Single_Phase_Thyristor_Facade;
			// The cast fails unless the main form is a CalsaRenModuleForm.
			this.settings = ((CalsaRenModuleForm) CalsaRen.GetApp().MainForm).SettingsThyristor;
			// These four settings are the inputs of SelectImageFromThyristorType.
			settings[ "ThyristorType"].SettingsChanged += new SettingsHandler( OnSettingsChanged );
			settings[ "CtrlModeSinglePhase"].SettingsChanged += new SettingsHandler( OnSettingsChanged );
			settings[ "CtrlModeThreePhase"].SettingsChanged += new SettingsHandler( OnSettingsChanged );
			settings[ "LoadConfiguration"].SettingsChanged += new SettingsHandler( OnSettingsChanged );
		}
		#endregion Constructor

		#region Methods
		public override void OnTranslate( object paramSender, EventArgs paramEvent )
		{
			// The title is set thread-safely, and the image is reselected so it matches the
			// current settings before the base translation runs.
			LVThreadSafe.SetText( this, LVResources.Strings.FormConnections );

			SelectImageFromThyristorType();
			base.OnTranslate( paramSender, paramEvent );
		}

		protected override void OnFormClosing( FormClosingEventArgs e )
		{
			// Only a user close is cancelled and turned into a hide; closes for other reasons,
			// such as the application exiting, go through.
			e.Cancel = e.CloseReason == CloseReason.UserClosing;
			if( e.Cancel )
				this.Hide();
		}

		#region Settings
		private void OnSettingsChanged( object obj, SettingEventArgs args )
		{
			// All four subscribed settings lead to the same reselection; other names are ignored.
			switch( args.Setting.Name )
			{
				case "ThyristorType" :
				case "CtrlModeSinglePhase":
				case "CtrlModeThreePhase":
				case "LoadConfiguration":
					SelectImageFromThyristorType();
					break;
			}
		}

		/// <summary>
		/// Maps the ThyristorType setting to a picture; a function type or mode with no matching
		/// case leaves Picture as it was.
		/// </summary>
		private void SelectImageFromThyristorType()
		{
			switch( (LVEmsThyristor.FunctionType) settings[ "ThyristorType"].Value )
			{
				case LVEmsThyristor.FunctionType.Ac1ActivePower :
					Picture = LVResources.Images.Single_Phase_Rectifier_Facade;
					break;
				case LVEmsThyristor.FunctionType.Ac2ActivePower :
					Picture = LVResources.Images.Single_Phase_Thyristor_Facade;
					break;

				case LVEmsThyristor.FunctionType.Ac3ActivePower :
					Picture = LVResources.Images.Three_Phase_Thyristor_Facade;
					break;

				case LVEmsThyristor.FunctionType.AcControlRelay :
					Picture = LVResources.Images.Single_Phase_SSR_Facade;
					break;

				// Arc-cosine control picks among three single-phase pictures by the single-phase
				// control mode, for example HighVoltageTime gives the asynchronous burst picture.
				case LVEmsThyristor.FunctionType.AcArcCosine :
					if( (LVEmsThyristor.CtrlModeSinglePhase) settings[ "CtrlModeSinglePhase"].Value == LVEmsThyristor.CtrlModeSinglePhase.LowVoltage )
						Picture = LVResources.Images.Single_Phase_AC_Power_Facade;
					else if( (LVEmsThyristor.CtrlModeSinglePhase) settings[ "CtrlModeSinglePhase"].Value == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageCycle )
						Picture = LVResources.Images.Single_Phase_AC_Power_Burst_Facade;
					else if( (LVEmsThyristor.CtrlModeSinglePhase) settings[ "CtrlModeSinglePhase"].Value == LVEmsThyristor.CtrlModeSinglePhase.HighVoltageTime )
						Picture = LVResources.Images.Single_Phase_AC_Power_Burst_Async_Facade;
					break;

				case LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime:
					// Full conduction picks by load configuration: ThreePhaseDelta and Star both
					// give the 3D_3S picture, Config_3S3D the 6D one and Config_3S3S the 4S one.
					if( (LVEmsThyristor.LoadConfiguration) settings[ "LoadConfiguration"].Value == LVEmsThyristor.LoadConfiguration.ThreePhaseDelta )
						Picture = LVResources.Images.Three_Phase_AC_Power_3D_3S_Facade;
					else if( (LVEmsThyristor.LoadConfiguration) settings[ "LoadConfiguration"].Value == LVEmsThyristor.LoadConfiguration.Config_3S3D )
						Picture = LVResources.Images.Three_Phase_AC_Power_6D_Facade;
					else if( (LVEmsThyristor.LoadConfiguration) settings[ "LoadConfiguration"].Value == LVEmsThyristor.LoadConfiguration.Star )
						Picture = LVResources.Images.Three_Phase_AC_Power_3D_3S_Facade;
					else if( (LVEmsThyristor.LoadConfiguration) settings[ "LoadConfiguration"].Value == LVEmsThyristor.LoadConfiguration.Config_3S3S )
						Picture = LVResources.Images.Three_Phase_AC_Power_4S_Facade;
					break;

				case LVEmsThyristor.FunctionType.MultipleDimmer :
					Picture = LVResources.Images.Three_Phase_Feedback_Facade;
					break;

				case LVEmsThyristor.FunctionType.DcChopperControl :
					Picture = LVResources.Images.Direct_On_Line_Starter_Facade;
					break;

				case LVEmsThyristor.FunctionType.AcMotorFullServicePack :
					Picture = LVResources.Images.Soft_Starter_Facade;
					break;
			}
		}
		#endregion
		#endregion

		#region Code genere par le Concepteur Windows Form
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, and the base form is
			// disposed afterwards in both cases.
			if( disposing && components != null)
				components.Dispose();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// CalsaRenConnectionsForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 340);
			this.ControlBox = false;
			this.Name = "CalsaRenConnectionsForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "CalsaRenConnectionsForm";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
