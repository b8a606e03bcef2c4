// Stand-in for the outside acquisition interfaces: the factory that the acquisition server serves
// over .NET Remoting and the controller of the data acquisition interface (DAI). Written from the
// callers in src/; the host stand-in (stubs/HostStandIn) implements them.
namespace RaltaLia.AcqInterfaces
{
    using System;
    using RaltaLia.LVDacEms.LVEmsCommon.LVEmsThyristor;
    using RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;

    public interface IFactory
    {
        /// <summary>The object of the given type kept for module index <paramref name="index"/>.</summary>
        object GetMultiInstanceOf(Type type, int index);
        /// <summary>A new object of the given type for module index <paramref name="index"/>.</summary>
        object CreateMultiInstance(Type type, int index, object[] args);
    }

    public interface IEmsDaiController
    {
        string GetModuleSerialNumber();
        void OpenThyristors();
        void CloseThyristors();
        void RefreshThyristor();
        void SetThyristorStart();
        void SetThyristorStop();
        void SetThyristorReset();

        void SetThyristorType(FunctionType type);
        void SetThyristorLoadConfig(LoadConfiguration config);
        void SetCtrlModeSinglePhase(CtrlModeSinglePhase mode);
        void SetCtrlModeThreePhase(CtrlModeThreePhase mode);
        void SetThyristorFiringAngle(float angle);
        void SetThyristorPeriodInCycles(int cycles);
        void SetThyristorPeriodInS(float seconds);
        void SetThyristorOnTimeInCycles(int cycles);
        void SetThyristorOnTimeInS(float seconds);
        void SetThyristorStartTime(float seconds);
        void SetThyristorStopTime(float seconds);
        void SetThyristorOutput1P(QState state);
        void SetThyristorOutput1N(QState state);
        void SetThyristorOutput2P(QState state);
        void SetThyristorOutput2N(QState state);
        void SetThyristorOutput3P(QState state);
        void SetThyristorOutput3N(QState state);
        void SetThyristorPower(bool on);
        void SetThyristorRelayControl(RelayControlState state);
        void SetThyristorControlInput(ControlInputEnum input);
        void SetThyristorOnTimeControl(OnTimeControlEnum control);
        void SetThyristorArcCosine(ArcCosineState state);
        void SetThyristorZeroCrossing(ZeroCrossingState state);
        void SetThyristorCommandInput(CommandInputEnum input);
        void SetThyristorInverterLimit(int limit);
        void SetThyristorStarterMode(StarterModeEnum mode);
        void SetThyristorMotorFullLoadAmps(float amps);
        void SetThyristorInitialTorque(InitialTorqueEnum torque);
        void SetThyristorCurrentLimit(CurrentLimitEnum limit);
        void SetThyristorTStart(int seconds);
        void SetThyristorKickStartTime(KickStartTimeEnum kickStart);
        void SetThyristorSoftStop(SoftStopEnum softStop);
        void SetThyristorOverload(OverloadState state);
        void SetThyristorOverloadClass(ClassEnum overloadClass);
        void SetThyristorCommand(float command);
        void SetThyristorFC(int cutOffFrequency);
        void SetThyristorKp(float kp);
        void SetThyristorKi(float ki);
        void SetThyristorFeedback(FeedbackEnum feedback);
        /// <summary>FeedbackMax as a fraction of the selected input's full scale.</summary>
        void SetThyristorFeedbackMax(float fraction);

        /// <summary>The live range of analog input <paramref name="input"/> (see AnalogInput).</summary>
        InputRangeE GetInputRangeE(int input);
        InputRangeI GetInputRangeI(int input);
        /// <summary>The range setting of analog input <paramref name="input"/>, as the InputRangeE value.</summary>
        int GetInputRangeSettingE(int input);
        int GetInputRangeSettingI(int input);
    }
}
