/*
 * Bundles the routing inputs with the behaviour that RoutingPropertiesFactory.Build switches on;
 * both are read-only, set once, and not null-checked here.
 */
namespace PRIRORA.Routing.Remote.Querying.RoutingProperties {
    public class RoutingPropertiesFactoryParams {
        public RoutingPropertiesFactoryParams(
            RoutingPropertiesParams routingPropertiesParams,
            GroupingModeRoutingBehaviour groupingModeRoutingBehaviour) {
            this.RoutingPropertiesParams = routingPropertiesParams;
            this.GroupingModeRoutingBehaviour = groupingModeRoutingBehaviour;
        }

        public RoutingPropertiesParams RoutingPropertiesParams { get; }
        public GroupingModeRoutingBehaviour GroupingModeRoutingBehaviour { get; }
    }
}
