// Stand-in for the outside acquisition client library: the data frames that the acquisition
// server hands out over .NET Remoting, the server-side provider that keeps the latest frame, and
// the client thread that polls a provider and hands new frames to the UI thread.
// Written from the callers in src/.
namespace RaltaLia.Acq
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Threading;

    [Serializable]
    public class LVAcqData
    {
    }

    /// <summary>A frame of thyristor readings: channel 0 holds the float values.</summary>
    [Serializable]
    public class LVThyristorData : LVAcqData
    {
        private readonly float[] values;

        public LVThyristorData(float[] values)
        {
            this.values = (float[])values.Clone();
        }

        /// <summary>The channels; item 0 is the float[] of readings.</summary>
        public ArrayList GetAllChannels()
        {
            ArrayList channels = new ArrayList();
            channels.Add(values);
            return channels;
        }
    }

    public delegate IAcqDataProvider InitializeAcq();
    public delegate void UpdateData(LVAcqData[] data);

    public interface IAcqDataProvider
    {
        /// <summary>The frames newer than the last call, waiting up to timeoutMs; null when none came.</summary>
        LVAcqData[] GetNewData(int timeoutMs);
    }

    public interface IAcqClient
    {
    }

    /// <summary>
    /// Polls the provider that <c>init</c> returns on a background thread and hands each new
    /// batch to <c>update</c> on the thread that created the client.
    /// </summary>
    public class LVAcqClient : IAcqClient
    {
        private const int PollTimeoutMs = 500;
        private const int RetryPauseMs = 500;

        private readonly InitializeAcq init;
        private readonly UpdateData update;
        private readonly SynchronizationContext context;
        private volatile bool running;
        private Thread thread;

        public LVAcqClient(InitializeAcq init, UpdateData update)
        {
            this.init = init;
            this.update = update;
            context = SynchronizationContext.Current;
        }

        public void ResumeThread()
        {
            running = true;
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "LVAcqClient";
            thread.Start();
        }

        public void StopThread()
        {
            running = false;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(PollTimeoutMs + RetryPauseMs);
            }
        }

        private void Run()
        {
            IAcqDataProvider provider = null;
            while (running)
            {
                try
                {
                    // init() is called again only while it has not yet given a provider (the
                    // acquisition server may not be reachable yet).
                    if (provider == null)
                    {
                        provider = init();
                    }
                    LVAcqData[] data = provider.GetNewData(PollTimeoutMs);
                    if (running && data != null && data.Length > 0)
                    {
                        if (context != null)
                        {
                            context.Post(delegate(object state) { update((LVAcqData[])state); }, data);
                        }
                        else
                        {
                            update(data);
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("LVAcqClient: " + e.Message);
                    if (running)
                    {
                        Thread.Sleep(RetryPauseMs);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Served by the acquisition server: keeps the latest published frame and hands it out once
    /// to the polling client.
    /// </summary>
    public class LVBasicAcqDataProvider : MarshalByRefObject, IAcqDataProvider
    {
        private readonly object sync = new object();
        private LVAcqData latest;
        private long publishedCount;
        private long handedOutCount;

        /// <summary>
        /// The client's request for frames of a type from a module. The server attaches this
        /// provider to that module's controller when it makes it, so there is nothing left to do.
        /// </summary>
        public void InitDataReception(Type dataType, int moduleIndex, int count)
        {
        }

        /// <summary>Makes <paramref name="data"/> the latest frame and wakes a waiting client.</summary>
        public void Publish(LVAcqData data)
        {
            lock (sync)
            {
                latest = data;
                publishedCount++;
                Monitor.PulseAll(sync);
            }
        }

        public LVAcqData[] GetNewData(int timeoutMs)
        {
            Stopwatch waited = Stopwatch.StartNew();
            lock (sync)
            {
                while (publishedCount == handedOutCount)
                {
                    int remaining = timeoutMs - (int)waited.ElapsedMilliseconds;
                    if (remaining <= 0)
                    {
                        return null;
                    }
                    Monitor.Wait(sync, remaining);
                }
                handedOutCount = publishedCount;
                return new LVAcqData[] { latest };
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
