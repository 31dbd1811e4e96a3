/*
 * Lists every component tool: four sensors, ten operators split into editors and manipulators, and
 * nine detectors. Each member carries a localized description looked up by resource key through
 * nameof, so renaming a resource breaks the build instead of showing missing text. The Factory
 * attribute names ComponentFactory as the enum's factory type. OperatorScale and OperatorLowPass
 * are marked Browsable(false), so consumers that honor that attribute hide them, but they keep
 * their numbers.
 */
using System.ComponentModel;
using PriraTor.EVRARIACommon.Factories;
using Resources = PriraTor.Properties.Resources;

namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// Values used by <see cref="AlignmentOperator"/> to initialize Sensors, Operators, and Detectors.
    /// </summary>
    [Factory(typeof(Factories.ComponentFactory))]
    public enum AlignmentComponentTools
    {
        //Sensors
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_SensorCamera))]
        SensorCamera,

        /// <summary>
        /// Values are implicit, counting from SensorCamera at 0, so inserting or reordering a
        /// member renumbers every member after it.
        /// </summary>
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_SensorBox))]
        SensorBox,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_SensorCircle))]
        SensorCircle,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_SensorFile))]
        SensorFile,

        //Operators

        //Editors

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorAdd))]
        OperatorAdd,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorSubtract))]
        OperatorSubtract,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorShift))]
        OperatorShift,

        //Manipulators

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorMap))]
        OperatorMap,

        /// <summary>
        /// Hidden, but still value 8, so the members after it are unaffected by whether it is
        /// shown.
        /// </summary>
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorScale))]
        [Browsable(false)]
        OperatorScale,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorCrop))]
        OperatorCrop,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorRotate))]
        OperatorRotate,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorMirror))]
        OperatorMirror,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorHighPass))]
        OperatorHighPass,

        /// <summary>
        /// Also hidden; its value is 13.
        /// </summary>
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_OperatorLowPass))]
        [Browsable(false)]
        OperatorLowPass,

        //Detectors
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorEdge))]
        DetectorEdge,

        /// <summary>
        /// DetectorSeam is 15: fourteen tools precede it, including both hidden operators.
        /// </summary>
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorSeam))]
        DetectorSeam,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorCorrelation))]
        DetectorCorrelation,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorCognexPatMax))]
        DetectorCognexPatMax,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorCognexCaliper))]
        DetectorCognexCaliper,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorCognexBlob))]
        DetectorCognexBlob,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorCognexFindLine))]
        DetectorCognexFindLine,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorCognexFindCircle))]
        DetectorCognexFindCircle,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentComponentTools_DetectorCognexFindEllipse))]
        DetectorCognexFindEllipse
    }
}
