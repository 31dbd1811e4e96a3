/*
 * Turns a component type name plus a display name into a new sensor, operator or detector object,
 * each given a fresh Guid. Callers get the single shared factory through GetInstance, which
 * creates it on the first call. They then call Construct with the enum member name as text and the
 * display name as the first extra argument. Construct parses the text and picks the class by enum
 * value. The six Cognex detector kinds are built by ConstructCognex, and only after an
 * installation check; when that check fails the result is null instead of an exception.
 */
using System;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Operators;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.Factories
{
    /// <summary>
    /// A Singleton class used to construct Component objects.
    /// </summary>
    public class ComponentFactory : EVRARIACommon.Factories.BaseFactory<AlignmentComponentTools>
    {
        #region Singleton and Constructors

        /// <summary>
        /// The one and only instance of this class.
        /// </summary>
        private static ComponentFactory m_Obj = null;

        /// <summary>
        /// Private constructor to implement singleton pattern
        /// </summary>
        private ComponentFactory()
        {
        }
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call; the constructor is private, so this is the only way to obtain a factory.
        /// </summary>
        public static ComponentFactory GetInstance()
        {
            if (m_Obj == null)
            {
                m_Obj = new ComponentFactory();
            }
            return m_Obj;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Parameterized constructor of Component.
        /// Common parameter are
        /// string Name
        /// </summary>
        /// <param name="param"></param>
        /// <returns>
        /// Component based on what string is specified in szType.
        /// If a Cognex component is specified and Cognex is not installed, returns null.
        /// </returns>
        public override object Construct(string szType, params object[] param)
        {
            // Enum.Parse matches the member name case-sensitively and throws ArgumentException for
            // an unknown name. A numeric string such as "3" also parses, even when it matches no
            // member, and such a value reaches the default case below.
            AlignmentComponentTools eType = (AlignmentComponentTools)Enum.Parse(typeof(AlignmentComponentTools), szType);
            object obj = null;
            // The first extra argument must be the name as a string. An empty param array throws
            // IndexOutOfRangeException and a non-string value throws InvalidCastException; any
            // further arguments are ignored.
            string name = (string)param[0];
            // Every call makes a new Guid, so two components built with the same name still have
            // distinct identities.
            Guid guid = Guid.NewGuid();

            switch (eType)
            {
                case AlignmentComponentTools.SensorCamera:
                    obj = new SensorCamera(name, guid);
                    break;
                case AlignmentComponentTools.SensorBox:
                    obj = new SensorBox(name, guid);
                    break;
                case AlignmentComponentTools.SensorCircle:
                    obj = new SensorCircle(name, guid);
                    break;
                case AlignmentComponentTools.SensorFile:
                    obj = new SensorFile(name, guid);
                    break;
                case AlignmentComponentTools.OperatorAdd:
                    obj = new OperatorAdd(name, guid);
                    break;
                case AlignmentComponentTools.OperatorSubtract:
                    obj = new OperatorSubtract(name, guid);
                    break;
                case AlignmentComponentTools.OperatorShift:
                    obj = new OperatorShift(name, guid);
                    break;
                case AlignmentComponentTools.OperatorMap:
                    obj = new OperatorMap(name, guid);
                    break;
                case AlignmentComponentTools.OperatorScale:
                    obj = new OperatorScale(name, guid);
                    break;
                case AlignmentComponentTools.OperatorCrop:
                    obj = new OperatorCrop(name, guid);
                    break;
                case AlignmentComponentTools.OperatorRotate:
                    obj = new OperatorRotate(name, guid);
                    break;
                case AlignmentComponentTools.OperatorMirror:
                    obj = new OperatorMirror(name, guid);
                    break;
                case AlignmentComponentTools.OperatorHighPass:
                    obj = new OperatorHighpass(name, guid);
                    break;
                case AlignmentComponentTools.OperatorLowPass:
                    obj = new OperatorLowpass(name, guid);
                    break;
                case AlignmentComponentTools.DetectorEdge:
                    obj = new DetectorEdge(name, guid);
                    break;
                case AlignmentComponentTools.DetectorSeam:
                    obj = new DetectorSeam(name, guid);
                    break;
                case AlignmentComponentTools.DetectorCorrelation:
                    obj = new DetectorCorrelation(name, guid);
                    break;
                case AlignmentComponentTools.DetectorCognexPatMax:
                case AlignmentComponentTools.DetectorCognexCaliper:
                case AlignmentComponentTools.DetectorCognexBlob:
                case AlignmentComponentTools.DetectorCognexFindLine:
                case AlignmentComponentTools.DetectorCognexFindCircle:
                case AlignmentComponentTools.DetectorCognexFindEllipse:
                    // When Cognex is not installed, obj stays null and null is returned, so
                    // callers must handle a null result for these six kinds.
                    if (CognexInstallationChecker.IsCognexInstalled())
                    {
                        obj = ConstructCognex(eType, name, guid);
                    }
                    break;
                default:
                    // Enum values that have no case here end in NotSupportedException, whose
                    // message is the localized resource text formatted with the enum name.
                    throw new NotSupportedException(String.Format(Resources.ComponentFactoryTypeNotSupported, eType.ToString()));
            }
            return obj;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reached from Construct only for the six Cognex kinds, and only after the installation
        /// check passed; its default branch returns null.
        /// </summary>
        private object ConstructCognex(AlignmentComponentTools eType, string name, Guid guid)
        {
            switch (eType)
            {
                case AlignmentComponentTools.DetectorCognexPatMax:
                    return new DetectorCognexPatMax(name, guid);
                case AlignmentComponentTools.DetectorCognexCaliper:
                    return new DetectorCognexCaliper(name, guid);
                case AlignmentComponentTools.DetectorCognexBlob:
                    return new DetectorCognexBlob(name, guid);
                case AlignmentComponentTools.DetectorCognexFindLine:
                    return new DetectorCognexFindLine(name, guid);
                case AlignmentComponentTools.DetectorCognexFindCircle:
                    return new DetectorCognexFindCircle(name, guid);
                case AlignmentComponentTools.DetectorCognexFindEllipse:
                    return new DetectorCognexFindEllipse(name, guid);
                default:
                    return null;
            }
        }
        #endregion

    }
}
