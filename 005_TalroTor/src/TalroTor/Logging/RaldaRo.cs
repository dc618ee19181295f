namespace TalroTor.Logging
{
    /// <summary>
    /// Trace scope around one operation, as <see cref="OceanTracer"/>: 013 and 018 open it under
    /// this name.
    /// </summary>
    public class RaldaRo : OceanTracer
    {
        public RaldaRo(string operationName)
            : base(operationName)
        {
        }
    }
}
