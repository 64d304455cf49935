namespace Priretro.Analytics
{
    /// <summary>
    /// Describes the progression status for progression events.
    /// </summary>
    public enum ProgressionStatus
    {
        /// <summary>
        /// Being first, Undefined is the default value of this enum.
        /// </summary>
        Undefined,
        Start,
        Complete,
        Fail
    }
}
