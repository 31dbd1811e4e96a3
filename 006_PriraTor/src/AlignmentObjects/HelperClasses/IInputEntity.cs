namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// A component whose results can be the input of another component
    /// </summary>
    public interface IInputEntity
    {
    }
}
