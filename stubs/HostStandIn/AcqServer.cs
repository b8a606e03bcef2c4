// Stand-in for the host's acquisition server: the factory the instrument reaches at
// tcp://localhost:<port>/LVDacEmsAcq.rem. It keeps one DAI controller per module index and makes
// the data providers that carry that controller's frames to the instrument.
namespace HostStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using RaltaLia.Acq;
    using RaltaLia.AcqInterfaces;

    public class AcqServer : MarshalByRefObject, IFactory
    {
        private readonly Dictionary<int, DaiController> controllers = new Dictionary<int, DaiController>();

        public AcqServer()
        {
            Output = Console.Out;
        }

        /// <summary>Where controllers created from now on print their call lines.</summary>
        public TextWriter Output { get; set; }

        /// <summary>The controller of module <paramref name="index"/>, created on first use.</summary>
        public DaiController GetController(int index)
        {
            lock (controllers)
            {
                DaiController controller;
                if (!controllers.TryGetValue(index, out controller))
                {
                    controller = new DaiController(index) { Output = Output };
                    controllers.Add(index, controller);
                }
                return controller;
            }
        }

        public object GetMultiInstanceOf(Type type, int index)
        {
            if (type != typeof(IEmsDaiController))
                throw new ArgumentException("No shared instance of " + type.FullName);
            return GetController(index);
        }

        public object CreateMultiInstance(Type type, int index, object[] args)
        {
            if (type != typeof(LVBasicAcqDataProvider))
                throw new ArgumentException("Cannot create " + type.FullName);
            LVBasicAcqDataProvider provider = new LVBasicAcqDataProvider();
            GetController(index).Attach(provider);
            return provider;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
