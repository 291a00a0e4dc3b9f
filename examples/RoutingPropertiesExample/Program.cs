/*
 * Builds a two-level stereo source result and two destination subjects, asks
 * RoutingPropertiesFactory for the routing behaviour between two physical grouping modes, builds
 * RoutingProperties from them, and prints each public property of the result. Control runs
 * straight through Main: first the global option is turned on, then the behaviour is chosen, then
 * the factory builds the properties.
 */
using System;
using System.Collections.Generic;
using PRIRORA.IONet;
using PRIRORA.NetworkTypes;
using PRIRORA.Routing.Remote;
using PRIRORA.Routing.Remote.Querying;
using PRIRORA.Routing.Remote.Querying.RoutingProperties;

namespace RoutingPropertiesExample
{
    // The caller hands its subjects in: here, two destination subjects that are not routed yet.
    internal sealed class DestinationSubjects : IProvidesSubjects
    {
        /// <summary>
        /// Both subjects are destination channels 1 and 2 on host 1, device 1, and the collection
        /// is given the destination style.
        /// </summary>
        public SubjectCollection SubjectCollection { get; } = new SubjectCollection(
            new Subject[]
            {
                new AddressedSubject(new Address(1, 1, 1, RoutingAssignerArgs.IoStyle.IOType_Destination)),
                new AddressedSubject(new Address(1, 1, 2, RoutingAssignerArgs.IoStyle.IOType_Destination)),
            },
            RoutingAssignerArgs.IoStyle.IOType_Destination, SubjectStyle.Range, 2);

        public bool SubjectsAreRouted => false;
    }

    internal static class Program
    {
        /// <summary>
        /// Every result this makes sits on host 2, device 1, with the given channel, and is a
        /// routable source; the nested results are copied into a new list.
        /// </summary>
        private static RoutingQueryResult Source(string name, int channel, params RoutingQueryResult[] nested)
        {
            return new RoutingQueryResult
            {
                DisplayName = name,
                Address = new Address(2, 1, channel, RoutingAssignerArgs.IoStyle.IOType_Source),
                IoStyle = RoutingAssignerArgs.IoStyle.IOType_Source,
                SubjectIsRoutable = true,
                Nested = new List<RoutingQueryResult>(nested),
            };
        }

        private static void Main()
        {
            // Options is static, so this flag stays set for the rest of the process, including the
            // factory calls below.
            PRIRORA.Options.Options.HasGroupingModeAwareRouting = true;

            // Stereo sits at 2.1.0 with L at 2.1.1 and R at 2.1.2 as its children; channel 0 masks
            // the channel level.
            RoutingQueryResult stereoSource = Source("Stereo", 0, Source("L", 1), Source("R", 2));
            GroupingModeRoutingBehaviour behaviour = RoutingPropertiesFactory.GetRoutingType(GroupingMode.Physical, GroupingMode.Physical);
            RoutingProperties properties = RoutingPropertiesFactory.Build(new RoutingPropertiesFactoryParams(
                new RoutingPropertiesParams(new DestinationSubjects(), new[] { stereoSource }), behaviour));

            Console.WriteLine($"{behaviour} routing of {stereoSource}");
            // Reflection lists each public property of RoutingProperties, so the output follows
            // that type without changes here.
            foreach (var property in typeof(RoutingProperties).GetProperties())
            {
                Console.WriteLine($"{property.Name}: {property.GetValue(properties)}");
            }
        }
    }
}
