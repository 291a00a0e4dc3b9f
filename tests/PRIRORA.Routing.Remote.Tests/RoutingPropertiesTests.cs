/*
 * Checks which routing actions RoutingPropertiesFactory offers for given subjects and results.
 * Build passes a physical and a logical grouping mode to GetRoutingType, whose answer depends on
 * HasGroupingModeAwareRouting, so each test sets the static options it needs after the constructor
 * has reset them. Tests call Build again after changing a subject or result.
 */
using System;
using PRIRORA.NetworkTypes;
using PRIRORA.Routing.Remote.Querying;
using PRIRORA.Routing.Remote.Querying.RoutingProperties;
using Xunit;
using static PRIRORA.Routing.Remote.Tests.TestTrees;

namespace PRIRORA.Routing.Remote.Tests
{
    public class RoutingPropertiesTests
    {
        public RoutingPropertiesTests()
        {
            ResetOptions();
        }

        private static RoutingProperties Build(Subjects subjects, params RoutingQueryResult[] results)
        {
            // With grouping mode aware routing on, this pair maps to LogicalToPhysical, as the
            // test below expects for both orders.
            var behaviour = RoutingPropertiesFactory.GetRoutingType(GroupingMode.Physical, GroupingMode.Logical);
            return RoutingPropertiesFactory.Build(new RoutingPropertiesFactoryParams(new RoutingPropertiesParams(subjects, results), behaviour));
        }

        [Fact]
        public void SingleComponentOffersMakeUntilRoutedThenUnmake()
        {
            var component = Result("L", 1);
            // One unrouted destination subject and one routable component: only a single make is
            // offered.
            var properties = Build(SubjectsOf(Destination, 1), component);
            Assert.True(properties.RoutesCanBeMade);
            Assert.False(properties.RoutesCanBeUnmadeToSubjects);
            Assert.False(properties.RoutesCanBeMadeExhaustively);

            component.SubjectIsRouted = true;
            // Rebuilt after the component is routed, the properties now offer unmake to the
            // subject instead of make.
            properties = Build(SubjectsOf(Destination, 1), component);
            Assert.False(properties.RoutesCanBeMade);
            Assert.True(properties.RoutesCanBeUnmadeToSubjects);
        }

        [Fact]
        public void TwoComponentsOfferMakeAllThenReplaceAllOnceSubjectsAreRouted()
        {
            var subjects = SubjectsOf(Destination, 2);
            // The stereo result has two components against two subjects, so make all is offered
            // instead of a single make. Once the subjects report routed, replace all takes its
            // place.
            var stereo = Result("Stereo", 0, Result("L", 1), Result("R", 2));
            var properties = Build(subjects, stereo);
            Assert.True(properties.RoutesCanBeMadeExhaustively);
            Assert.False(properties.RoutesCanBeReplacedExhaustively);
            Assert.Equal(2u, properties.ComponentCount);

            subjects.SubjectsAreRouted = true;
            properties = Build(subjects, stereo);
            Assert.False(properties.RoutesCanBeMadeExhaustively);
            Assert.True(properties.RoutesCanBeReplacedExhaustively);
        }

        [Fact]
        public void GroupingModesPickTheRoutingBehaviour()
        {
            Assert.Equal(GroupingModeRoutingBehaviour.None, RoutingPropertiesFactory.GetRoutingType(GroupingMode.Logical, GroupingMode.Logical));

            Options.Options.HasGroupingModeAwareRouting = true;
            // With the option on, a pair with one logical and one physical mode gives
            // LogicalToPhysical in either order.
            Assert.Equal(GroupingModeRoutingBehaviour.LogicalToLogical, RoutingPropertiesFactory.GetRoutingType(GroupingMode.Logical, GroupingMode.Logical));
            Assert.Equal(GroupingModeRoutingBehaviour.LogicalToPhysical, RoutingPropertiesFactory.GetRoutingType(GroupingMode.Logical, GroupingMode.Physical));
            Assert.Equal(GroupingModeRoutingBehaviour.LogicalToPhysical, RoutingPropertiesFactory.GetRoutingType(GroupingMode.Physical, GroupingMode.Logical));
            Assert.Equal(GroupingModeRoutingBehaviour.PhysicalToPhysical, RoutingPropertiesFactory.GetRoutingType(GroupingMode.Physical, GroupingMode.Physical));
        }

        [Fact]
        public void GroupingModeAwarePropertiesOfferMakeAndMakeAll()
        {
            Options.Options.HasGroupingModeAwareRouting = true;
            Assert.True(Build(SubjectsOf(Destination, 1), Result("L", 1)).RoutesCanBeMade);

            // Two components again offer only make all, as they do without the option.
            var properties = Build(SubjectsOf(Destination, 2), Result("Stereo", 0, Result("L", 1), Result("R", 2)));
            Assert.True(properties.RoutesCanBeMadeExhaustively);
            Assert.False(properties.RoutesCanBeMade);
        }

        [Fact]
        public void GroupingModeAwarePropertiesTellWhichDestinationsCanBeUnmade()
        {
            // Without the option, a routed destination is not offered for unmaking.
            Assert.False(Build(SubjectsOf(Destination, 1, routed: true), Result("L", 1)).DestinationCanBeUnmade);

            Options.Options.HasGroupingModeAwareRouting = true;
            // With one routed destination subject, only the single unmake is offered. With two,
            // only unmake all is offered.
            var single = Build(SubjectsOf(Destination, 1, routed: true), Result("L", 1));
            Assert.True(single.DestinationCanBeUnmade);
            Assert.False(single.AllDestinationsCanBeUnmade);

            var pair = Build(SubjectsOf(Destination, 2, routed: true), Result("L", 1), Result("R", 2));
            Assert.False(pair.DestinationCanBeUnmade);
            Assert.True(pair.AllDestinationsCanBeUnmade);

            // With source subjects the results' own routing decides.
            var left = Result("L", 1);
            var right = Result("R", 2);
            // Neither result is routed, so unmake all is refused. Marking right as routed is
            // enough for the pair and for right on its own.
            Assert.False(Build(SubjectsOf(Source, 1), left, right).AllDestinationsCanBeUnmade);
            right.AnyIsRouted = true;
            Assert.True(Build(SubjectsOf(Source, 1), left, right).AllDestinationsCanBeUnmade);
            Assert.True(Build(SubjectsOf(Source, 1), right).DestinationCanBeUnmade);
        }

        [Fact]
        public void RestrictedResultBlocksMakeAndUnmakeAll()
        {
            Options.Options.CanUnmakeAllRoutesToSubjects = true;
            var component = Result("L", 1);
            // Unmake all is offered for a routed subject with the option on, until the component
            // is restricted. A restricted component also blocks make on an unrouted subject.
            Assert.True(Build(SubjectsOf(Destination, 1, routed: true), component).RoutesCanBeUnmadeExhaustively);

            component.IsRestricted = true;
            var properties = Build(SubjectsOf(Destination, 1, routed: true), component);
            Assert.False(properties.RoutesCanBeUnmadeExhaustively);
            Assert.False(Build(SubjectsOf(Destination, 1), component).RoutesCanBeMade);
        }

        [Fact]
        public void UnmakeAllNeedsItsOptionAndRoutedSubjects()
        {
            // Unmake all needs both the option and routed subjects: here the option is off, and
            // below the subjects are not routed.
            Assert.False(Build(SubjectsOf(Destination, 1, routed: true), Result("L", 1)).RoutesCanBeUnmadeExhaustively);

            Options.Options.CanUnmakeAllRoutesToSubjects = true;
            Assert.False(Build(SubjectsOf(Destination, 1), Result("L", 1)).RoutesCanBeUnmadeExhaustively);
        }

        [Fact]
        public void InvalidRoutingPointsOfferNothing()
        {
            Options.Options.CanUnmakeAllRoutesToSubjects = true;
            // An empty subject collection offers neither make nor unmake all, even though it
            // reports routed and the option is on.
            var noSubjects = Build(new Subjects(SubjectCollection.Empty, subjectsAreRouted: true), Result("L", 1));
            Assert.False(noSubjects.RoutesCanBeMade);
            Assert.False(noSubjects.RoutesCanBeUnmadeExhaustively);

            var noIo = Result("L", 1);
            // A result with no IO style offers no make and is not counted as IO.
            noIo.IoStyle = RoutingAssignerArgs.IoStyle.None;
            var properties = Build(SubjectsOf(Destination, 1), noIo);
            Assert.False(properties.RoutesCanBeMade);
            Assert.False(properties.AnyIsIO);
        }

        [Fact]
        public void UnknownRoutingBehaviourThrows()
        {
            var @params = new RoutingPropertiesParams(SubjectsOf(Destination, 1), new[] { Result("L", 1) });
            // 99 is no GroupingModeRoutingBehaviour member, so the factory throws.
            Assert.Throws<ArgumentException>(() => RoutingPropertiesFactory.Build(new RoutingPropertiesFactoryParams(@params, (GroupingModeRoutingBehaviour)99)));
        }
    }
}
