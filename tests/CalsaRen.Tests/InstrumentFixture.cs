namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Serialization.Formatters;
    using System.Threading;
    using HostStandIn;
    using RaltaLia;
    using Xunit;

    /// <summary>
    /// Starts the instrument in this process through its own Main, with the host's arguments,
    /// against the stand-in acquisition server, records the events a host would receive, and
    /// makes the host's first call (AvailablePackages) over .NET Remoting. Shared by the tests
    /// of the "Instrument" collection: Main can run once per process.
    /// </summary>
    public class InstrumentFixture : IDisposable
    {
        public const int AcqPort = 19165;
        /// <summary>
        /// Passed to Main as the third argument; the fixture later asks for the instrument's
        /// factory at this same port.
        /// </summary>
        public const int ClientPort = 19166;

        public readonly AcqServer Server = new AcqServer();
        public readonly List<string> Events = new List<string>();
        public readonly CalsaRen App;
        public readonly CalsaRenModuleForm Form;
        public readonly IWindowsFormProxy Proxy;
        private readonly Thread ui;

        public InstrumentFixture()
        {
            // A TCP channel can be registered only once per process under a given name, which is
            // one more reason this fixture is shared rather than built per test class.
            IDictionary props = new Hashtable();
            props["name"] = "tests";
            props["port"] = AcqPort;
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            // Full lets the server sink deserialize types that the default Low level rejects, such
            // as object references the instrument passes to the server.
            provider.TypeFilterLevel = TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), provider), false);
            // Discards the server's transcript, so running in-process writes nothing to the test
            // output.
            Server.Output = TextWriter.Null;
            // The URI must match the last path segment of the first argument given to Main.
            RemotingServices.Marshal(Server, "LVDacEmsAcq.rem");

            // Main is not public, so it is found and invoked by reflection, and its args go in as
            // a single-element object array.
            MethodInfo main = typeof(CalsaRen).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            string[] args = { "tcp://localhost:" + AcqPort + "/LVDacEmsAcq.rem", "0", ClientPort.ToString(), "0" };
            ui = new Thread(() => main.Invoke(null, new object[] { args }));
            // Windows Forms needs an STA thread for its message loop; as a background thread it
            // cannot keep the test process alive if the form never closes.
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();

            // Polls every 20 ms for up to 30 s until the instrument has registered itself with
            // LVApp.
            Assert.True(WaitFor(() => LVApp.GetApp(typeof(CalsaRen)) != null, 30000), "the instrument did not start");
            App = (CalsaRen)LVApp.GetApp(typeof(CalsaRen));
            // Handlers are attached only after GetApp returns, so the wait for "Loaded 0" below
            // fails if Loaded was raised before this point.
            App.Loaded += e => Record("Loaded " + e.Instance);
            App.Closing += e => Record("Closing");
            App.SavingState += e => Record("SavingState " + e.DataType.Name);
            App.SettingsForDataTableChanged += () => Record("SettingsForDataTableChanged");
            // Casting the range to RangeSelection makes the record hold the enum name rather than
            // a number.
            App.RangeUpdateNeeded += (range, module) => Record("RangeUpdateNeeded " + (LVDacEms.LVEmsCommon.LVEmsGlobal.RangeSelection)range + " " + module);
            Assert.True(WaitFor(() => Has("Loaded 0"), 30000), "the host got no Loaded");
            Form = (CalsaRenModuleForm)App.MainForm;

            LVAppFactory factory = (LVAppFactory)Activator.GetObject(typeof(LVAppFactory), "tcp://localhost:" + ClientPort + "/CalsaRenFactory.rem");
            Proxy = (IWindowsFormProxy)factory.CreateInstance(typeof(IWindowsFormProxy), null);
            // The host's first call, made over remoting through a proxy that the instrument's
            // factory creates.
            Proxy.AvailablePackages(new[] { 1, 0 }, 0);
        }

        /// <summary>Closes the instrument, so its UI thread ends with the run.</summary>
        public void Dispose()
        {
            // Closing the main form ends the message loop, so Main returns; Join gives up after 10
            // s.
            OnUi(() => Form.Close());
            ui.Join(10000);
        }

        public DaiController Dai
        {
            get { return Server.GetController(0); }
        }

        public CalsaRenSettings Settings
        {
            get { return Form.SettingsThyristor; }
        }

        public CalsaRenGraphicPanel Panel
        {
            get { return Form.ThyristorCtrlGraphicPanel; }
        }

        /// <summary>Runs the action on the instrument's UI thread.</summary>
        public void OnUi(Action action)
        {
            Form.Invoke(action);
        }

        public T OnUi<T>(Func<T> func)
        {
            // Invoke returns object, so the result is cast back; an exception thrown inside func
            // is rethrown here on the caller.
            return (T)Form.Invoke(func);
        }

        /// <summary>Edits a setting as the settings grid does, on the UI thread.</summary>
        public void Edit(string name, object value)
        {
            // Goes through the same property descriptors a PropertyGrid uses, so converters and
            // setter logic run as in the grid; a name that is not listed gives a null descriptor
            // and a NullReferenceException.
            OnUi(() => TypeDescriptor.GetProperties(Settings)[name].SetValue(Settings, value));
        }

        /// <summary>The names the settings grid lists now.</summary>
        public List<string> GridNames()
        {
            List<string> names = new List<string>();
            // The list is filled on the UI thread, and Invoke waits, so it is complete when
            // returned.
            OnUi(() => { foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(Settings)) names.Add(p.Name); });
            return names;
        }

        /// <summary>A private field of the instrument's own classes (designer controls).</summary>
        public static T Field<T>(object target, string name)
        {
            // GetField searches only the runtime type for private fields, so a private field
            // declared in a base class is not found.
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Calls a non-public method, e.g. a control's OnClick.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            // Walks up from the runtime type with DeclaredOnly, so the most-derived declaration
            // wins and private methods of base classes are reachable; overloads with the same name
            // in one type throw AmbiguousMatchException.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (m != null)
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        public bool Has(string evt)
        {
            lock (Events)
                return Events.Contains(evt);
        }

        /// <summary>
        /// The condition is checked before the deadline, so a timeout of 0 still tests it once;
        /// after the deadline it returns false without another check.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        private void Record(string evt)
        {
            lock (Events)
                Events.Add(evt);
        }
    }

    /// <summary>
    /// Every class marked [Collection("Instrument")] gets this one fixture instance, and xUnit does
    /// not run those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("Instrument")]
    public class InstrumentCollection : ICollectionFixture<InstrumentFixture>
    {
    }
}
