namespace TalroTor.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Trace scope around one operation: opening it starts a logical operation of that name and
    /// traces its start; disposing it traces the end with the time taken and stops the operation.
    /// </summary>
    public class OceanTracer : IDisposable
    {
        private const string TraceCategory = "OceanTracer";

        private readonly string operationName;
        private readonly Stopwatch stopwatch;

        public OceanTracer(string operationName)
        {
            this.operationName = operationName;
            Trace.CorrelationManager.StartLogicalOperation(operationName);
            Trace.WriteLine("Start " + operationName, TraceCategory);
            this.stopwatch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            this.stopwatch.Stop();
            Trace.WriteLine("End " + this.operationName + " (" + this.stopwatch.ElapsedMilliseconds + " ms)", TraceCategory);
            Trace.CorrelationManager.StopLogicalOperation();
        }
    }
}
