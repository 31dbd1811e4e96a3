using Resources = PriraTor.Properties.Resources;

namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// Mode control over saving images for alignment in cases of pass or fail or for both passing and failing images.
    /// </summary>
    public enum ImageDatabaseSaveMode
    {
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentImageDatabaseSaveMode_never))]
        Never = 0,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentImageDatabaseSaveMode_onFailure))]
        SaveOnFailure = 1,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentImageDatabaseSaveMode_always))]
        Always = 2,
    }
}
