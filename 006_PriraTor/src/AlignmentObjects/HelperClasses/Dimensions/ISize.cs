namespace PriraTor.AlignmentObjects.HelperClasses.Dimensions
{
    /// <summary>
    /// A size
    /// </summary>
    public interface ISize
    {
        double Width { get; }
        double Height { get; }
    }
}
