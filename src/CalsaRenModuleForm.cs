/*
 * Hosts the thyristor control module window: it docks a graphic panel, a settings panel and a
 * diagram panel, sends menu and meter-toolbar commands through one dispatcher, and builds record
 * columns and values from a shared settings object. Changes to five watched settings go to
 * OnSettingsChanged, which enables or disables the refresh menus and calls SelectStartOrStopMeter
 * to decide whether a 500 ms timer keeps writing the "Refresh" setting. The order of use is: the
 * constructor wires the settings and the timer; OnLoad opens the thyristors through the controller
 * found by module9063Index and then builds the panels; OnClosing turns StartStop off, saves the
 * settings, stops the refresh and closes the thyristors. GetTableSetting and GetTableData test the
 * same conditions in the same order, so each value lines up with its column. Connection-state
 * calls from other threads are sent to the GUI thread.
 */
using System;
using System.Collections;
using System.ComponentModel;
using RaltaLia.Settings;
using System.Diagnostics;
using RaltaLia.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using RaltaLia.LVDacEms.LVEmsCommon;
using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;
using LVEmsGlobal = RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
using RaltaLia.Instruments.CalsaRen.Resources.Translation;
using RaltaLia.AcqInterfaces;
using RaltaLia;
using System.Timers;
using System.Drawing;
using System.Windows.Forms;

using RaltaLia.Localization;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace RaltaLia.Instruments.CalsaRen
{
	/// <summary>
	/// This represents the Thyristor Control application's main form.
	/// </summary>
	public class CalsaRenModuleForm : LVModuleForm, ITranslatableContainer
	{
		#region Panel and form windows
		/// <summary>
		/// Created in Initialize and docked on the right; ShowThyristorCtrlSettingsPanel hides and
		/// shows it, and OnMenuPopUp reads its IsHidden state.
		/// </summary>
		protected CalsaRenSettingsPanel settingsPanel;
		/// <summary>
		/// Shown as a document in dockPanelMeters; its Meter decides the first record column and
		/// its ContRefreshButton mirrors the continuous-refresh state.
		/// </summary>
		protected CalsaRenGraphicPanel thyristorCtrlGraphic;
	
		/// <summary>
		/// Key-indexed settings created in the constructor; every record column and value is read
		/// from it, and refresh works by writing its "Refresh" entry.
		/// </summary>
		private CalsaRenSettings settings;
		/// <summary>
		/// Stays null until the end of OnLoad, so ConnectionsForm returns null before the window
		/// loads.
		/// </summary>
		private CalsaRenConnectionsForm connectionsForm;
		/// <summary>
		/// Created in OnLoad; the zoom commands call it, so they need the window to be loaded
		/// first.
		/// </summary>
		private CalsaRenDiagramPanel diagramPanel;
		#endregion
		
		#region Miscellaneous attributes
		/// <summary>
		/// Index passed to GetMultiInstanceOf to pick the controller; it stays 0 until
		/// SetModule9063Index stores another value.
		/// </summary>
		private int module9063Index;
		/// <summary>
		/// Last state reported for the module whose serial number matches serialNumber;
		/// GetConnectionState returns it.
		/// </summary>
		private LVEmsGlobal.ConnectionState connectionState;
		/// <summary>
		/// No SynchronizingObject is set, so Elapsed, and therefore OnRefreshTick, runs on a
		/// thread-pool thread rather than the GUI thread.
		/// </summary>
		private System.Timers.Timer timerRefresh;
		/// <summary>
		/// Looked up again from the factory in both OnLoad and OnClosing with the current
		/// module9063Index.
		/// </summary>
		private IEmsDaiController moduleEms;
		#endregion
		#region Miscellaneous attributes
		/// <summary>
		/// A required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		// The module's main menu.
		private LVModuleMenu mainMenu;
		/// <summary>
		/// File menu; its single item, Close, carries the id "File.Close".
		/// </summary>
		private MenuItem fileMenu;
		private MenuItem fileCloseMenu;
		private MenuItem viewMenu;
		/// <summary>
		/// Its check mark stands for "panel visible"; ShowThyristorCtrlSettingsPanel reads it to
		/// choose between showing and hiding the panel.
		/// </summary>
		private MenuItem settingsMenu;
		private MenuItem helpMenu;
		private MenuItem contentsMenu;
		// Object providing components with various string resources.
		private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;
		// Object providing components with various identifiers.
		private RaltaLia.Windows.Forms.LVIdPropertyProvider idProvider;
		/// <summary>
		/// Starts disabled; OnSettingsChanged enables it only when the changed ControlInput or
		/// OnTimeControl value is not Manual.
		/// </summary>
		private MenuItem viewRefreshMenu;
		/// <summary>
		/// Its Checked state tracks whether the timer runs, and ProcessCommand reads it to toggle
		/// continuous refresh.
		/// </summary>
		private MenuItem viewContinuousRefreshMenu;
		#endregion
		/// <summary>
		/// Holds the serial-number label and the connection-state label.
		/// </summary>
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSerialNumber;
		/// <summary>
		/// Docked at the bottom with a height of 190 and holds only the graphic panel.
		/// </summary>
		private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanelMeters;
		/// <summary>
		/// Fills the space above the meters and holds the settings panel on the right and the
		/// diagram as its document.
		/// </summary>
		private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;
		/// <summary>
		/// Separator after Settings in the View menu; menuItem4 is the one before Refresh.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// Zoom-In (Ctrl+Ins) and Zoom-Out (Ctrl+Del) go to the diagram panel through
		/// ProcessCommand.
		/// </summary>
		private System.Windows.Forms.MenuItem menuZoomIn;
		private System.Windows.Forms.MenuItem menuZoomOut;
		private System.Windows.Forms.MenuItem menuItem4;
		/// <summary>
		/// Shows connected in black or unconnected in red, as set by SetModule9063Index and
		/// SetConnectionState.
		/// </summary>
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelConnectState;
		/// <summary>
		/// Serial number of the module this window shows; SetConnectionState ignores reports for
		/// any other serial number.
		/// </summary>
		private string serialNumber = "";
		// Flags for SetWindowPos: no size, no move, show window.
		private const uint SWP_NOSIZE_NOMOVE_SHOWWINDOW = 0x0043;
		#region General methods
		/// <summary>
		/// Initializes the new instance of the window.
		/// </summary>
		/// <param name="hParent">Handle to the parent window.</param>
		public CalsaRenModuleForm(IntPtr hParent)
		{
			// Must run first: it creates languageProvider, mainMenu and dockPanelMeters, which the
			// next steps use.
			InitializeComponent();

			// The settings object must exist before the handlers below can be attached to its
			// entries.
			this.settings = new CalsaRenSettings();
			// Associate the language provider object with this instance.
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, this.languageProvider);

			// Enable events for the main menu.
			this.mainMenu.EnableItemEvents();
			// Only these five keys are wired to OnSettingsChanged here; a change to another key,
			// for example CtrlModeSinglePhase, does not by itself call it from this form.
			this.settings["ThyristorType"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
			this.settings["StartStop"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
			this.settings["ControlInput"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
			this.settings["OnTimeControl"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
			this.settings["CommandInput"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
			// Calls the base class version; the override below runs later, from OnLoad.
			base.Initialize();

			// Declare the parent window of this window.
			Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, hParent);

			// Build the session page form objects (must be called after InitializeComponent).
			this.thyristorCtrlGraphic = new CalsaRenGraphicPanel();
			// Restricts the graphic panel to the document area, then shows it in the meters dock
			// panel rather than in the main one.
			this.thyristorCtrlGraphic.DockAreas = DockAreas.Document;
			this.thyristorCtrlGraphic.Show(dockPanelMeters, DockState.Document);
			// Build the timer object for continuous refresh.
			this.timerRefresh = new System.Timers.Timer();
			// With a 500 ms interval, continuous refresh writes "Refresh" twice a second.
			this.timerRefresh.Interval = 500;
			this.timerRefresh.Elapsed += new ElapsedEventHandler(this.OnRefreshTick);

			// These handlers change the window's z-order each time it gains or loses activation.
			this.Activated += new EventHandler(CalsaRenModuleForm_Activated);
			this.Deactivate += new EventHandler(CalsaRenModuleForm_Deactivate);
		} // end CalsaRenModuleForm
		
		/// <summary> 
		/// Translates the displayed items of the form.
		/// </summary>
		/// <param name="language">Language code  to display language.</param>
		public void Translate(string language)
		{
			// Setting Strings.Culture makes every Strings.* lookup return text in the new
			// language; CreateSpecificCulture turns a neutral code such as "fr" into a specific
			// culture.
			Strings.Culture = CultureInfo.CreateSpecificCulture(language);
			LVLanguage.SetLanguage(language);
		} // end Translate

		/// <summary>
		/// Called when the module have to translate itself.
		/// </summary>
		/// <param name="sender"><see cref="System.Object"/> that raised this event.</param>
		/// <param name="e">Contains data about the event that is being raised.</param>
		public override void OnTranslate(object sender, System.EventArgs e)
		{
			// After the base translation, the caption is set from key LKEY_102 of the Strings
			// resources, through a thread-safe helper.
			base.OnTranslate(sender, e);
			Type t = typeof(Strings);

			//Translate the components name that are not in the resource file
			RaltaLia.Windows.Forms.LVThreadSafe.SetPropertyFromResKey(this, t, "LKEY_102", "Text", null);
            // The help texts of the settings are rebuilt so they follow the new culture.
            settings.UpdateHelp();
		} // end OnTranslate

		/// <summary>
		/// Returns the resource manager for this component.
		/// </summary>
		/// <returns>The resource manager for this component.</returns>
		public ResourceManager GetRessMgr()
		{
			// The translated resources are looked up for the assembly that holds this form.
			return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
		} // end GetRessMgr
      
		/// <summary>
		/// Gives a reference of the thyristorCtrl settings panel.
		/// </summary>
		public CalsaRenSettingsPanel ThyristorCtrlSettingsPanel {get {return	this.settingsPanel;}}
		
		/// <summary>
		/// Gives a reference of the thyristorCtrl configuration objects.
		/// </summary>
		public CalsaRenSettings SettingsThyristor {get {return this.settings;}}
		
		/// <summary>
		/// Gives a reference of the thyristorCtrl graphic panel.
		/// </summary>
		public CalsaRenGraphicPanel ThyristorCtrlGraphicPanel { get { return this.thyristorCtrlGraphic; } }

        /// <summary>
        /// Gives a reference of the connections form.
        /// </summary>
        public CalsaRenConnectionsForm ConnectionsForm { get { return this.connectionsForm; } }

        /// <summary>
        /// Gives a reference of the diagram panel.
        /// </summary>
        public CalsaRenDiagramPanel DiagramPanel { get { return this.diagramPanel; } }
      
		/// <summary>
		/// Clears the owner window that the constructor set, by writing IntPtr.Zero into the same
		/// window slot.
		/// </summary>
		public void releaseParent()
		{
				Win32.SetWindowLong(this.Handle,Win32.GWW_HWNDPARENT, IntPtr.Zero);
		} // end releaseParent

		/// <summary>
		/// List all the instruments settings needed to perform the record.
		/// </summary>
		/// <param name="instrument">Receives the type name of the instrument.</param>
		/// <param name="instrumentName">Receives the display name of the instrument.</param>
		/// <param name="setting">Data recorded. Must contain a list of <see cref="RaltaLia.LVRecordSetting"/>.</param>
		public void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting)
		{
			// Builds the header list for a record; GetTableData must keep the same conditions and
			// order, so that value n belongs to column n.
			LVRecordSetting recordSetting;
			LVEmsThyristor.FunctionType function = (LVEmsThyristor.FunctionType)this.settings["ThyristorType"].Value;
			LVEmsThyristor.CtrlModeSinglePhase ctrlMode1Ph = (LVEmsThyristor.CtrlModeSinglePhase)this.settings["CtrlModeSinglePhase"].Value;
			LVEmsThyristor.CtrlModeThreePhase ctrlMode3Ph = (LVEmsThyristor.CtrlModeThreePhase)this.settings["CtrlModeThreePhase"].Value;
			LVEmsThyristor.ControlInputEnum controlInput = (LVEmsThyristor.ControlInputEnum)this.settings["ControlInput"].Value;
			LVEmsThyristor.OnTimeControlEnum onTimeControl = (LVEmsThyristor.OnTimeControlEnum)this.settings["OnTimeControl"].Value;
			// The instrument name is the runtime type name of the application object, and each
			// column carries it.
			instrument = CalsaRen.GetApp().GetType().Name;
			instrumentName = Strings.LKEY_120;
			// The caller's list is emptied, so every call rebuilds the headers from scratch.
			setting.Clear();
			//meter
			if (this.thyristorCtrlGraphic.Meter.Visible)
			{
				// When the meter is visible it gives the only leading column, named "MeterName:
				// Description" and using the meter's current unit; the firing-angle and duty-cycle
				// columns are then skipped.
				recordSetting = new LVRecordSetting(instrument, this.thyristorCtrlGraphic.Meter.MeterName + ": " + this.thyristorCtrlGraphic.Meter.Description, 
						this.thyristorCtrlGraphic.Meter.Modes.CurrentUnits.CurrentSingleUnit, "");
				setting.Add(recordSetting);
			}
			//FiringAngle
			else
			{
				// Firing-angle functions: the three active-power functions, arc cosine in
				// LowVoltage mode, and three-phase full-conduction in ByTime mode. Example:
				// AcArcCosine with LowVoltage and Manual control input adds a "°" column.
				if (function == LVEmsThyristor.FunctionType.Ac1ActivePower ||
					function == LVEmsThyristor.FunctionType.Ac2ActivePower ||
					function == LVEmsThyristor.FunctionType.Ac3ActivePower ||
					(function == LVEmsThyristor.FunctionType.AcArcCosine && ctrlMode1Ph == LVEmsThyristor.CtrlModeSinglePhase.LowVoltage) ||
					(function == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime && ctrlMode3Ph == LVEmsThyristor.CtrlModeThreePhase.ByTime))
				{
					// The firing-angle column exists only when the control input is Manual; for
					// other inputs no column is added.
					if (controlInput == LVEmsThyristor.ControlInputEnum.Manual)
					{ 

						recordSetting = new LVRecordSetting(instrument, Strings.DataFiringAngle, "°", "");
						setting.Add(recordSetting);
					}
				}
				//On Time (%)
				if (function == LVEmsThyristor.FunctionType.AcArcCosine && ctrlMode1Ph != LVEmsThyristor.CtrlModeSinglePhase.LowVoltage ||
					(function == LVEmsThyristor.FunctionType.AcArcCosine && ctrlMode1Ph != LVEmsThyristor.CtrlModeSinglePhase.LowVoltage ||					
					 function == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime && ctrlMode3Ph != LVEmsThyristor.CtrlModeThreePhase.ByTime))
				{
					// The duty cycle column appears only when on-time control is set to Manual.
					// Its value is taken from OnTimeInCycles in GetTableData.
					if (onTimeControl == LVEmsThyristor.OnTimeControlEnum.Manual)
					{
						// The test above comes down to arc cosine outside LowVoltage, or full
						// conduction outside ByTime, which is the opposite of the firing-angle
						// case for those two functions.
						recordSetting = new LVRecordSetting(instrument, Strings.DataDutyCycle, "%", "");
						setting.Add(recordSetting);
					}
				}
			}
			//Start Time
			if (this.settings["StartTime"].Visible) 
			{
				// From here each optional column is added only when its setting is Visible, in a
				// fixed order, with the unit as the third argument.
				recordSetting = new LVRecordSetting(instrument, this.settings["StartTime"].DisplayName, "s", "");
				setting.Add(recordSetting);
			}
			//Stop Time
			if (this.settings["StopTime"].Visible) 
			{
				recordSetting = new LVRecordSetting(instrument, this.settings["StopTime"].DisplayName, "s", "");
				setting.Add(recordSetting);
			}
			//Command
			if (this.settings["Command"].Visible) 
			{
				recordSetting = new LVRecordSetting(instrument, this.settings["Command"].DisplayName, "%", "");
				setting.Add(recordSetting);
			}
			//Kp
			if (this.settings["Kp"].Visible) 
			{
				// Kp and Ki have no unit, so an empty string is passed.
				recordSetting = new LVRecordSetting(instrument, this.settings["Kp"].DisplayName, "", "");
				setting.Add(recordSetting);
			}
			//Ki
			if (this.settings["Ki"].Visible) 
			{
				recordSetting = new LVRecordSetting(instrument, this.settings["Ki"].DisplayName, "", "");
				setting.Add(recordSetting);
			}
			//Cut-off Freq 
			if (this.settings["CutOffFreq"].Visible) 
			{
				recordSetting = new LVRecordSetting(instrument, this.settings["CutOffFreq"].DisplayName, "Hz", "");
				setting.Add(recordSetting);
			}
			//Period (Cycles)
			if (this.settings["PeriodInCycles"].Visible) 
			{
				// Periods and on-times counted in cycles have no unit; the ones in seconds use
				// "s".
				recordSetting = new LVRecordSetting(instrument, this.settings["PeriodInCycles"].DisplayName, "", "");
				setting.Add(recordSetting);
			}
			//On Time (Cycles)
			if (this.settings["OnTimeInCycles"].Visible) 
			{
				recordSetting = new LVRecordSetting(instrument, this.settings["OnTimeInCycles"].DisplayName, "", "");
				setting.Add(recordSetting);
			}
			//Period (s)
			if (this.settings["PeriodInS"].Visible) 
			{
				recordSetting = new LVRecordSetting(instrument, this.settings["PeriodInS"].DisplayName, "s", "");
				setting.Add(recordSetting);
			}
			//On Time (s)
			if (this.settings["OnTimeInS"].Visible) 
			{
				recordSetting = new LVRecordSetting(instrument, this.settings["OnTimeInS"].DisplayName, "s", "");
				setting.Add(recordSetting);
			}
			//Motor Full Load Amps
			if (this.settings["MotorFullLoadAmps"].Visible) 
			{
				// Motor full-load current uses the unit "A".
				recordSetting = new LVRecordSetting(instrument, this.settings["MotorFullLoadAmps"].DisplayName, "A", "");
				setting.Add(recordSetting);
			}
			//TStart
			if (this.settings["TStart"].Visible) 
			{
				recordSetting = new LVRecordSetting(instrument, this.settings["TStart"].DisplayName, "s", "");
				setting.Add(recordSetting);
			}
		} // end GetTableSetting
		
		/// <summary>
		/// Get all the data to perform the record.
		/// </summary>
		/// <param name="data">Data recorded. Must contain a list of <see cref="RaltaLia.LVRecordData"/>.</param>
		public void GetTableData(ref ArrayList data)
		{
			// The same five settings are read as in GetTableSetting, so both methods reach the
			// same branch.
			LVEmsThyristor.FunctionType function = (LVEmsThyristor.FunctionType)this.settings["ThyristorType"].Value;
			LVEmsThyristor.CtrlModeSinglePhase ctrlMode1Ph = (LVEmsThyristor.CtrlModeSinglePhase)this.settings["CtrlModeSinglePhase"].Value;
			LVEmsThyristor.CtrlModeThreePhase ctrlMode3Ph = (LVEmsThyristor.CtrlModeThreePhase)this.settings["CtrlModeThreePhase"].Value;
			LVEmsThyristor.ControlInputEnum controlInput = (LVEmsThyristor.ControlInputEnum)this.settings["ControlInput"].Value;
			LVEmsThyristor.OnTimeControlEnum onTimeControl = (LVEmsThyristor.OnTimeControlEnum)this.settings["OnTimeControl"].Value;
			// Emptied first, so the list holds only this snapshot.
			data.Clear();
			//meter
			if (this.thyristorCtrlGraphic.Meter.Visible)
			{
				RaltaLia.Windows.Forms.Meter meter = this.thyristorCtrlGraphic.Meter;
				string precision = meter.Precision;
				// The meter value is formatted with the meter's own precision string and then
				// parsed back to a float by AddRecord. Example: a precision of "0.00" turns
				// 3.14159 into "3.14", which is stored as 3.14.
				AddRecord(ref data, meter.MeterName + ": " + meter.Description, meter.Value.ToString(precision));
			}
			//FiringAngle
			else
			{
				if (function == LVEmsThyristor.FunctionType.Ac1ActivePower ||
					function == LVEmsThyristor.FunctionType.Ac2ActivePower ||
					function == LVEmsThyristor.FunctionType.Ac3ActivePower ||
					(function == LVEmsThyristor.FunctionType.AcArcCosine && ctrlMode1Ph == LVEmsThyristor.CtrlModeSinglePhase.LowVoltage) ||
					(function == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime && ctrlMode3Ph == LVEmsThyristor.CtrlModeThreePhase.ByTime))
				{
					if (controlInput == LVEmsThyristor.ControlInputEnum.Manual)
					{ 
						// Records the FiringAngle setting's value under the same name used for the
						// firing-angle header.
						AddRecord(ref data, Strings.DataFiringAngle, this.settings["FiringAngle"].Value.ToString());
					}
				}
				//On Time (%)
				if (function == LVEmsThyristor.FunctionType.AcArcCosine && ctrlMode1Ph != LVEmsThyristor.CtrlModeSinglePhase.LowVoltage ||
					(function == LVEmsThyristor.FunctionType.AcArcCosine && ctrlMode1Ph != LVEmsThyristor.CtrlModeSinglePhase.LowVoltage ||					
					function == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime && ctrlMode3Ph != LVEmsThyristor.CtrlModeThreePhase.ByTime))
				{
					if (onTimeControl == LVEmsThyristor.OnTimeControlEnum.Manual)
					{
						AddRecord(ref data, Strings.DataDutyCycle, this.settings["OnTimeInCycles"].Value.ToString());
					}
				}
			}
			//Start Time
			if (this.settings["StartTime"].Visible) 
			{
				// Each value is turned into text with ToString, then AddRecord converts it; text
				// that cannot be parsed is recorded as 0.
				AddRecord(ref data, this.settings["StartTime"].DisplayName, this.settings["StartTime"].Value.ToString());
			}
			//Stop Time
			if (this.settings["StopTime"].Visible) 
			{
				AddRecord(ref data, this.settings["StopTime"].DisplayName, this.settings["StopTime"].Value.ToString());
			}
			//Command
			if (this.settings["Command"].Visible) 
			{
				AddRecord(ref data, this.settings["Command"].DisplayName, this.settings["Command"].Value.ToString());
			}
			//Kp
			if (this.settings["Kp"].Visible) 
			{
				AddRecord(ref data, this.settings["Kp"].DisplayName, this.settings["Kp"].Value.ToString());
			}
			//Ki
			if (this.settings["Ki"].Visible) 
			{
				AddRecord(ref data, this.settings["Ki"].DisplayName, this.settings["Ki"].Value.ToString());
			}
			//Cut-off Freq 
			if (this.settings["CutOffFreq"].Visible) 
			{
				AddRecord(ref data, this.settings["CutOffFreq"].DisplayName, this.settings["CutOffFreq"].Value.ToString());
			}
			//Period (Cycles)
			if (this.settings["PeriodInCycles"].Visible) 
			{
				AddRecord(ref data, this.settings["PeriodInCycles"].DisplayName, this.settings["PeriodInCycles"].Value.ToString());
			}
			//On Time (Cycles)
			if (this.settings["OnTimeInCycles"].Visible) 
			{
				AddRecord(ref data, this.settings["OnTimeInCycles"].DisplayName, this.settings["OnTimeInCycles"].Value.ToString());
			}
			//Period (s)
			if (this.settings["PeriodInS"].Visible) 
			{
				AddRecord(ref data, this.settings["PeriodInS"].DisplayName, this.settings["PeriodInS"].Value.ToString());
			}
			//On Time (s)
			if (this.settings["OnTimeInS"].Visible) 
			{
				AddRecord(ref data, this.settings["OnTimeInS"].DisplayName, this.settings["OnTimeInS"].Value.ToString());
			}
			//Motor Full Load Amps
			if (this.settings["MotorFullLoadAmps"].Visible) 
			{
				AddRecord(ref data, this.settings["MotorFullLoadAmps"].DisplayName, this.settings["MotorFullLoadAmps"].Value.ToString());
			}
			//TStart
			if (this.settings["TStart"].Visible) 
			{
				AddRecord(ref data, this.settings["TStart"].DisplayName, this.settings["TStart"].Value.ToString());
			}
		} // end GetTableData
		
		/// <summary>
		/// Updates the meters with the given data.
		/// </summary>
		public void UpdateData(float[] data)
		{
			// Passes the sample array to the graphic panel without changing it.
			this.thyristorCtrlGraphic.SetMeterData(data);
		} // end UpdateData
		
		/// <summary> 
		/// Gives the clicked id of the meter.
		/// </summary>
		/// <param name="id">Clicked id.</param>
		public void OnMeterToolbarButton(string id)
		{
			// Toolbar ids use the same strings as the menu ids, for example "View.Refresh", so one
			// dispatcher serves both.
			ProcessCommand(id);
		}//end OnMeterToolbarButton

		public void StopThyristor()
		{
			// Writes OFF to StartStop, the key the constructor subscribed to OnSettingsChanged.
			this.settings["StartStop"].Value = RaltaLia.Settings.StartStopStatus.OFF;
		} // end StopThyristor

		/// <summary>
		/// Sets the default network.
		/// </summary>
		/// <param name="network">Current network.</param>
		public void SetACNetwork(LVEmsGlobal.ACNetwork network)
		{
			// Get the setting object.
			CalsaRenSettings settings = ((CalsaRenModuleForm)CalsaRen.GetApp().MainForm).SettingsThyristor;

			// Set default values based on format (60Hz or 50Hz).
			if (network == LVEmsGlobal.ACNetwork.Net240Vac60Hz || network == LVEmsGlobal.ACNetwork.Net208Vac60Hz)
          	{
				// For the two 60 Hz networks the upper limit of CutOffFreq is 180; for every other
				// network it is 150.
				settings["CutOffFreq"].Up = 180;				
			}
			else
			{
				settings["CutOffFreq"].Up = 150;
			}
			// Update the default values
			settings.SetACNetwork(network);
			// Repaints the form after the network defaults change.
			this.Refresh();

		} // end SetACNetwork

		public void SetModule9063Index(int index)
		{
			// Get the setting object.
			CalsaRenSettings settings = ((CalsaRenModuleForm)CalsaRen.GetApp().MainForm).SettingsThyristor;
			LVModule module = CalsaRen.GetApp().Module;
			// Gets the controller for this index; its serial number then identifies this window in
			// SetConnectionState.
			IEmsDaiController ems = (IEmsDaiController)module.AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), index);
			this.module9063Index = index;
			this.serialNumber = ems.GetModuleSerialNumber();
			// Until this runs, serialNumber is empty, so SetConnectionState matches only an empty
			// serial number.
			this.toolStripStatusLabelSerialNumber.Text = Strings.SerialNumberPrefix + this.serialNumber;
			this.toolStripStatusLabelConnectState.Text = Strings.StateConnected;
			this.toolStripStatusLabelConnectState.ForeColor = Color.Black;
			// The index is passed on to the settings and the graphic panel so they use the same
			// module.
			settings.SetModule9063Index(this.module9063Index);
			this.thyristorCtrlGraphic.SetModule9063Index(this.module9063Index);
		} // end SetModule9063Index

		public void SetConnectionState(string sn, LVEmsGlobal.ConnectionState state)
		{
			// Can be called from a non-GUI thread: it calls itself again through Invoke, which
			// waits until the GUI thread has run it.
			if (this.InvokeRequired)
			{
				SetConnectionStateThreadSafe SetConnectionStateDelegate = new SetConnectionStateThreadSafe(SetConnectionState);
				//Invoke the delegate on the GUI thread.
				Invoke(SetConnectionStateDelegate, sn, state);
				return;
			}
			// Reports for other modules are ignored; the state is stored only for this window's
			// serial number.
			if (this.serialNumber == sn)
			{
				this.connectionState = state;
				// Only Connected gives the black label; every other state shows unconnected in
				// red.
				if (state == LVEmsGlobal.ConnectionState.Connected)
				{
					this.toolStripStatusLabelConnectState.Text = Strings.StateConnected;
					this.toolStripStatusLabelConnectState.ForeColor = Color.Black;
				}
				else
				{
					this.toolStripStatusLabelConnectState.Text = Strings.StateUnconnected;
					this.toolStripStatusLabelConnectState.ForeColor = Color.Red;
				}

			}
		}
		/// <summary>
		/// Delegate used to send SetConnectionState to the GUI thread.
		/// </summary>
		public delegate void SetConnectionStateThreadSafe(string sn, LVEmsGlobal.ConnectionState state);
		/// <summary>
		/// Read from another thread, it goes through Invoke, whose object result is cast back to
		/// the state type.
		/// </summary>
		public LVEmsGlobal.ConnectionState GetConnectionState()
		{
			if (this.InvokeRequired)
			{
				GetConnectionStateThreadSafe GetConnectionStateDelegate = new GetConnectionStateThreadSafe(GetConnectionState);
				//Invoke the delegate on the GUI thread.
				return (LVEmsGlobal.ConnectionState)Invoke(GetConnectionStateDelegate);
			}
			else
			{
				return this.connectionState;
			}
		}
		/// <summary>
		/// Delegate used to send GetConnectionState to the GUI thread.
		/// </summary>
		public delegate LVEmsGlobal.ConnectionState GetConnectionStateThreadSafe();

		public void ReconnectThyristor()
		{
			// FctChanged is set before StartStop is written OFF, so it is already set when the OFF
			// change is handled.
			this.SettingsThyristor.FctChanged = true;
			settings["StartStop"].Value = RaltaLia.Settings.StartStopStatus.OFF;

		} // end ReconnectThyristor

		/// <summary>
		/// Sets the available packages when switching modules.
		/// </summary>
		/// <param name="packages9063">Packages available for the 9063 module.</param>
		/// <param name="packages8960">Packages available for the 8960 module.</param>
		public void AvailablePackages(int[] packages9063, int packages8960)
		{
			// Hands the 9063 package list to the settings object.
			this.SettingsThyristor.SetPackages(packages9063);
		} // end AvailablePackages

		public void RaiseError(LVEmsGlobal.ErrorType error)
		{
		} // end RaiseError
		#endregion
		#region Deconstruct
		// This method deconstruct the instance of the component even if it wasn't called by the user explicitly.
		protected override void Dispose( bool disposing )
		{

			// The designer container is disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		} // end Dispose
		#endregion
		#region Settings, Initialization and Events
		/// <summary>
		/// Called when a setting is changed.
		/// </summary>
		protected void OnSettingsChanged(object sender, EventArgs args)
		{
			// Handles the five keys wired in the constructor; every case ends by re-checking the
			// refresh state in SelectStartOrStopMeter.
			switch (((SettingEventArgs)args).Setting.Name)
			{
				case "ThyristorType":
					SelectStartOrStopMeter();
					break;
				case "StartStop":
					SelectStartOrStopMeter();
					break;
				case "ControlInput":
					// Manual control input disables Refresh and Continuous Refresh, and any other
					// input enables them. The OnTimeControl case writes the same two flags, so
					// whichever of the two changed last decides.
					if ((LVEmsThyristor.ControlInputEnum)((SettingEventArgs)args).Setting.Value == LVEmsThyristor.ControlInputEnum.Manual)
					{ 
						this.viewRefreshMenu.Enabled = false;
						this.viewContinuousRefreshMenu.Enabled = false;
					}
					else
					{ 
						this.viewRefreshMenu.Enabled = true;
						this.viewContinuousRefreshMenu.Enabled = true;
					}
					SelectStartOrStopMeter();
					break;
				case "OnTimeControl":
					// Same rule for on-time control: Manual disables both refresh menus and any
					// other value enables them.
					if ((LVEmsThyristor.OnTimeControlEnum)((SettingEventArgs)args).Setting.Value == LVEmsThyristor.OnTimeControlEnum.Manual)
					{ 
						this.viewRefreshMenu.Enabled = false;
						this.viewContinuousRefreshMenu.Enabled = false;
					}
					else
					{ 
						this.viewRefreshMenu.Enabled = true;
						this.viewContinuousRefreshMenu.Enabled = true;
					}
					SelectStartOrStopMeter();
					break;
				case "CommandInput":
					SelectStartOrStopMeter();
					break;
			}
		} // end OnSettingsChanged
		
		/// <summary>
		/// Initializes all of the form's settings.
		/// </summary>
		protected override void Initialize()
		{
			// Builds the settings panel; it runs from OnLoad after OpenThyristors, using whatever
			// module9063Index is stored at that time.
			CalsaRenSettings settings = ((CalsaRenModuleForm)CalsaRen.GetApp().MainForm).SettingsThyristor;
			// Create settings panels. Do not change the order.
			// Get the IEmsDaiController.
			LVModule module = CalsaRen.GetApp().Module;
			IEmsDaiController ems = (IEmsDaiController)module.AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), this.module9063Index);
			this.settingsPanel = new CalsaRenSettingsPanel();
			// The panel shows the serial number read from the same controller.
			this.settingsPanel.SetSerialNumber(ems.GetModuleSerialNumber());
			this.settingsPanel.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
			// The grid is filled from the shared settings before the panel is shown.
			this.settingsPanel.InitGrid(settings);
			this.settingsPanel.Show(this.dockPanel, DockState.DockRight);
			// Widens the right dock area, where the settings panel was just placed.
			this.dockPanel.DockRightPortion = 380;
			// Makes the graphic panel the active content again after the settings panel is shown.
			this.thyristorCtrlGraphic.Activate();
		} // end Initialize

		#endregion
		#region Windows forms events
		
		/// <summary>
		/// Called when an item is selected from the main menu.
		/// </summary>
		protected override void OnMenuItemClick(object sender, EventArgs e)
		{
			// Get the id of the selected menu.
			string menuId = ((LVModuleMenuEventArgs)e).Id;
			// The id comes from idProvider, for example "View.ZoomIn".
			this.ProcessCommand(menuId);
		} // end OnMenuItemClick

		protected override void OnMenuPopUp(object sender, EventArgs e)
		{
			// Get the id of the popped menu.
			string menuId = ((LVModuleMenuEventArgs)e).Id;
			switch (menuId)
			{
				case "View":
					// Each time View opens, the check is refreshed from the panel's IsHidden
					// state; ShowThyristorCtrlSettingsPanel depends on this check being current.
					this.settingsMenu.Checked = !this.ThyristorCtrlSettingsPanel.IsHidden;
					break;
			}
		} // end OnMenuPopUp

		/// <summary>
		/// Called when closing the window.
		/// </summary>
		private void OnClosing(object sender, CancelEventArgs e)
		{	
			// Shutdown order: activate and focus the parent window, turn StartStop OFF, save all
			// settings, stop refresh, then close the thyristors.
			CalsaRenSettings settings = ((CalsaRenModuleForm)CalsaRen.GetApp().MainForm).SettingsThyristor;
			LVModule module = CalsaRen.GetApp().Module;
			IFactory factory = module.AcqFactory;
			this.moduleEms = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), this.module9063Index);
			IntPtr ptr = CalsaRen.GetApp().GetWndParent();
			// Activation and focus go to the parent window returned by the application.
			Win32.SetActiveWindow(ptr.ToInt32());
			Win32.SetFocus(CalsaRen.GetApp().GetWndParent().ToInt32());
			// Closes controllers.
			settings["StartStop"].Value = RaltaLia.Settings.StartStopStatus.OFF;
			// Saves the settings after StartStop is OFF, so the saved state is stopped.
			settings.WriteAllSettings();
			// Continuous refresh ends with the window, so no refresh reaches the closed controllers.
			StopContinuousRefresh();
			this.moduleEms.CloseThyristors();
		} // end OnClosing
		
		/// <summary>
		/// Called when the window is shown for the first time.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			// Order on load: get the controller, dock the diagram, open the thyristors, build the
			// settings panel, then create the connections form.
			LVModule module = CalsaRen.GetApp().Module;
			IFactory factory = module.AcqFactory;
			this.moduleEms = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), this.module9063Index);
			this.diagramPanel = new CalsaRenDiagramPanel();
			this.diagramPanel.DockAreas = DockAreas.Document;
			this.diagramPanel.Show(this.dockPanel, DockState.Document);

			// EMS modules.
			this.moduleEms.OpenThyristors();
			this.Initialize();
			this.connectionsForm = new CalsaRenConnectionsForm();
		} // end OnLoad
		/// <summary>
		/// Runs on a timer thread every 500 ms while continuous refresh is on; it does the same
		/// write as a single refresh.
		/// </summary>
		private void OnRefreshTick(object sender, EventArgs e)
		{
			this.settings.WriteSetting("Refresh");
		}
		#endregion
		#region Misc methods

		#region Form's subroutines
		
		/// <summary>
		/// Processes the commands from the toolbar and meter menus.
		/// </summary>
		/// <param name="id">The command of the toolbar or meter menu.</param>
		private void ProcessCommand(string id)
		{
			// Unknown ids are written to the trace output and otherwise ignored.
			switch(id)
			{
					// File
				case "File.Close":
					// Close raises Closing, so OnClosing performs the shutdown steps.
					this.Close();
					break;
					// View
				case "View.Settings":
					// Show the settings panel.
					this.ShowThyristorCtrlSettingsPanel();
					break;
				case "View.ZoomIn":
					// The zoom calls go to diagramPanel, which OnLoad creates.
					this.diagramPanel.ZoomIn();
					break;
				case "View.ZoomOut":
					this.diagramPanel.ZoomOut();
					break;
				case "View.Refresh":
					// A single refresh first ends continuous refresh, then writes "Refresh" once.
					StopContinuousRefresh();

					settings.WriteSetting("Refresh");
					break;
				case "View.ContinuousRefresh":
					// Toggles the timer according to the menu check, which
					// Start/StopContinuousRefresh keep in step with it.
					if(viewContinuousRefreshMenu.Checked)
					{
						StopContinuousRefresh();
					}
					else
					{
						StartContinuousRefresh();
					}
					break;
					// Help
				case "Help.Contents":
					// Help only shows an information message box with the Strings resources.
					MessageBox.Show(Strings.LKEY_131,Strings.LKEY_130 ,MessageBoxButtons.OK, MessageBoxIcon.Information);
					break;
				default:
					Trace.WriteLine("OnMenuItemClick - Id de menu invalide : " + id);
					break;
			}
		} // end ProcessCommand
		
		/// <summary>
		/// Shows the Thyristor Control's settings panel.
		/// </summary>
		private void ShowThyristorCtrlSettingsPanel()
		{
			// An unchecked menu means the panel is not visible, so it is shown (or created when
			// null); a checked menu hides it.
			if (this.settingsMenu.Checked == false) 
			{
				if ((this.settingsPanel == null)) 
				{
					this.settingsPanel = new CalsaRenSettingsPanel();
				}
				else 
				{
					this.settingsPanel.Show();
				}
			}
			else 
			{
				// Hidden, not disposed, so Show can bring back the same panel.
				this.settingsPanel.Hide();
			}
		} // end ShowThyristorCtrlSettingsPanel
		
		/// <summary>
		/// Checks both the menu item and the graphic's button, then starts the timer; Stop reverses
		/// these in the opposite order.
		/// </summary>
		private void StartContinuousRefresh()
		{
			this.viewContinuousRefreshMenu.Checked = true;
			this.thyristorCtrlGraphic.ContRefreshButton.Checked = true;
			this.timerRefresh.Start();

		} // end StartContinuousRefresh

		private void StopContinuousRefresh()
		{
			// The timer is stopped before the check marks are cleared.
			this.timerRefresh.Stop();
			this.viewContinuousRefreshMenu.Checked = false;
			this.thyristorCtrlGraphic.ContRefreshButton.Checked = false;
		} // end StopContinuousRefresh

		/// <summary>
		/// Add a record to the table of record.
		/// </summary>
		/// <param name="data">Table of record.</param>
		/// <param name="text">Name of the data recorded.</param>
		/// <param name="obj">Value of the data recorded.</param>
		private void AddRecord(ref ArrayList data, string text, string obj)
		{
			// Each record carries the application's type name as its instrument.
			string instrument = CalsaRen.GetApp().GetType().Name;
			float value;
			try 
			{
				// Text that cannot be parsed as a float throws, and the catch stores 0. Example:
				// "12" gives 12, and an empty string gives 0.
				value = Convert.ToSingle(obj);
			}
			catch 
			{
				value = 0;
			}
			LVRecordData recordData = new LVRecordData(instrument, text, value);
			data.Add(recordData);
		} // end AddRecord
		/// <summary>
		/// Decision table for continuous refresh, built from the current settings rather than from
		/// the value that just changed; OnTimeControl is not read here.
		/// </summary>
		private void SelectStartOrStopMeter()
		{
			LVEmsThyristor.FunctionType function = (LVEmsThyristor.FunctionType)this.settings["ThyristorType"].Value;	
			StartStopStatus startStop = (StartStopStatus)this.settings["StartStop"].Value;
			LVEmsThyristor.ControlInputEnum controlInput = (LVEmsThyristor.ControlInputEnum)this.settings["ControlInput"].Value;

			LVEmsThyristor.CtrlModeSinglePhase ctrlMode1Ph = (LVEmsThyristor.CtrlModeSinglePhase)this.settings["CtrlModeSinglePhase"].Value;
			LVEmsThyristor.CtrlModeThreePhase ctrlMode3Ph = (LVEmsThyristor.CtrlModeThreePhase)this.settings["CtrlModeThreePhase"].Value;
			// The chopper and motor pack functions always refresh continuously, whether the
			// thyristors are started or stopped.
			if (function == LVEmsThyristor.FunctionType.DcChopperControl)
			{
				StartContinuousRefresh();
			}
			else 
				if (function == LVEmsThyristor.FunctionType.AcMotorFullServicePack)
			{
				StartContinuousRefresh();
			}
			else
			if (startStop == StartStopStatus.ON)
			{
				// While ON, the on-time functions (arc cosine outside LowVoltage, full conduction
				// outside ByTime) and MultipleDimmer always refresh.
				if (function == LVEmsThyristor.FunctionType.AcArcCosine && ctrlMode1Ph != LVEmsThyristor.CtrlModeSinglePhase.LowVoltage||
					function == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime && ctrlMode3Ph != LVEmsThyristor.CtrlModeThreePhase.ByTime||
					function == LVEmsThyristor.FunctionType.MultipleDimmer)
				{
					StartContinuousRefresh();
				}
				else if (function == LVEmsThyristor.FunctionType.Ac1ActivePower ||
					function == LVEmsThyristor.FunctionType.Ac2ActivePower ||
					function == LVEmsThyristor.FunctionType.Ac3ActivePower ||
					(function == LVEmsThyristor.FunctionType.AcArcCosine && ctrlMode1Ph == LVEmsThyristor.CtrlModeSinglePhase.LowVoltage) ||
					(function == LVEmsThyristor.FunctionType.AcThreePhaseFullConductionTime && ctrlMode3Ph == LVEmsThyristor.CtrlModeThreePhase.ByTime))
				{
					// For the firing-angle functions, refresh runs only when the control input is
					// not Manual. Example: Ac2ActivePower, ON, Manual stops the timer.
					if (controlInput != LVEmsThyristor.ControlInputEnum.Manual)
					{
						StartContinuousRefresh();
					}
					else
					{
						StopContinuousRefresh();
					}
				}
				else
				{
					// Any other function while ON stops refresh.
					StopContinuousRefresh();
				}
			}
			else
			{
				// StartStop OFF stops refresh for every function except the chopper and motor
				// pack, which are handled above.
				StopContinuousRefresh();
			}
		}

		#endregion
		private void CalsaRenModuleForm_Activated(object sender, EventArgs e)
		{
			// Because SWP_NOMOVE and SWP_NOSIZE are set, the 50, 50, 0, 0 position and size
			// arguments are ignored; only the topmost state changes.
			Win32.SetWindowPos((uint)this.Handle, Win32.HWND_NOTOPMOST, 50, 50, 0, 0, SWP_NOSIZE_NOMOVE_SHOWWINDOW);
		}

		private void CalsaRenModuleForm_Deactivate(object sender, EventArgs e)
		{
			// Making the window topmost and then non-topmost raises it in the z-order without
			// leaving it topmost.
			Win32.SetWindowPos((uint)this.Handle, Win32.HWND_TOPMOST, 50, 50, 0, 0, SWP_NOSIZE_NOMOVE_SHOWWINDOW);
			Win32.SetWindowPos((uint)this.Handle, Win32.HWND_NOTOPMOST, 50, 50, 0, 0, SWP_NOSIZE_NOMOVE_SHOWWINDOW);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin2 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin2 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient4 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient8 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient9 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient5 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient10 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient11 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient12 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient6 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient13 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient14 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalsaRenModuleForm));
            this.mainMenu = new RaltaLia.Windows.Forms.LVModuleMenu();
            this.idProvider = new RaltaLia.Windows.Forms.LVIdPropertyProvider(this.components);
            this.fileCloseMenu = new System.Windows.Forms.MenuItem();
            this.settingsMenu = new System.Windows.Forms.MenuItem();
            this.contentsMenu = new System.Windows.Forms.MenuItem();
            this.viewMenu = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuZoomIn = new System.Windows.Forms.MenuItem();
            this.menuZoomOut = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.viewRefreshMenu = new System.Windows.Forms.MenuItem();
            this.viewContinuousRefreshMenu = new System.Windows.Forms.MenuItem();
            this.fileMenu = new System.Windows.Forms.MenuItem();
            this.helpMenu = new System.Windows.Forms.MenuItem();
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelSerialNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this.dockPanelMeters = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.statusStrip.SuspendLayout();
            this.toolStripStatusLabelConnectState = new System.Windows.Forms.ToolStripStatusLabel();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.IdProvider = this.idProvider;
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenu,
            this.viewMenu,
            this.helpMenu});
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.fileCloseMenu, "File.Close");
            // 
            // fileCloseMenu
            // 
            this.fileCloseMenu.Index = 0;
            this.fileCloseMenu.Text = "&Close";
            this.languageProvider.SetTranslationID(this.fileCloseMenu, "LKEY_111");
            // 
            // settingsMenu
            // 
            this.settingsMenu.Checked = true;
            this.idProvider.SetId(this.settingsMenu, "View.Settings");
            this.settingsMenu.Index = 0;
            this.settingsMenu.Text = "&Settings";
            this.languageProvider.SetTranslationID(this.settingsMenu, "LKEY_113");
            // 
            // contentsMenu
            // 
            this.idProvider.SetId(this.contentsMenu, "Help.Contents");
            this.contentsMenu.Index = 0;
            this.contentsMenu.Text = "&Contents and Index...";
            this.languageProvider.SetTranslationID(this.contentsMenu, "LKEY_115");
            // 
            // viewMenu
            // 
            this.idProvider.SetId(this.viewMenu, "View");
            this.viewMenu.Index = 1;
            this.viewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.settingsMenu,
            this.menuItem1,
            this.menuZoomIn,
            this.menuZoomOut,
            this.menuItem4,
            this.viewRefreshMenu,
            this.viewContinuousRefreshMenu});
            this.viewMenu.Text = "&View";
            this.languageProvider.SetTranslationID(this.viewMenu, "LKEY_112");
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
            // 
            // menuZoomIn
            // 
            this.idProvider.SetId(this.menuZoomIn, "View.ZoomIn");
            this.menuZoomIn.Index = 2;
            this.menuZoomIn.Shortcut = System.Windows.Forms.Shortcut.CtrlIns;
            this.menuZoomIn.Text = "Zoom-In";
            this.languageProvider.SetTranslationID(this.menuZoomIn, "MenuZoomIn");
            // 
            // menuZoomOut
            // 
            this.idProvider.SetId(this.menuZoomOut, "View.ZoomOut");
            this.menuZoomOut.Index = 3;
            this.menuZoomOut.Shortcut = System.Windows.Forms.Shortcut.CtrlDel;
            this.menuZoomOut.Text = "Zoom-Out";
            this.languageProvider.SetTranslationID(this.menuZoomOut, "MenuZoomOut");
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 4;
            this.menuItem4.Text = "-";
            // 
            // viewRefreshMenu
            // 
            this.viewRefreshMenu.Enabled = false;
            this.idProvider.SetId(this.viewRefreshMenu, "View.Refresh");
            this.viewRefreshMenu.Index = 5;
            this.viewRefreshMenu.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.viewRefreshMenu.Text = "&Refresh";
            this.languageProvider.SetTranslationID(this.viewRefreshMenu, "MenuRefresh");
            // 
            // viewContinuousRefreshMenu
            // 
            this.viewContinuousRefreshMenu.Enabled = false;
            this.idProvider.SetId(this.viewContinuousRefreshMenu, "View.ContinuousRefresh");
            this.viewContinuousRefreshMenu.Index = 6;
            this.viewContinuousRefreshMenu.Shortcut = System.Windows.Forms.Shortcut.F6;
            this.viewContinuousRefreshMenu.Text = "&Continuous Refresh";
            this.languageProvider.SetTranslationID(this.viewContinuousRefreshMenu, "MenuContinuousRefresh");
            // 
            // fileMenu
            // 
            this.fileMenu.Index = 0;
            this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileCloseMenu});
            this.fileMenu.Text = "&File";
            this.languageProvider.SetTranslationID(this.fileMenu, "LKEY_110");
            // 
            // helpMenu
            // 
            this.helpMenu.Index = 2;
            this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.contentsMenu});
            this.helpMenu.Text = "&Help";
            this.languageProvider.SetTranslationID(this.helpMenu, "LKEY_114");
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelSerialNumber,
            this.toolStripStatusLabelConnectState});
            this.statusStrip.Location = new System.Drawing.Point(0, 542);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(854, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabelSerialNumber
            // 
            this.toolStripStatusLabelSerialNumber.Name = "toolStripStatusLabelSerialNumber";
            this.toolStripStatusLabelSerialNumber.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabelSerialNumber.Text = "toolStripStatusLabel1";
            // 
            // dockPanelMeters
            // 
            this.dockPanelMeters.ActiveAutoHideContent = null;
            this.dockPanelMeters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dockPanelMeters.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockPanelMeters.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanelMeters.DockTabStatusDocument = false;
            this.dockPanelMeters.DockTabStatusToolWindow = false;
            this.dockPanelMeters.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanelMeters.Location = new System.Drawing.Point(0, 352);
            this.dockPanelMeters.Name = "dockPanelMeters";
            this.dockPanelMeters.Size = new System.Drawing.Size(854, 190);
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanelMeters.Skin = dockPanelSkin1;
            this.dockPanelMeters.TabIndex = 4;
            // 
            // dockPanel
            // 
            this.dockPanel.ActiveAutoHideContent = null;
            this.dockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanel.DockTabStatusDocument = false;
            this.dockPanel.DockTabStatusToolWindow = false;
            this.dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanel.Location = new System.Drawing.Point(0, 0);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new System.Drawing.Size(854, 352);
            dockPanelGradient4.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient4.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin2.DockStripGradient = dockPanelGradient4;
            tabGradient8.EndColor = System.Drawing.SystemColors.Control;
            tabGradient8.StartColor = System.Drawing.SystemColors.Control;
            tabGradient8.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin2.TabGradient = tabGradient8;
            dockPanelSkin2.AutoHideStripSkin = autoHideStripSkin2;
            tabGradient9.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient9.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient9.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient2.ActiveTabGradient = tabGradient9;
            dockPanelGradient5.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient5.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient2.DockStripGradient = dockPanelGradient5;
            tabGradient10.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient10.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient10.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient2.InactiveTabGradient = tabGradient10;
            dockPaneStripSkin2.DocumentGradient = dockPaneStripGradient2;
            tabGradient11.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient11.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient11.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient11.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient2.ActiveCaptionGradient = tabGradient11;
            tabGradient12.EndColor = System.Drawing.SystemColors.Control;
            tabGradient12.StartColor = System.Drawing.SystemColors.Control;
            tabGradient12.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.ActiveTabGradient = tabGradient12;
            dockPanelGradient6.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient6.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient2.DockStripGradient = dockPanelGradient6;
            tabGradient13.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient13.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient13.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient13.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.InactiveCaptionGradient = tabGradient13;
            tabGradient14.EndColor = System.Drawing.Color.Transparent;
            tabGradient14.StartColor = System.Drawing.Color.Transparent;
            tabGradient14.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient2.InactiveTabGradient = tabGradient14;
            dockPaneStripSkin2.ToolWindowGradient = dockPaneStripToolWindowGradient2;
            dockPanelSkin2.DockPaneStripSkin = dockPaneStripSkin2;
            this.dockPanel.Skin = dockPanelSkin2;
            this.dockPanel.TabIndex = 5;
            // 
            // toolStripStatusLabelConnectState
            // 
            this.toolStripStatusLabelConnectState.Name = "toolStripStatusLabelConnectState";
            this.toolStripStatusLabelConnectState.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabelConnectState.Text = "toolStripStatusLabel1";
            // 
            // CalsaRenModuleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(854, 564);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.dockPanelMeters);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.MinimumSize = new System.Drawing.Size(16, 415);
            this.Name = "CalsaRenModuleForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Thyristor Control";
            this.languageProvider.SetTranslationID(this, "LKEY_120");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		} // end InitializeComponent
		#endregion
		#endregion
	} // end CalsaRenModuleForm
} // end namespace RaltaLia.Instruments.CalsaRen
