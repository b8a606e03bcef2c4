// Stand-in for the host application: serves the acquisition server (AcqServer) over .NET Remoting,
// starts the instrument (CalsaRen.exe) with the host's arguments, subscribes to its events and
// prints them, and turns commands typed on stdin into the host's calls on the instrument.
// Usage: HostStandIn.exe [--port N] [--module N] [--acq-only]   (type "help" for the commands)
namespace HostStandIn
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading;
    using RaltaLia;
    using RaltaLia.LVDacEms;
    using RaltaLia.LVDacEms.LVEmsCommon;
    using RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;

    /// <summary>Receives the instrument's events (it calls back over remoting) and prints them.</summary>
    public class InstrumentEvents : MarshalByRefObject
    {
        public readonly ManualResetEvent LoadedSignal = new ManualResetEvent(false);

        public void OnLoaded(LVInstrumentEventArgs e)
        {
            Console.WriteLine("EVENT Loaded instance=" + e.Instance);
            LoadedSignal.Set();
        }

        public void OnClosing(LVInstrumentEventArgs e) { Console.WriteLine("EVENT Closing"); }
        public void OnAskingData(LVInstrumentEventArgs e) { Console.WriteLine("EVENT AskingData"); }
        public void OnSavingState(LVSavedStateEventArgs e) { Console.WriteLine("EVENT SavingState " + e.DataType.Name); }
        public void OnSettingsForDataTableChanged() { Console.WriteLine("EVENT SettingsForDataTableChanged"); }

        public void OnRangeUpdateNeeded(int range, int moduleIndex)
        {
            Console.WriteLine("EVENT RangeUpdateNeeded range=" + (RangeSelection)range + " module=" + moduleIndex);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    public static class Program
    {
        private const string Help =
            "packages <thyristor 0|1> <svc 0|1>  AvailablePackages\n" +
            "language <code>                     SetLanguage (e.g. en, fr)\n" +
            "save <file>                         GetSettings, written to the file\n" +
            "restore <file>                      SetSettings with what the file holds\n" +
            "table                               GetTableSetting and GetTableData\n" +
            "stop | reconnect                    StopThyristor | ReconnectThyristor\n" +
            "network <ACNetwork member>          SetACNetwork (Net208Vac60Hz, Net240Vac60Hz, Net220Vac50Hz, Net380Vac50Hz)\n" +
            "daiopen [index] | daiclose          SetDAIOpened (default: this module) | SetDAIClosed\n" +
            "state <Connected|Disconnected> [sn] SetConnectionState (default: this module's serial)\n" +
            "getstate                            GetConnectionState\n" +
            "range <input 1-4> <value>           DAI live range (MaxHigh|MinLow for E, High|Low for I)\n" +
            "rangesetting <input 1-4> <value>    DAI range setting, same values\n" +
            "input <0..4095>                     DAI external control input\n" +
            "refresh                             DAI publishes a frame\n" +
            "close                               Close the instrument and exit\n" +
            "help                                This list";

        private static DaiController dai;
        private static int moduleIndex;
        private static int clientPort;
        private static readonly ManualResetEvent instrumentExited = new ManualResetEvent(false);
        private static IWindowsFormProxy proxy;

        public static int Main(string[] args)
        {
            int port = 9165;
            bool acqOnly = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[++i]);
                else if (args[i] == "--module")
                    moduleIndex = int.Parse(args[++i]);
                else if (args[i] == "--acq-only")
                    acqOnly = true;
                else
                {
                    Console.Error.WriteLine("usage: HostStandIn.exe [--port N] [--module N] [--acq-only]");
                    return 2;
                }
            }

            BinaryServerFormatterSinkProvider serverSinks = new BinaryServerFormatterSinkProvider();
            serverSinks.TypeFilterLevel = TypeFilterLevel.Full;
            IDictionary props = new Hashtable();
            props["port"] = port;
            ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), serverSinks), false);
            AcqServer server = new AcqServer();
            RemotingServices.Marshal(server, "LVDacEmsAcq.rem");
            dai = server.GetController(moduleIndex);
            string uri = "tcp://localhost:" + port + "/LVDacEmsAcq.rem";
            Console.WriteLine("acquisition server at " + uri);

            if (acqOnly)
            {
                // No instrument to talk to: only the DAI commands; serves on after the end of stdin.
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "close")
                    Execute(line);
                if (line == null)
                    Thread.Sleep(Timeout.Infinite);
                return 0;
            }

            StartInstrument(uri);
            InstrumentEvents events = new InstrumentEvents();
            ConnectInstrument(events);
            events.LoadedSignal.WaitOne();
            proxy.AvailablePackages(new[] { 1, 0 }, 0);
            Console.WriteLine("OK packages 1 0");

            // Commands are read on a background thread, so that the host also ends when the
            // instrument exits on its own (File > Close) while a command is awaited.
            ManualResetEvent inputDone = new ManualResetEvent(false);
            Thread reader = new Thread(() =>
            {
                string command;
                while ((command = Console.ReadLine()) != null && command.Trim() != "close")
                    Execute(command);
                inputDone.Set();
            });
            reader.IsBackground = true;
            reader.Start();
            if (WaitHandle.WaitAny(new WaitHandle[] { instrumentExited, inputDone }) == 1)
            {
                try
                {
                    proxy.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine("ERROR close: " + e.Message);
                }
                instrumentExited.WaitOne();
            }
            return 0;
        }

        private static void StartInstrument(string uri)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            clientPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            ProcessStartInfo info = new ProcessStartInfo("mono",
                "\"" + Path.Combine(dir, "CalsaRen.exe") + "\" " + uri + " 0 " + clientPort + " " + moduleIndex);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process process = new Process { StartInfo = info, EnableRaisingEvents = true };
            process.OutputDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine("CalsaRen: " + e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine("CalsaRen: " + e.Data); };
            process.Exited += (s, e) =>
            {
                process.WaitForExit();
                Console.WriteLine("instrument exited with code " + process.ExitCode);
                instrumentExited.Set();
            };
            Console.WriteLine("starting mono " + info.Arguments);
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        private static void ConnectInstrument(InstrumentEvents events)
        {
            string factoryUri = "tcp://localhost:" + clientPort + "/CalsaRenFactory.rem";
            LVAppFactory factory = (LVAppFactory)Activator.GetObject(typeof(LVAppFactory), factoryUri);
            IInstrument app = null;
            while (app == null)
            {
                try
                {
                    app = (IInstrument)factory.CreateInstance(typeof(IInstrument), null);
                }
                catch (Exception)
                {
                    // The instrument's channel does not answer yet.
                    Thread.Sleep(100);
                }
            }
            // At once: the instrument waits only about a second for a Loaded subscriber.
            app.Loaded += events.OnLoaded;
            app.Closing += events.OnClosing;
            app.AskingData += events.OnAskingData;
            ((ISavingStateInstrument)app).SavingState += events.OnSavingState;
            ((IDataTableEms)app).SettingsForDataTableChanged += events.OnSettingsForDataTableChanged;
            ((IRangeEI)app).RangeUpdateNeeded += events.OnRangeUpdateNeeded;
            while ((proxy = (IWindowsFormProxy)factory.CreateInstance(typeof(IWindowsFormProxy), null)) == null)
                Thread.Sleep(100);
            Console.WriteLine("connected to " + factoryUri);
        }

        /// <summary>Runs one typed command and prints its result (or the error).</summary>
        private static void Execute(string line)
        {
            string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
                return;
            try
            {
                switch (a[0])
                {
                    case "packages":
                        proxy.AvailablePackages(new[] { int.Parse(a[1]), int.Parse(a[2]) }, 0);
                        Console.WriteLine("OK packages " + a[1] + " " + a[2]);
                        break;
                    case "language":
                        proxy.SetLanguage(a[1]);
                        Console.WriteLine("OK language " + a[1]);
                        break;
                    case "save":
                        IEmsSerializable state = proxy.GetSettings();
                        using (FileStream file = File.Create(a[1]))
                            new BinaryFormatter().Serialize(file, state);
                        Console.WriteLine("OK saved " + state.GetType().FullName + " to " + a[1]);
                        break;
                    case "restore":
                        using (FileStream file = File.OpenRead(a[1]))
                            proxy.SetSettings((IEmsSerializable)new BinaryFormatter().Deserialize(file), "");
                        Console.WriteLine("OK restored " + a[1]);
                        break;
                    case "table":
                        PrintTable();
                        break;
                    case "stop":
                        proxy.StopThyristor();
                        Console.WriteLine("OK stop");
                        break;
                    case "reconnect":
                        proxy.ReconnectThyristor();
                        Console.WriteLine("OK reconnect");
                        break;
                    case "network":
                        proxy.SetACNetwork((ACNetwork)Enum.Parse(typeof(ACNetwork), a[1]));
                        Console.WriteLine("OK network " + a[1]);
                        break;
                    case "daiopen":
                        int index = a.Length > 1 ? int.Parse(a[1]) : moduleIndex;
                        proxy.SetDAIOpened(index);
                        Console.WriteLine("OK daiopen " + index);
                        break;
                    case "daiclose":
                        proxy.SetDAIClosed();
                        Console.WriteLine("OK daiclose");
                        break;
                    case "state":
                        string serial = a.Length > 2 ? a[2] : dai.GetModuleSerialNumber();
                        proxy.SetConnectionState(serial, (ConnectionState)Enum.Parse(typeof(ConnectionState), a[1]));
                        Console.WriteLine("OK state " + a[1] + " " + serial);
                        break;
                    case "getstate":
                        Console.WriteLine("OK getstate " + proxy.GetConnectionState());
                        break;
                    case "range":
                    case "rangesetting":
                        SetRange(a[0] == "range", int.Parse(a[1]), a[2]);
                        Console.WriteLine("OK " + a[0] + " " + a[1] + " " + a[2]);
                        break;
                    case "input":
                        dai.ExternalInput = int.Parse(a[1]);
                        Console.WriteLine("OK input " + a[1]);
                        break;
                    case "refresh":
                        dai.Publish();
                        Console.WriteLine("OK refresh " + string.Join(" ", Array.ConvertAll(dai.ComputeFrame(), v => v.ToString(CultureInfo.InvariantCulture))));
                        break;
                    case "help":
                        Console.WriteLine(Help);
                        break;
                    default:
                        Console.WriteLine("ERROR unknown command: " + a[0] + " (type help)");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR " + a[0] + ": " + (proxy == null && e is NullReferenceException ? "no instrument (--acq-only)" : e.Message));
            }
        }

        /// <summary>An E value (MaxHigh, MinLow) sets the E range of the input, an I value (High, Low) its I range.</summary>
        private static void SetRange(bool live, int input, string value)
        {
            if (input < 1 || input > 4)
                throw new ArgumentException("input must be 1..4");
            if (Enum.IsDefined(typeof(InputRangeE), value))
            {
                InputRangeE range = (InputRangeE)Enum.Parse(typeof(InputRangeE), value);
                if (live)
                    dai.SetInputRangeE(input, range);
                else
                    dai.SetInputRangeSettingE(input, range);
            }
            else
            {
                InputRangeI range = (InputRangeI)Enum.Parse(typeof(InputRangeI), value);
                if (live)
                    dai.SetInputRangeI(input, range);
                else
                    dai.SetInputRangeSettingI(input, range);
            }
        }

        private static void PrintTable()
        {
            string instrument = "";
            string name = "";
            ArrayList settings = new ArrayList();
            proxy.GetTableSetting(ref instrument, ref name, ref settings);
            ArrayList data = new ArrayList();
            proxy.GetTableData(ref data);
            Console.WriteLine("OK table " + instrument + " \"" + name + "\" " + settings.Count + " columns");
            for (int i = 0; i < settings.Count; i++)
            {
                LVRecordSetting column = (LVRecordSetting)settings[i];
                string value = i < data.Count ? ((LVRecordData)data[i]).Value.ToString(CultureInfo.InvariantCulture) : "?";
                Console.WriteLine("  " + column.Name + " [" + column.Unit + "] = " + value);
            }
        }
    }
}
