/*
 * Round-trips the routing wire types through both DataContractSerializer and protobuf-net. It
 * checks that subject collections, result trees, auto routes and operation results keep their
 * values, subtypes and text form. RoundTrips returns one copy per format, so each assertion runs
 * once for each format.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using PRIRORA.NetworkTypes;
using PRIRORA.Routing.Remote.Querying;
using ProtoBuf;
using Xunit;
using static PRIRORA.Routing.Remote.Tests.TestTrees;

namespace PRIRORA.Routing.Remote.Tests
{
    public class WireTests
    {
        // Each value as it arrives through each of the two wire formats that its contract declares.
        private static T[] RoundTrips<T>(T value)
        {
            // Each stream is rewound after writing because reading starts at the current position.
            // Both streams are disposed only when the method returns, after both copies have been
            // read.
            var dataContract = new DataContractSerializer(typeof(T));
            using var dataContractStream = new MemoryStream();
            dataContract.WriteObject(dataContractStream, value);
            dataContractStream.Position = 0;

            using var protobufStream = new MemoryStream();
            Serializer.Serialize(protobufStream, value);
            protobufStream.Position = 0;

            // The data contract copy comes first and the protobuf copy second.
            return new[] { (T)dataContract.ReadObject(dataContractStream), Serializer.Deserialize<T>(protobufStream) };
        }

        [Fact]
        public void SubjectCollectionKeepsItsMixedSubjects()
        {
            var routingSubject = new RoutingSubject(AssignerRegularity.None, 3, 2, new RoutingAssignerArgs.IoRoutingPoint(Destination, RoutingAssignerArgs.RoutingPoint.None));
            // The collection mixes an addressed subject and a routing subject, so each format must
            // restore the right subtype for each item, which the type list below checks.
            var original = new SubjectCollection(new Subject[] { new AddressedSubject(Addr(1, Destination)), routingSubject },
                Destination, SubjectStyle.Selection, 3, true);

            foreach (var copy in RoundTrips(original))
            {
                Assert.True(copy.AreSubjectsEqual(original));
                Assert.Equal(new[] { typeof(AddressedSubject), typeof(RoutingSubject) }, copy.Select(s => s.GetType()));
                Assert.Equal(original.ToString(), copy.ToString());
                Assert.Equal((SubjectStyle.Selection, (ushort)3, Destination, true), (copy.Style, copy.TotalComponentCount, copy.IOStyle, copy.ContainsSubjectWithFullSummingCapacity));
            }
            // The text form lists the style, then each subject in brackets, and it must be the
            // same before and after the trip.
            Assert.Equal("Selection: [Subject: 7.1.1, Subject: None.3.2 'None' (IOType_Destination)]", original.ToString());
        }

        [Fact]
        public void SubjectAndQueryResultsKeepsItsResultTree()
        {
            var tree = Result("Stereo", 0, Result("L", 1), Result("R", 2));
            // Routing only R checks that the flag lands on the right nested result after the trip,
            // not just on the first.
            tree.Nested[1].SubjectIsRouted = true;
            var original = new SubjectAndQueryResults(new AddressedSubject(Addr(9, Destination)), new[] { tree }, 42);

            foreach (var copy in RoundTrips(original))
            {
                var copiedTree = copy.QueryResults[0];
                Assert.Equal(tree.Address, copiedTree.Address);
                Assert.Equal(new[] { "L", "R" }, copiedTree.Nested.Select(r => r.DisplayName));
                Assert.True(copiedTree.Nested[1].SubjectIsRouted);
                Assert.Equal(Addr(2), copiedTree.Nested[1].Address);
                Assert.Equal(original.ToString(), copy.ToString());
            }
            // The text form joins the subject, the top level results and the trailing number 42,
            // each in brackets.
            Assert.Equal("SubjectAndQueryResults [Subject: 7.1.9][Stereo at 7.1.0 [nested: 2]][42]", original.ToString());
        }

        [Fact]
        public void SubjectAndAutoRoutesKeepsItsTargets()
        {
            // Subject and target use different channels and IO styles, so a swapped pair would
            // fail the asserts.
            var original = new SubjectAndAutoRoutes(new AddressedSubject(Addr(1)), new[] { new AutoRoute(Addr(1), Addr(5, Destination)) }, 7);

            foreach (var copy in RoundTrips(original))
            {
                Assert.Equal(Addr(1), copy.AutoRoutes[0].Subject);
                Assert.Equal(Addr(5, Destination), copy.AutoRoutes[0].Target);
                Assert.Equal("SubjectAndAutoRoutes [Subject: 7.1.1][7.1.5][7]", copy.ToString());
            }
        }

        [Fact]
        public void OperationResultKeepsItsValues()
        {
            // Both values are set away from their defaults, so a field that is lost on the way
            // would show up.
            foreach (var copy in RoundTrips(new OperationResult { OperationId = 12, RoutingSuccess = true }))
            {
                Assert.Equal(12, copy.OperationId);
                Assert.True(copy.RoutingSuccess);
            }
        }
    }
}
