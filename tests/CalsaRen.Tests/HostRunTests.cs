namespace RaltaLia.Instruments.CalsaRen.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using Xunit;
    using LVEmsThyristor = RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    /// <summary>
    /// Runs programs as their users run them: a mono process whose output lines are collected.
    /// </summary>
    public sealed class MonoProcess : IDisposable
    {
        private readonly Process process;
        private readonly List<string> lines = new List<string>();

        public MonoProcess(string exe, string arguments)
        {
            string bin = Path.GetDirectoryName(typeof(MonoProcess).Assembly.Location);
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, exe) + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            process = new Process { StartInfo = info };
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public List<string> Lines
        {
            get { lock (lines) return new List<string>(lines); }
        }

        public bool WaitForLine(string line, int timeoutMs = 60000)
        {
            return InstrumentFixture.WaitFor(() => Lines.Contains(line), timeoutMs);
        }

        public void Send(string command)
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
        }

        public bool WaitForExit(int timeoutMs)
        {
            return process.WaitForExit(timeoutMs);
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.Dispose();
        }
    }

    /// <summary>
    /// The host stand-in starts CalsaRen.exe with the host's arguments, the user's session runs,
    /// and the host closes it: the transcript before and after "close" is kept.
    /// </summary>
    public class HostSessionFixture : IDisposable
    {
        public readonly List<string> Started;
        public readonly List<string> Closed;
        public readonly bool Exited;

        public HostSessionFixture()
        {
            using (MonoProcess host = new MonoProcess("HostStandIn.exe", "--port 19265"))
            {
                Assert.True(host.WaitForLine("OK packages 1 0"), string.Join("\n", host.Lines));
                // The user's session is restored with the direct on-line starter, which refreshes
                // continuously.
                string file = Path.GetTempFileName();
                host.Send("save " + file);
                Assert.True(host.WaitForLine("OK saved " + typeof(CalsaRenSerializable).FullName + " to " + file));
                BinaryFormatter formatter = new BinaryFormatter();
                CalsaRenSerializable state;
                using (FileStream stream = File.OpenRead(file))
                    state = (CalsaRenSerializable)formatter.Deserialize(stream);
                state.ThyristorType = (int)LVEmsThyristor.FunctionType.DcChopperControl;
                using (FileStream stream = File.Create(file))
                    formatter.Serialize(stream, state);
                host.Send("restore " + file);
                Assert.True(host.WaitForLine("DAI[0] RefreshThyristor()"), string.Join("\n", host.Lines));
                File.Delete(file);
                Started = host.Lines;
                host.Send("close");
                Exited = host.WaitForExit(60000);
                Closed = host.Lines.GetRange(Started.Count, host.Lines.Count - Started.Count);
            }
        }

        public void Dispose()
        {
        }
    }

    public class HostRunTests : IClassFixture<HostSessionFixture>
    {
        private readonly HostSessionFixture session;

        public HostRunTests(HostSessionFixture session)
        {
            this.session = session;
        }

        // Job 1 as the host runs it: Loaded reaches the host, the DAI is opened, and the host's
        // AvailablePackages writes the default function to the DAI.
        [Fact]
        public void HostStartsInstrumentWhichOpensThyristorsAndLoads()
        {
            Assert.Contains("DAI[0] OpenThyristors()", session.Started);
            Assert.Contains("EVENT Loaded instance=0", session.Started);
            Assert.Contains("DAI[0] SetThyristorType(Ac1ActivePower)", session.Started);
        }

        // Job 13: the host's Close stops the thyristors, writes all settings, closes the DAI (no
        // refresh reaches it after that) and the host gets SavingState and Closing, once, before
        // the instrument exits.
        [Fact]
        public void HostCloseStopsWritesAndClosesThyristorsThenSavesState()
        {
            Assert.True(session.Exited);
            List<string> closed = session.Closed;
            int stop = closed.IndexOf("DAI[0] SetThyristorPower(False)");
            int closeDai = closed.IndexOf("DAI[0] CloseThyristors()");
            Assert.True(stop >= 0 && closeDai > stop, string.Join("\n", closed));
            Assert.Contains("DAI[0] SetThyristorFeedbackMax(1)", closed);
            Assert.True(closed.IndexOf("EVENT SavingState CalsaRenSerializable") > closeDai);
            Assert.DoesNotContain("DAI[0] RefreshThyristor()", closed.GetRange(closeDai, closed.Count - closeDai));
            Assert.Single(closed, l => l == "EVENT Closing");
        }

        // Job 2: CalsaRen.exe started on its own reaches the acquisition server at port 9165.
        [Fact]
        public void StartedOnItsOwnInstrumentReachesAcquisitionServerAt9165()
        {
            using (MonoProcess acq = new MonoProcess("HostStandIn.exe", "--acq-only"))
            {
                Assert.True(acq.WaitForLine("acquisition server at tcp://localhost:9165/LVDacEmsAcq.rem"));
                using (MonoProcess instrument = new MonoProcess("CalsaRen.exe", ""))
                {
                    Assert.True(acq.WaitForLine("DAI[0] OpenThyristors()"), string.Join("\n", acq.Lines) + string.Join("\n", instrument.Lines));
                    Assert.Contains(acq.Lines, l => l.StartsWith("DAI[0] GetModuleSerialNumber()"));
                }
            }
        }
    }
}
