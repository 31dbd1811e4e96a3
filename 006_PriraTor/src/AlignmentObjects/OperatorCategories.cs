/*
 * The two operator groups, matching the Editors and Manipulators split in AlignmentComponentTools.
 */
namespace PriraTor.AlignmentObjects
{
    public enum OperatorCategories
    {
        Manipulators,
        Editors
    }
}
