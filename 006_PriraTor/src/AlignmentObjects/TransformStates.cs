namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// Different values of states that a <see cref="Transform"/> can be in.
    /// </summary>
    public enum TransformStates
    {
        Uninitialized = 0,
        Valid = 1,
        Invalid = 2
    }
}
