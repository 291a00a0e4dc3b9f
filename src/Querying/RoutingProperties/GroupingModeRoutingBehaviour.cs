/*
 * Names how subject and result grouping modes pair for routing.
 */
namespace PRIRORA.Routing.Remote.Querying.RoutingProperties {
    public enum GroupingModeRoutingBehaviour {
        None = 0,
        LogicalToLogical = 1,
        LogicalToPhysical = 2,
        PhysicalToPhysical = 3,
    }
}
