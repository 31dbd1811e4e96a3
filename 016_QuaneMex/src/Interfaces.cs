/*
 * The object interfaces of the QuaneMex type library that the coclasses list but nothing here calls
 * through: each carries no members, the FRC*Class implementing it declares the calls itself.
 * IRobotObject is the base of every object interface.
 */
namespace QuaneMex
{
    public interface IRobotObject { }
    public interface IAlarms : IRobotObject { }
    public interface IAnalogIOSignal : IRobotObject { }
    public interface IApplications : IRobotObject { }
    public interface IAxesCollection : IRobotObject { }
    public interface ICartesianFormat : IRobotObject { }
    public interface ICurGroupPosition : IRobotObject { }
    public interface ICurPosition : IRobotObject { }
    public interface IDigitalIOSignal : IRobotObject { }
    public interface IFeatures : IRobotObject { }
    public interface IGroupPosition : IRobotObject { }
    public interface IPrograms : IRobotObject { }
    public interface IRobManProxy : IRobotObject { }
    public interface IRobot2 : IRobotObject { }
    public interface IRobotIOSignal : IRobotObject { }
    public interface IScatteredAccess : IRobotObject { }
    public interface ISelectedLines : IRobotObject { }
    public interface ISynchApplData : IRobotObject { }
    public interface ISysGroupPosition : IRobotObject { }
    public interface ISysPosition : IRobotObject { }
    public interface IUserIOSignals : IRobotObject { }
    public interface IVar : IRobotObject { }
    public interface IVarPosition : IRobotObject { }
    public interface IVars : IRobotObject { }
    public interface IVector : IRobotObject { }
}
