// Stand-in for the outside application framework: the application and instrument objects that a
// host reaches over .NET Remoting (with their events and factory), the proxy to the instrument's
// main form, the module that owns the form, and the records of the host's data table.
// Written from the callers in src/.
namespace RaltaLia
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using RaltaLia.AcqInterfaces;
    using RaltaLia.LVDacEms.LVEmsCommon;
    using RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
    using RaltaLia.Settings;
    using RaltaLia.Windows.Forms;

    /// <summary>An application: registered by its type on construction, found with GetApp.</summary>
    public class LVApp : MarshalByRefObject
    {
        private static readonly Dictionary<Type, LVApp> apps = new Dictionary<Type, LVApp>();

        private readonly IntPtr wndParent;
        protected Form mMainForm;
        protected Setting mSettings;

        /// <param name="parentHandle">The host's window handle as a decimal number, or "".</param>
        public LVApp(string parentHandle)
        {
            long handle;
            wndParent = long.TryParse(parentHandle, out handle) ? new IntPtr(handle) : IntPtr.Zero;
            lock (apps)
            {
                apps[GetType()] = this;
            }
        }

        /// <summary>The application registered for <paramref name="type"/>, or null.</summary>
        public static LVApp GetApp(Type type)
        {
            lock (apps)
            {
                LVApp app;
                apps.TryGetValue(type, out app);
                return app;
            }
        }

        public Form MainForm
        {
            get { return mMainForm; }
        }

        public Setting Settings
        {
            get { return mSettings; }
        }

        public IntPtr GetWndParent()
        {
            return wndParent;
        }

        public virtual void Dispose()
        {
            lock (apps)
            {
                LVApp app;
                if (apps.TryGetValue(GetType(), out app) && app == this)
                {
                    apps.Remove(GetType());
                }
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>An application that works with the acquisition server's factory.</summary>
    public class LVInstrument : LVApp
    {
        protected IFactory mAcqFactory;

        public LVInstrument(IFactory factory, string parentHandle) : base(parentHandle)
        {
            mAcqFactory = factory;
        }
    }

    /// <summary>
    /// Owns the module's forms (its own list: a Form can't be a child control) and the
    /// acquisition factory.
    /// </summary>
    public class LVModule
    {
        private readonly ArrayList controls = new ArrayList();
        protected IFactory mAcqFactory;

        public ArrayList Controls
        {
            get { return controls; }
        }

        /// <summary>The first module form in <see cref="Controls"/>, or null.</summary>
        public LVModuleForm ModuleForm
        {
            get
            {
                foreach (object control in controls)
                {
                    LVModuleForm form = control as LVModuleForm;
                    if (form != null)
                    {
                        return form;
                    }
                }
                return null;
            }
        }

        public IFactory AcqFactory
        {
            get { return mAcqFactory; }
        }

        public int ClientPort { get; set; }

        /// <summary>Nothing to release in the base: the forms close themselves.</summary>
        public virtual void Dispose()
        {
        }

        public virtual void StartInstrument(Type instrument)
        {
        }

        protected virtual void InitializeAcq()
        {
        }

        protected virtual void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri)
        {
        }

        protected virtual void OnInstrumentClosing(LVInstrumentEventArgs e)
        {
        }

        protected virtual void OnInstrumentLoaded(LVInstrumentEventArgs e)
        {
        }
    }

    public interface IInitializable
    {
        int Initialize();
    }

    public delegate void InstrumentClosingHandler(LVInstrumentEventArgs e);
    public delegate void InstrumentLoadedHandler(LVInstrumentEventArgs e);
    public delegate void InstrumentAskingHandler(LVInstrumentEventArgs e);

    /// <summary>What the host sees of an instrument.</summary>
    public interface IInstrument
    {
        event InstrumentClosingHandler Closing;
        event InstrumentLoadedHandler Loaded;
        event InstrumentAskingHandler AskingData;
    }

    [Serializable]
    public class LVInstrumentEventArgs : EventArgs
    {
        public LVInstrumentEventArgs(IInstrument instrument) : this(instrument, 0)
        {
        }

        public LVInstrumentEventArgs(IInstrument instrument, int instance)
        {
            Instrument = instrument;
            Instance = instance;
        }

        public IInstrument Instrument { get; private set; }
        public int Instance { get; private set; }
    }

    /// <summary>Served by the instrument: makes the objects the host asks for by interface.</summary>
    public abstract class LVAppFactory : MarshalByRefObject
    {
        public abstract object CreateInstance(Type interfaceType, object[] args);

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    public delegate void SetLanguageGoodThread(string language);
    public delegate void GetTableSettingThreadSafe(ref string instrument, ref string instrumentName, ref ArrayList setting);
    public delegate void GetTableDataThreadSafe(ref ArrayList data);
    public delegate void AvailablePackagesThreadSafe(int[] packages9063, int packages8960);

    /// <summary>The host's calls on the instrument's main form.</summary>
    public interface IWindowsFormProxy
    {
        void Close();
        void SetLanguage(string language);
        void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting);
        void GetTableData(ref ArrayList data);
        IEmsSerializable GetSettings();
        void SetSettings(IEmsSerializable settings, string daiVersion);
        void AvailablePackages(int[] packages9063, int packages8960);
        void StopThyristor();
        void ReconnectThyristor();
        void SetACNetwork(ACNetwork network);
        void SetDAIOpened(int moduleIndex);
        void SetDAIClosed();
        void SetConnectionState(string serialNumber, ConnectionState state);
        ConnectionState GetConnectionState();
    }

    /// <summary>Default proxy to a main form: closes it on Close, does nothing for the rest.</summary>
    public class LVAppFormProxy : MarshalByRefObject, IWindowsFormProxy
    {
        protected Form mInstrumentMainForm;
        /// <summary>True once the form has started closing.</summary>
        protected bool mInstrumentIsClosing;

        public LVAppFormProxy(Form f)
        {
            mInstrumentMainForm = f;
            mInstrumentMainForm.FormClosing += delegate { mInstrumentIsClosing = true; };
        }

        public virtual void Close()
        {
            if (mInstrumentMainForm.InvokeRequired)
            {
                mInstrumentMainForm.Invoke(new MethodInvoker(mInstrumentMainForm.Close));
            }
            else
            {
                mInstrumentMainForm.Close();
            }
        }

        public virtual void SetLanguage(string language)
        {
        }

        public virtual void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting)
        {
        }

        public virtual void GetTableData(ref ArrayList data)
        {
        }

        public virtual IEmsSerializable GetSettings()
        {
            return null;
        }

        public virtual void SetSettings(IEmsSerializable settings, string daiVersion)
        {
        }

        public virtual void AvailablePackages(int[] packages9063, int packages8960)
        {
        }

        public virtual void StopThyristor()
        {
        }

        public virtual void ReconnectThyristor()
        {
        }

        public virtual void SetACNetwork(ACNetwork network)
        {
        }

        public virtual void SetDAIOpened(int moduleIndex)
        {
        }

        public virtual void SetDAIClosed()
        {
        }

        public virtual void SetConnectionState(string serialNumber, ConnectionState state)
        {
        }

        public virtual ConnectionState GetConnectionState()
        {
            return default(ConnectionState);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>A column of the host's data table.</summary>
    [Serializable]
    public class LVRecordSetting
    {
        public LVRecordSetting(string instrument, string name, string unit, string extra)
        {
            Instrument = instrument;
            Name = name;
            Unit = unit;
            Extra = extra;
        }

        public string Instrument { get; private set; }
        public string Name { get; private set; }
        public string Unit { get; private set; }
        public string Extra { get; private set; }
    }

    /// <summary>A value of the host's data table.</summary>
    [Serializable]
    public class LVRecordData
    {
        public LVRecordData(string instrument, string name, float value)
        {
            Instrument = instrument;
            Name = name;
            Value = value;
        }

        public string Instrument { get; private set; }
        public string Name { get; private set; }
        public float Value { get; private set; }
    }
}

namespace RaltaLia.LVDacEms
{
    using System;

    public delegate void InstrumentSavingStateHandler(LVSavedStateEventArgs e);
    public delegate void InstrumentSettingsForDataTableChangedHandler();
    public delegate void InstrumentRangeUpdateNeededHandler(int range, int moduleIndex);

    /// <summary>An instrument whose data-table columns can change.</summary>
    public interface IDataTableEms : IInstrument
    {
        event InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged;
    }

    /// <summary>An instrument that hands its state to the host when it closes.</summary>
    public interface ISavingStateInstrument : IInstrument
    {
        event InstrumentSavingStateHandler SavingState;
    }

    /// <summary>An instrument that asks the host to update the E/I input ranges.</summary>
    public interface IRangeEI : IInstrument
    {
        event InstrumentRangeUpdateNeededHandler RangeUpdateNeeded;
    }

    [Serializable]
    public class LVSavedStateEventArgs : EventArgs
    {
        public LVSavedStateEventArgs(object data, Type type)
        {
            Data = data;
            DataType = type;
        }

        public object Data { get; private set; }
        public Type DataType { get; private set; }
    }
}

namespace RaltaLia.Net
{
    using System;

    public static class LVTcpBase
    {
        /// <summary>The port of a URI such as "tcp://localhost:9165/LVDacEmsAcq.rem".</summary>
        public static int ParseURIPort(string uri)
        {
            return new Uri(uri).Port;
        }
    }
}
