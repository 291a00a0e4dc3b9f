/*
 * Checks that property changes are written to the verbose trace source only for properties
 * selected by DebugPropertyFlags and for addresses listed in AddressesToTrace.
 */
using System.Diagnostics;
using System.IO;
using PRIRORA.Routing.Remote.Querying;
using Xunit;
using static PRIRORA.Routing.Remote.Tests.TestTrees;

namespace PRIRORA.Routing.Remote.Tests
{
    public class PropertyTraceTests
    {
        [Fact]
        public void MarkedPropertyOfMarkedAddressIsTraced()
        {
            var written = new StringWriter();
            // Initializing is raised as a trace source is set up, so this handler adds the writer
            // to the named source when it is created and collects what is written to it.
            TraceSource.Initializing += (sender, e) =>
            {
                if (e.TraceSource.Name == "RoutingQueryResult.VerbosePropertyTrace")
                    e.TraceSource.Listeners.Add(new TextWriterTraceListener(written));
            };
            var marked = new RoutingQueryResult { Address = Addr(3) };
            var unmarked = new RoutingQueryResult { Address = Addr(4) };
            RoutingQueryResult.DebugPropertyFlags = RoutingQueryResult.DebugProperties.SubjectIsRouted | RoutingQueryResult.DebugProperties.Label;
            RoutingQueryResult.AddressesToTrace.Add(marked.Address);
            // IsHidden is not among the flags, and unmarked's address 7.1.4 is not listed, so only
            // two of these four changes should be traced. Label set to null appears with an empty
            // value.
            try
            {
                marked.SubjectIsRouted = true;
                marked.IsHidden = true;
                marked.Label = null;
                unmarked.SubjectIsRouted = true;
            }
            finally
            {
                // The flags and the address set are static, so they are restored even if a setter
                // throws, which leaves later tests untraced.
                RoutingQueryResult.DebugPropertyFlags = RoutingQueryResult.DebugProperties.None;
                RoutingQueryResult.AddressesToTrace.Clear();
            }

            Assert.Contains("7.1.3 - SubjectIsRouted: True", written.ToString());
            Assert.Contains("7.1.3 - Label: ", written.ToString());
            Assert.DoesNotContain("IsHidden", written.ToString());
            Assert.DoesNotContain("7.1.4", written.ToString());
        }
    }
}
