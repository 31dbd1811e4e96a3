/*
 * An empty class whose XmlInclude attributes name the sensor, operator and detector component
 * types. An XmlSerializer built for this type therefore knows all of them and can write and read
 * them by their concrete type.
 */
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Operators;
using PriraTor.AlignmentObjects.Components.Sensors;
using System.Xml.Serialization;

namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// A new component type must be added to this list. Without it, such a serializer does not
    /// recognise that type and cannot write or read it.
    /// </summary>
    [XmlInclude(typeof(SensorCamera))]
    [XmlInclude(typeof(SensorBox))]
    [XmlInclude(typeof(SensorCircle))]

    [XmlInclude(typeof(OperatorAdd))]
    [XmlInclude(typeof(OperatorSubtract))]
    [XmlInclude(typeof(OperatorShift))]
    [XmlInclude(typeof(OperatorMap))]
    [XmlInclude(typeof(OperatorScale))]
    [XmlInclude(typeof(OperatorCrop))]
    [XmlInclude(typeof(OperatorRotate))]
    [XmlInclude(typeof(OperatorMirror))]
    [XmlInclude(typeof(OperatorHighpass))]
    [XmlInclude(typeof(OperatorLowpass))]

    [XmlInclude(typeof(DetectorEdge))]
    [XmlInclude(typeof(DetectorSeam))]
    [XmlInclude(typeof(DetectorCognexPatMax))]
    [XmlInclude(typeof(DetectorCorrelation))]
    [XmlInclude(typeof(DetectorForge))]

    public class AlignmentComponentXmlTemplate
    {
    }
}
