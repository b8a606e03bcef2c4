/*
 * Hosts the thyristor control form and feeds it live readings from the acquisition service. The
 * constructor builds a remoting proxy for the acquisition factory, and Initialize creates the
 * form. StartThreads starts a client thread that calls InitializeData once to create a data
 * provider, then calls UpdateData for each batch, which passes the first channel to the form.
 * GetSettings and SetSettings hand the copying to CalsaRenHelper.
 */
namespace RaltaLia.Instruments.CalsaRen
{
    using System;
    using RaltaLia;
    using RaltaLia.Acq;
    using RaltaLia.Settings;
    using RaltaLia.LVDacEms.LVEmsCommon;
    using System.Collections;
    using System.Diagnostics;

  
    public class CalsaRenModule : LVModule, IInitializable
    {
        // components
        protected CalsaRenModuleForm moduleForm;
        protected IntPtr mParentWindow;
        private IAcqClient acqClient = null;
        private LVThyristorData thyristorData = null;
        /// <summary>
        /// Passed to the data provider in InitializeData. It stays -1 unless SetModule9063Index is
        /// called before the client thread runs InitializeData.
        /// </summary>
        private int module9063Index = -1;

        public CalsaRenModule(
            IntPtr hParent,
            CalsaRenSettings settings,
            int port)
        {
            mParentWindow = hParent;
            // Activator.GetObject only builds a remoting proxy; no connection is made until one of
            // its members is called. The port number is spliced between the host and the object
            // name.
            mAcqFactory = (RaltaLia.AcqInterfaces.IFactory)Activator.GetObject(
                typeof(RaltaLia.AcqInterfaces.IFactory),
                "tcp://localhost:" + port + "/LVDacEmsAcq.rem");
        }

        public override void Dispose()
        {
            // acqClient is null until StartThreads runs, so disposing an instance that never
            // started skips stopping the thread.
            if (acqClient != null)
                ((LVAcqClient)acqClient).StopThread();
            base.Dispose();
        }

        public virtual int Initialize()
        {
            // The form is created with the parent window handle, kept in moduleForm and added to
            // Controls.
            base.Controls.Add(moduleForm = new CalsaRenModuleForm(mParentWindow));
            return 0;
        }

        public virtual void OnSettingsChanged(
            object sender,
            EventArgs args)
        {
        }

        public void GetSettings(
            ref CalsaRenSerializable thyristorSerialize,
            CalsaRenSettings settings)
        {
            new CalsaRenHelper(
                ref thyristorSerialize,
                settings);
        }

        public void SetSettings(
            CalsaRenSerializable thyristorDeserialize,
            CalsaRenSettings settings)
        {
            new CalsaRenHelper(
                thyristorDeserialize,
                settings);
        }

        public CalsaRenSettingsPanel SettingsPanel
        {
            get
            {
                // moduleForm is set by Initialize.
                return moduleForm.ThyristorCtrlSettingsPanel;
            }
        }

        public override void StartInstrument(System.Type instrument)
        {
        }

        public void StartThreads()
        {
            acqClient = new LVAcqClient(new InitializeAcq(this.InitializeData), new UpdateData(this.UpdateData));
            ((LVAcqClient)acqClient).ResumeThread();
        }

        public void SetModule9063Index(int index)
        {
            module9063Index = index;
        }

        protected override void InitializeAcq()
        {
        }

        protected IAcqDataProvider InitializeData()
        {
            CalsaRen app = (CalsaRen)LVApp.GetApp(typeof(CalsaRen));
            // The provider comes from the application's AcqFactory, not from the mAcqFactory proxy
            // set in this module's constructor.
            LVBasicAcqDataProvider feedbackData = (LVBasicAcqDataProvider)app.AcqFactory.CreateMultiInstance(
                typeof(LVBasicAcqDataProvider),
                module9063Index,
                null);
            feedbackData.InitDataReception(
                typeof(LVThyristorData),
                module9063Index,
                1);
            return feedbackData;
        }

        protected void UpdateData(LVAcqData[] aData)
        {
            // An empty batch is ignored; for a non-empty batch only the first element is used.
            if ((aData == null) || (aData.Length <= 0))
            {
                return;
            }

            // The cast and GetAllChannels run outside the try, so an element of the wrong type
            // throws to the caller instead of being traced.
            thyristorData = (LVThyristorData)aData[0];
            ArrayList data = thyristorData.GetAllChannels();
            // Only the first channel is sent, cast to float[]. A failing cast or form update is
            // written to the trace and the batch is dropped.
            try
            {
                ((CalsaRenModuleForm)base.ModuleForm).UpdateData((float[])data[0]);
            }
            catch
            {
                Trace.Write("Erreur dans le refresh des données");
            }
        }

        protected override void InitRemotingRelationship(System.Type[] types, string knownInstrumentName, string channelUri)
        {
        }

        protected override void OnInstrumentClosing(LVInstrumentEventArgs e)
        {
        }

        protected override void OnInstrumentLoaded(LVInstrumentEventArgs e)
        {
        }
    }
}
