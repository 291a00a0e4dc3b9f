using System;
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
            var behaviour = RoutingPropertiesFactory.GetRoutingType(GroupingMode.Physical, GroupingMode.Logical);
            return RoutingPropertiesFactory.Build(new RoutingPropertiesFactoryParams(new RoutingPropertiesParams(subjects, results), behaviour));
        }

        [Fact]
        public void SingleComponentOffersMakeUntilRoutedThenUnmake()
        {
            var component = Result("L", 1);
            var properties = Build(SubjectsOf(Destination, 1), component);
            Assert.True(properties.RoutesCanBeMade);
            Assert.False(properties.RoutesCanBeUnmadeToSubjects);
            Assert.False(properties.RoutesCanBeMadeExhaustively);

            component.SubjectIsRouted = true;
            properties = Build(SubjectsOf(Destination, 1), component);
            Assert.False(properties.RoutesCanBeMade);
            Assert.True(properties.RoutesCanBeUnmadeToSubjects);
        }
    }
}
