using PriraTor.EVRARIACommon.DescriptionConverters.Localization;

namespace PriraTor.AlignmentObjects
{
    public enum AcquisitionSource
    {
        LiveCamera,
        ImageDatabase
    }
}
