namespace RaltaLia.Instruments.CalsaRen
{
    using System;
    using System.Drawing;
    using RaltaLia.LVDacEms.LVEmsCommon;

    /// <summary>
    /// Snapshot of the thyristor settings and of the main form's location and size, which the
    /// host stores and hands back. CalsaRenHelper fills and applies it: enum and int settings
    /// are kept as ints, float settings as floats.
    /// </summary>
    [Serializable]
    public class CalsaRenSerializable : IEmsSerializable
    {
        public int ThyristorType;
        public float FiringAngle;
        public float StartTime;
        public float StopTime;
        public int Q1;
        public int Q2;
        public int Q3;
        public int Q4;
        public int Q5;
        public int Q6;
        public int StartStop;
        public int RelayControl;
        public int ControlInput;
        public int OnTimeControl;
        public int ArcCosine;
        public int ZeroCrossing;
        public int CtrlModeSinglePhase;
        public int ThyristorLoadConfig;
        public int CtrlModeThreePhase;
        public int PeriodInCycles;
        public float PeriodInS;
        public int OnTimeInCycles;
        public float OnTimeInS;
        public int CommandInput;
        public float Command;
        public float Kp;
        public float Ki;
        public int Feedback;
        public float FeedbackMax;
        public int CutOffFreq;
        public int InverterLimit;
        public int StarterMode;
        public float MotorFullLoadAmps;
        public int InitialTorque;
        public int CurrentLimit;
        public int TStart;
        public int KickStartTime;
        public int SoftStop;
        public int Overload;
        public int OverloadClass;
        public Point WindowLocation;
        public Size WindowSize;
    }
}
