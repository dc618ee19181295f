namespace TalroTor.EhrBank
{
    /// <summary>
    /// Reference point for a seek offset.
    /// </summary>
    public enum OffsetPoint
    {
        /// <summary>
        /// From the beginning
        /// </summary>
        Start,
        /// <summary>
        /// From the current point
        /// </summary>
        Current,
        /// <summary>
        /// From the last point
        /// </summary>
        End
    }
}
