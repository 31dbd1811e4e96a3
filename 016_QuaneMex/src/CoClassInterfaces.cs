/*
 * The interface named after each coclass of the QuaneMex type library. Each one stands for the
 * coclass's default interface together with its event interface, and the FRC*Class of the same
 * name implements it. Types that only travel as arguments or results (FRCIOConfig, FRCTPLabel,
 * FRCRobotErrorInfo, ...) have no class here and no members: the code only passes them on.
 */
namespace QuaneMex
{
    public interface FRCAlarms : IAlarms, IAlarmNotify_Event { }
    public interface FRCAnalogIOSignal : IAnalogIOSignal, IIOSignalEvents_Event { }
    public interface FRCApplications : IApplications { }
    public interface FRCAxesCollection : IAxesCollection { }
    public interface FRCCurGroupPosition : ICurGroupPosition, ICurGroupPositionEvents_Event { }
    public interface FRCCurPosition : ICurPosition, ICurPositionEvents_Event { }
    public interface FRCDigitalIOSignal : IDigitalIOSignal, IIOSignalEvents_Event { }
    public interface FRCFeatures : IFeatures { }
    public interface FRCFlagSignal : IRobotIOSignal, IIOSignalEvents_Event { }
    public interface FRCGroupIOSignal : IAnalogIOSignal, IIOSignalEvents_Event { }
    public interface FRCGroupPosition : IGroupPosition, IGroupPositionEvents_Event { }
    public interface FRCIOConfig { }
    public interface FRCIOConfigs : IIOConfigs, IIOConfigsEvents_Event { }
    public interface FRCIOSignal : IIOSignal2, IIOSignalEvents_Event { }
    public interface FRCIOSignals : IIOSignals, IIOSignalsEvents_Event { }
    public interface FRCIOTypes : IIOTypes, IIOTypesEvents_Event { }
    public interface FRCIndGroupPosition : IIndGroupPosition, IIndGroupPositionEvents_Event { }
    public interface FRCIndPosition : IIndPosition, IIndPositionEvents_Event { }
    public interface FRCJoint : IJoint { }
    public interface FRCKARELProgram : IKARELProgram, IKARELProgramEvents_Event { }
    public interface FRCLaserAnalogIOSignal : IAnalogIOSignal, IIOSignalEvents_Event { }
    public interface FRCLaserDigitalIOSignal : IDigitalIOSignal, IIOSignalEvents_Event { }
    public interface FRCMarkerSignal : IRobotIOSignal, IIOSignalEvents_Event { }
    public interface FRCMotionErrorInfo { }
    public interface FRCPLCIOSignal : IUOPIOSignal, IIOSignalEvents_Event { }
    public interface FRCPacket : IPacket { }
    public interface FRCPacketEvent { }
    public interface FRCPipe : IPipe, IPipeEvents_Event { }
    public interface FRCPipeFields : IPipeFields { }
    public interface FRCPipePosition : IPipePosition { }
    public interface FRCPipes : IPipes, IPipesEvents_Event { }
    public interface FRCPosition : IPosition2, IPositionEvents_Event { }
    public interface FRCProgram : IProgram, IProgramEvents_Event { }
    public interface FRCPrograms : IPrograms, IProgramsEvents_Event { }
    public interface FRCRobManProxy : IRobManProxy, IRobManProxyEvents_Event { }
    public interface FRCRobot : IRobot2, IRobotEvents_Event { }
    public interface FRCRobotErrorInfo { }
    public interface FRCRobotIOSignal : IRobotIOSignal, IIOSignalEvents_Event { }
    public interface FRCSOPIOSignal : IUOPIOSignal, IIOSignalEvents_Event { }
    public interface FRCScatteredAccess : IScatteredAccess { }
    public interface FRCSelectedLines : ISelectedLines, ISelectedLinesEvents_Event { }
    public interface FRCSynchApplData : ISynchApplData { }
    public interface FRCSynchApplDataItem { }
    public interface FRCSysGroupPosition : ISysGroupPosition, ISysGroupPositionEvents_Event { }
    public interface FRCSysPosition : ISysPosition, ISysPositionEvents_Event { }
    public interface FRCSysPositions : ISysPositions, ISysPositionsEvents_Event { }
    public interface FRCTPApplDataCollection : ITPApplDataCollection, ITPApplDataCollectionEvents_Event { }
    public interface FRCTPApplDataHelper : ITPApplDataHelper, ITPApplDataEvents_Event { }
    public interface FRCTPIOSignal : IUOPIOSignal, IIOSignalEvents_Event { }
    public interface FRCTPInstruction { }
    public interface FRCTPInstructions : ITPInstructions { }
    public interface FRCTPLabel { }
    public interface FRCTPLabels : ITPLabels, ITPLabelsEvents_Event { }
    public interface FRCTPLineHelper : ITPLineHelper, ITPLineEvents_Event { }
    public interface FRCTPLines : ITPLines, ITPLinesEvents_Event { }
    public interface FRCTPPosition : ITPPosition, ITPPositionEvents_Event { }
    public interface FRCTPPositions : ITPPositions, ITPPositionsEvents_Event { }
    public interface FRCTPProgram : ITPProgram, ITPProgramEvents_Event { }
    public interface FRCTPScreen : ITPScreen, ITPScreenEvents_Event { }
    public interface FRCTPSimpleLine : ITPSimpleLine { }
    public interface FRCTask : ITask, ITaskEvents_Event { }
    public interface FRCTasks : ITasks, ITasksEvents_Event { }
    public interface FRCUOPIOSignal : IUOPIOSignal, IIOSignalEvents_Event { }
    public interface FRCUserIOSignal : IUserIOSignal, IIOSignalEvents_Event { }
    public interface FRCUserIOSignals : IUserIOSignals, IUserIOSignalsEvents_Event { }
    public interface FRCUserIOType { }
    public interface FRCVRProgram : IProgram, IProgramEvents_Event { }
    public interface FRCVar : IVar, IVarEvents_Event { }
    public interface FRCVarPosition : IVarPosition, IPositionEvents_Event { }
    public interface FRCVars : IVars, IVarsEvents_Event { }
    public interface FRCVector : IVector { }
    public interface FRCWeldDigitalIOSignal : IDigitalIOSignal, IIOSignalEvents_Event { }
    public interface FRCWeldStickIOSignal : IDigitalIOSignal, IIOSignalEvents_Event { }
    public interface FRCXyzWpr : IXyzWpr { }
}
