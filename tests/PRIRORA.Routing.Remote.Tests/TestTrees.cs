/*
 * Shared builders for the routing tests: source and destination shorthands, a reset for the static
 * routing options, fixed addresses and routable result trees. Tests run one at a time, because the
 * options and the trace settings are static and shared between tests.
 */
using System.Collections.Generic;
using PRIRORA.IONet;
using PRIRORA.NetworkTypes;
using PRIRORA.Routing.Remote;
using PRIRORA.Routing.Remote.Querying;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIRORA.Routing.Remote.Tests
{
    // The caller's side of IProvidesSubjects, as a routing panel hands its subjects in.
    internal sealed class Subjects : IProvidesSubjects
    {
        public Subjects(SubjectCollection subjectCollection, bool subjectsAreRouted = false)
        {
            SubjectCollection = subjectCollection;
            SubjectsAreRouted = subjectsAreRouted;
        }

        public SubjectCollection SubjectCollection { get; }

        public bool SubjectsAreRouted { get; set; }
    }

    internal static class TestTrees
    {
        public const RoutingAssignerArgs.IoStyle Source = RoutingAssignerArgs.IoStyle.IOType_Source;
        public const RoutingAssignerArgs.IoStyle Destination = RoutingAssignerArgs.IoStyle.IOType_Destination;

        /// <summary>
        /// Sets every option in Options back to off. An option added there needs a line here too,
        /// or it carries over between tests.
        /// </summary>
        public static void ResetOptions()
        {
            Options.Options.HasRoutingSpillAcrossDisparateArrangement = false;
            Options.Options.HasGroupingModeAwareRouting = false;
            Options.Options.CanRouteUnequalSourceAndDestination = false;
            Options.Options.CanUnmakeRoutesWhenSubjectHasMultipleComponents = false;
            Options.Options.CanUnmakeAllRoutesToSubjects = false;
            Options.Options.CanUnmakeAllRoutesToSelectedResults = false;
        }

        public static Address Addr(int channel, RoutingAssignerArgs.IoStyle ioStyle = Source)
        {
            // Every test address sits on 7.1, so Addr(3) prints as 7.1.3, and it uses the source
            // style unless told otherwise.
            return new Address(7, 1, channel, ioStyle);
        }

        /// <summary>Subjects of one IO style, one subject per channel, with the given component count.</summary>
        public static Subjects SubjectsOf(RoutingAssignerArgs.IoStyle ioStyle, ushort totalComponentCount, bool routed = false)
        {
            // Subject channels run from 1 to the component count on 9.1, apart from the 7.1
            // addresses of results. A count of 0 gives an empty collection.
            var subjects = new List<Subject>();
            for (int channel = 1; channel <= totalComponentCount; channel++)
                subjects.Add(new AddressedSubject(new Address(9, 1, channel, ioStyle)));
            return new Subjects(new SubjectCollection(subjects, ioStyle, SubjectStyle.Range, totalComponentCount), routed);
        }

        /// <summary>A routable, unrouted source result over the given nested results.</summary>
        public static RoutingQueryResult Result(string name, int channel, params RoutingQueryResult[] nested)
        {
            // The nested array is copied into a new list, so tests can add to or clear Nested
            // afterwards.
            return new RoutingQueryResult
            {
                DisplayName = name,
                Address = Addr(channel),
                IoStyle = Source,
                SubjectIsRoutable = true,
                Nested = new List<RoutingQueryResult>(nested),
            };
        }
    }
}
