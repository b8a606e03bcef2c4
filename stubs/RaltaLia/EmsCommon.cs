// Stand-in for the outside EMS common library: the thyristor and global enumerations of the data
// acquisition interface (module 9063), its package list, and the marker of a state object the
// host stores. Written from the callers in src/.
namespace RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor
{
    public enum FunctionType { Ac1ActivePower, Ac2ActivePower, Ac3ActivePower, MultipleDimmer, AcControlRelay, AcArcCosine, AcThreePhaseFullConductionTime, DcChopperControl, AcMotorFullServicePack }
    public enum CtrlModeSinglePhase { LowVoltage, HighVoltageCycle, HighVoltageTime }
    public enum CtrlModeThreePhase { ByTime, ByCycles }
    public enum LoadConfiguration { Star, ThreePhaseDelta, Config_3S3S, Config_3S3D }
    public enum ControlInputEnum { Manual, ExternalVolt, ExternalVoltReversed }
    public enum OnTimeControlEnum { Manual, External }
    public enum CommandInputEnum { Manual, DAI, Analog }
    public enum QState { Off, On, Active, NO_COM }
    public enum RelayControlState { Reset, Open, Close }
    public enum ArcCosineState { Off, On }
    public enum ZeroCrossingState { Off, On }
    public enum OverloadState { Off, On }
    public enum StarterModeEnum { FC, CurrentLimiting }
    public enum InitialTorqueEnum { Low, Medium, High }
    public enum CurrentLimitEnum { Low, Medium, High }
    public enum KickStartTimeEnum { Disabled, Enabled }
    public enum SoftStopEnum { Disabled, Enabled }
    public enum ClassEnum { Ten, Twenty, Thirty }
    public enum FeedbackEnum { E3, I4, Speed, AI2, I4I3, E3E2 }
}

namespace RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal
{
    public enum ACNetwork { Net208Vac60Hz, Net240Vac60Hz, Net220Vac50Hz, Net380Vac50Hz }
    public enum InputRangeE { MaxHigh, MinLow }
    public enum InputRangeI { High, Low }
    public enum AnalogInput { Input1 = 1, Input2, Input3, Input4 }
    public enum RangeSelection { DAIFlip, ManbyAuto, DAIFlipManbyAuto }
    public enum ErrorType { NoError }
    public enum ConnectionState { Connected, Disconnected }
}

namespace RaltaLia.LVDacEms.LVEmsCommon
{
    using RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;

    /// <summary>Marks a state object that the host stores and hands back.</summary>
    public interface IEmsSerializable
    {
    }

    /// <summary>
    /// The packages that the host reports as unlocked on a 9063 module: entry 0 is the thyristor
    /// pack, entry 1 the SVC pack; a nonzero entry means active.
    /// </summary>
    public class Module9063Packages
    {
        public static readonly object[] BasePackThyristor = new object[]
        {
            FunctionType.Ac1ActivePower, FunctionType.Ac2ActivePower, FunctionType.Ac3ActivePower,
            FunctionType.MultipleDimmer, FunctionType.AcControlRelay, FunctionType.AcArcCosine,
            FunctionType.AcThreePhaseFullConductionTime, FunctionType.DcChopperControl,
            FunctionType.AcMotorFullServicePack
        };
        public static readonly object[] SVCPack = new object[0];

        private readonly int[] packages;

        public Module9063Packages(int[] packages)
        {
            this.packages = packages ?? new int[0];
        }

        public bool ThyristorActive { get { return packages.Length > 0 && packages[0] != 0; } }
        public bool SVCActive { get { return packages.Length > 1 && packages[1] != 0; } }
    }
}
