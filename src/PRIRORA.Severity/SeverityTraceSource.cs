/*
 * TraceSource subclass whose two constructors pass the name, and optionally a default level,
 * straight to the base.
 */
using System.Diagnostics;

namespace PRIRORA.Severity
{
    public class SeverityTraceSource : TraceSource
    {
        public SeverityTraceSource(string name) : base(name) { }

        public SeverityTraceSource(string name, SourceLevels defaultLevel) : base(name, defaultLevel) { }
    }
}
