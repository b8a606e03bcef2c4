/*
 * Runs an instrument process that connects back to an acquisition factory over .NET Remoting and
 * publishes its own factory so the host can reach it. Main reads the command line, builds and
 * initializes a CalsaRenModule, constructs the CalsaRen instrument (which opens the TCP channel
 * and hooks the main form's Load and Closed events), starts the module threads and then blocks in
 * the form's message loop. CalsaRenFactory answers remote requests with the instrument or a
 * CalsaRenFormProxy that forwards calls to the main form. Closing the main form saves state,
 * raises Closing and disposes everything.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using RaltaLia.Localization;
using RaltaLia.Settings;
using LVAcqInterfaces = RaltaLia.AcqInterfaces;

using RaltaLia.LVDacEms;
using RaltaLia.LVDacEms.LVEmsCommon;
using LVEmsGlobal = RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
using RaltaLia.Instruments.CalsaRen;

namespace RaltaLia.Instruments.CalsaRen
{
	/// <summary>
	/// Instrument object exposed to the host; it relays host-facing events (loaded, closing, data
	/// requests, saved state, table settings, range updates) raised by the form and module.
	/// </summary>
	public class CalsaRen : LVInstrument, IDataTableEms, ISavingStateInstrument, IRangeEI
	{
		protected CalsaRenModule module;
		protected LVAppSettings appSettings;
		/// <summary>
		/// Runtime type of the constructed instrument, stored by the constructor so the static
		/// GetApp can look the instance up; GetApp therefore needs a CalsaRen to have been built
		/// first.
		/// </summary>
		protected static Type thyristorCtrlType;

		private int instance;
		/// <summary>
		/// Set once Closing has been raised from the form's Closed handler, so the Dispose it then
		/// calls does not raise Closing a second time.
		/// </summary>
		private bool closingRaised;
		public CalsaRen( CalsaRenModule thyristorCtrlModule, string uri, string ahMainWnd, int index ) :
			base( (LVAcqInterfaces.IFactory)Activator.GetObject( typeof( LVAcqInterfaces.IFactory ), uri ), ahMainWnd )
		{
			// Registers the TCP channel and publishes CalsaRenFactory on the module's ClientPort,
			// which Main sets on the module before construction when arguments are given.
			InitRemoteService( typeof( CalsaRen ), typeof( CalsaRenFactory ), thyristorCtrlModule.ClientPort );

			instance = index;

			mMainForm = thyristorCtrlModule.ModuleForm;
			module = thyristorCtrlModule;
			thyristorCtrlType = GetType();
			mSettings = new LVAppSettings();

			mMainForm.Closed += new EventHandler( OnMainFormClosing );
			mMainForm.Load += new EventHandler( OnMainFormLoading );
		}

		/// <summary>
		/// Raises Closing only when the form's Closed handler has not already done so, unhooks the
		/// form events, then disposes the module before the base instrument.
		/// </summary>
		public override void Dispose()
		{
			if( Closing != null && !closingRaised )
				Closing( new LVInstrumentEventArgs( this, instance ) );

			mMainForm.Closed -= new EventHandler( OnMainFormClosing );
			mMainForm.Load -= new EventHandler( OnMainFormLoading );

			module.Dispose();

			base.Dispose();
		}

		public static CalsaRen GetApp()
		{
			return (CalsaRen) LVApp.GetApp( thyristorCtrlType );
		}

		public LVAcqInterfaces.IFactory AcqFactory
		{
			get { return (LVAcqInterfaces.IFactory) mAcqFactory; }
		}
		public CalsaRenModule Module
		{
			get { return module; }
		}

		public event InstrumentClosingHandler Closing;
		public event InstrumentLoadedHandler Loaded;
		public event InstrumentAskingHandler AskingData;

		public event InstrumentSavingStateHandler SavingState;

        public event InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged;
        public event InstrumentRangeUpdateNeededHandler RangeUpdateNeeded;

		public void OnSettingsChanged( object sender, EventArgs e )
		{

		}

		public void run()
		{
			Application.Run( mMainForm );
		}
		public void AskData()
		{
			if( AskingData != null )
				AskingData( new LVInstrumentEventArgs( this ) );
		}
		public void SendSettingsForDataTableChanged()
		{
			if( SettingsForDataTableChanged != null )
				SettingsForDataTableChanged();
		}
		/// <summary>
		/// Sends the range selection as its integer enum value together with the static
		/// module9063Index taken from the command line.
		/// </summary>
		public void SendRangeUpdateNeeded( LVEmsGlobal.RangeSelection value )
		{
			if( RangeUpdateNeeded != null )
				RangeUpdateNeeded( (int) value, module9063Index );
		}

		private static void InitRemoteService( Type instrumentType, Type instrumentFactoryType, int portNumber )
		{
			string name = instrumentType.FullName + ".Channel"; // Channel suffix required to avoid a conflict with a member "CalsaRen.[Channel|...]" on the server side

			System.Collections.IDictionary props = new System.Collections.Hashtable();
			props[ "name"] = name;
			props[ "port"] = portNumber;
			// Makes the channel refuse connections that do not come from the local computer.
			props[ "rejectRemoteRequests"] = true;
			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			// The Full filter level lets the server side deserialize types, such as object
			// references and delegates, that the default Low level rejects.
			provider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			TcpChannel rChannel = new TcpChannel( props, new BinaryClientFormatterSinkProvider(), provider );

			ChannelServices.RegisterChannel( rChannel, false );
			// Singleton mode means one CalsaRenFactory instance serves every call, published at
			// the object URI "CalsaRenFactory.rem" derived from the type name.
			RemotingConfiguration.RegisterWellKnownServiceType( instrumentFactoryType, instrumentFactoryType.Name + ".rem", WellKnownObjectMode.Singleton );
		}
		private void OnMainFormLoading( object sender, EventArgs e )
		{
			// Gives the host up to about one second (10 passes of 100 ms, pumping messages each
			// time) to subscribe to Loaded; if nobody has by then, the event is not raised.
			for( int i = 0; Loaded == null && i < 10; i++ )
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep( 100 );
			}

			if( Loaded != null )
				Loaded( new LVInstrumentEventArgs( this, instance ) );
		}
		private void OnMainFormClosing( object sender, EventArgs e )
		{
			// State is saved first, while the form and its settings still exist; Dispose at the
			// end detaches the handlers and disposes the module.
			SaveState();

			if( Closing != null )
				Closing( new LVInstrumentEventArgs( this, instance ) );
			closingRaised = true;

			Dispose();
		}
		/// <summary>
		/// Builds the snapshot only when someone listens: the module copies the form's thyristor
		/// settings into a new CalsaRenSerializable, which is passed on with its runtime type.
		/// </summary>
		private void SaveState()
		{
			if( SavingState != null )
			{
				CalsaRenModule app = GetApp().Module;
				CalsaRenSettings ss = ((CalsaRenModuleForm)app.ModuleForm).SettingsThyristor;

				CalsaRenSerializable d = new CalsaRenSerializable();
				app.GetSettings( ref d, ss );

				SavingState( new LVSavedStateEventArgs( d, d.GetType() ) );
			}
		}

		/// <summary>
		/// Index received as the fourth command-line argument (0 when absent); shared by the form,
		/// the module and SendRangeUpdateNeeded.
		/// </summary>
		static int module9063Index = 0;
		[STAThread]
		static void Main(string[] args)
		{
			LVLanguage.InitializeResourceManager();
			Application.EnableVisualStyles();

			CalsaRen instrument;
			CalsaRenModule thyristorCtrlModule;
			// With three or more arguments: args[0] is the acquisition factory URI, whose port the
			// module listens on, args[1] a window handle number, args[2] this process's channel
			// port; optional args[3] and args[4] give module9063Index and the instance index.
			if( args.Length >= 3 )
			{
				int anInstrumentListeningPort = RaltaLia.Net.LVTcpBase.ParseURIPort( args[ 0 ] );
				int clientPort = int.Parse( args[ 2 ] );

				thyristorCtrlModule = new CalsaRenModule( new IntPtr( Convert.ToInt32( args[ 1 ] ) ), new CalsaRenSettings(), anInstrumentListeningPort );
				thyristorCtrlModule.ClientPort = clientPort;
				thyristorCtrlModule.Initialize();
				instrument = new CalsaRen( thyristorCtrlModule, args[ 0 ], args[ 1 ], args.Length > 4 ? Convert.ToInt32( args[ 4 ]) : 0 );
			}
			else
			{
				// Without enough arguments the module uses a zero handle and port 9165, and the
				// instrument connects to the acquisition factory on localhost at that same port.
				thyristorCtrlModule = new CalsaRenModule( new IntPtr( 0 ), new CalsaRenSettings(), 9165 );
				thyristorCtrlModule.Initialize();
				instrument = new CalsaRen( thyristorCtrlModule, "tcp://" + "localhost" + ":" + 9165 + "/LVDacEmsAcq.rem", "", 0 );
			}

			module9063Index = args.Length > 3 ? Convert.ToInt32( args[ 3 ] ) : 0;
			((CalsaRenModuleForm)thyristorCtrlModule.ModuleForm).SetModule9063Index( module9063Index );
			thyristorCtrlModule.SetModule9063Index( module9063Index );
			thyristorCtrlModule.StartThreads();
			instrument.run();
		}
	}

	public class CalsaRenFactory : LVAppFactory
	{
		public CalsaRenFactory()
		{

		}

		public override object CreateInstance( Type interfaceType, object[] args )
		{
			string type = interfaceType.Name;
			CalsaRen app = null;
			object obj = null;

			switch( type )
			{
				case "IInstrument" :
					app = (CalsaRen) LVApp.GetApp( typeof( CalsaRen ) );
					obj = app;
					break;

				case "IWindowsFormProxy":
					app = CalsaRen.GetApp();
					Form form = app.MainForm;
					if( form != null )
						obj = new CalsaRenFormProxy( form );
					break;

				default :
					// Any other interface name fails with an exception naming both the interface
					// and this factory.
					throw( new Exception( "Le type " + interfaceType.FullName + " n'est pas connu de " + this.GetType().FullName ) );
			}

			return obj;
		}

	}
	internal class CalsaRenFormProxy : LVAppFormProxy
	{
		public CalsaRenFormProxy( Form f ) : base( f )
		{

		}

		public override void Close()
		{
			((CalsaRenModuleForm)mInstrumentMainForm).releaseParent();
			mInstrumentMainForm.Close();
		}
		public override void SetLanguage( string language )
		{
			// When called off the UI thread it re-enters itself there; the language is changed and
			// stored in the Language setting only while the instrument is not closing.
			if( mInstrumentMainForm.InvokeRequired )
				mInstrumentMainForm.Invoke( new SetLanguageGoodThread( this.SetLanguage ), new object[]{ language } );
			else
			{
				if( !mInstrumentIsClosing )
				{
					LVLanguage.SetLanguage( language );
					CalsaRen.GetApp().Settings[ "Language"].Value = language;
				}
			}
		}
		public override void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting)
		{
			if (mInstrumentMainForm.InvokeRequired)
			{
				// Invoke writes the ref results back into this array, so they are copied out into
				// the caller's ref parameters after the call.
				object[] getTableSettingParams = new object[] { instrument, instrumentName, setting };
				mInstrumentMainForm.Invoke(new GetTableSettingThreadSafe(GetTableSetting), getTableSettingParams);

				instrument = (string)getTableSettingParams[0];
				instrumentName = (string)getTableSettingParams[1];
				setting = (ArrayList)getTableSettingParams[2];
				return;
			}

			((CalsaRenModuleForm)mInstrumentMainForm).GetTableSetting(ref instrument, ref instrumentName, ref setting);
		}

		public override void GetTableData(ref ArrayList data)
		{
			if (mInstrumentMainForm.InvokeRequired)
			{
				object[] getTableDataParams = new object[] { data };
				mInstrumentMainForm.Invoke(new GetTableDataThreadSafe(GetTableData), getTableDataParams);
				data = (ArrayList)getTableDataParams[0];
				return;
			}

			((CalsaRenModuleForm)mInstrumentMainForm).GetTableData(ref data);
		}
		public override IEmsSerializable GetSettings()
		{
			CalsaRenModule app = CalsaRen.GetApp().Module;
			CalsaRenSerializable d = new CalsaRenSerializable();
			CalsaRenSettings ss = ((CalsaRenModuleForm)mInstrumentMainForm).SettingsThyristor;

			app.GetSettings( ref d, ss );

			return d;
		}

		/// <summary>
		/// The argument must be a CalsaRenSerializable or the cast throws; the module applies it to
		/// the form's thyristor settings.
		/// </summary>
		public override void SetSettings( IEmsSerializable thyristorDeserialize, string daiVersion )
		{
			CalsaRenModule app = CalsaRen.GetApp().Module;
			CalsaRenSettings ss = ((CalsaRenModuleForm)mInstrumentMainForm).SettingsThyristor;

			app.SetSettings( (CalsaRenSerializable)thyristorDeserialize, ss );
		}

		public override void AvailablePackages( int[] packages9063, int packages8960 )
		{
			if( mInstrumentMainForm.InvokeRequired )
				mInstrumentMainForm.Invoke( new AvailablePackagesThreadSafe( AvailablePackages ), new object[]{ packages9063, packages8960 } );
			else
				((CalsaRenModuleForm)mInstrumentMainForm).AvailablePackages( packages9063, packages8960 );
		}

		public override void StopThyristor()
		{
			((CalsaRenModuleForm)mInstrumentMainForm).StopThyristor();
		}
		public override void ReconnectThyristor()
		{
			((CalsaRenModuleForm)mInstrumentMainForm).ReconnectThyristor();
		}
		public override void SetACNetwork( LVEmsGlobal.ACNetwork network )
		{
			((CalsaRenModuleForm)mInstrumentMainForm).SetACNetwork( network );
		}

		public override void SetDAIOpened( int moduleIndex )
		{
			((CalsaRenModuleForm)mInstrumentMainForm).SettingsThyristor.SetDAIOpened( moduleIndex  );
		}
		public override void SetDAIClosed()
		{
			((CalsaRenModuleForm)mInstrumentMainForm).SettingsThyristor.SetDAIClosed();
		}
		public override void SetConnectionState( string serialNumber, LVEmsGlobal.ConnectionState state )
		{
			((CalsaRenModuleForm)mInstrumentMainForm).SetConnectionState( serialNumber, state );
		}
		public override LVEmsGlobal.ConnectionState GetConnectionState()
		{
			return ((CalsaRenModuleForm)mInstrumentMainForm).GetConnectionState();
		}
	}
}
