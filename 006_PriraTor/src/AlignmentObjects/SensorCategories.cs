namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// Represents what this sensors category is when we return values
    /// </summary>
    public enum SensorCategories
    {
        None,
        Image,
        LDDHeight,
        ZSensor
    }
}
