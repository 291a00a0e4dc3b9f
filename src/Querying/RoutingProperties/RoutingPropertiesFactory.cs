/*
 * Chooses which RoutingProperties implementation evaluates a query. GetRoutingType maps the
 * subjects' and results' grouping modes to a GroupingModeRoutingBehaviour, and that value, carried
 * in RoutingPropertiesFactoryParams, decides which class Build constructs. Build returns
 * StandardRoutingProperties for None and GroupingModeAwareRoutingProperties for each paired
 * behaviour.
 */
using System;
using PRIRORA.UtilsLib;

namespace PRIRORA.Routing.Remote.Querying.RoutingProperties {
    public static class RoutingPropertiesFactory {
        public static RoutingProperties Build( RoutingPropertiesFactoryParams factoryParams ) {
            PriroraAssert.Assert( factoryParams != null );

            RoutingProperties routingProperties;
            
            // The three grouping-aware values share one implementation; only
            // RoutingPropertiesParams is passed to it, not the behaviour itself.
            switch (factoryParams.GroupingModeRoutingBehaviour) {
                case GroupingModeRoutingBehaviour.None:
                    routingProperties = StandardRoutingProperties.Build(factoryParams.RoutingPropertiesParams);
                    break;
                
                case GroupingModeRoutingBehaviour.LogicalToLogical:
                case GroupingModeRoutingBehaviour.LogicalToPhysical:
                case GroupingModeRoutingBehaviour.PhysicalToPhysical:
                    routingProperties = GroupingModeAwareRoutingProperties.Build(factoryParams.RoutingPropertiesParams); 
                    break;

                // Reached only for an int cast to the enum outside its four defined values.
                default:
                    throw new ArgumentException( $"Unknown RoutingType enum entry {factoryParams.GroupingModeRoutingBehaviour} not supported yet." );
            }

            PriroraAssert.Assert(routingProperties != null);
            return routingProperties;
        }
        
        public static GroupingModeRoutingBehaviour GetRoutingType( GroupingMode subjectsGroupingMode, GroupingMode resultsGroupingMode ) {
            // With this option off, every mode pair maps to None, so Build picks the standard
            // rules.
            if (!Options.Options.HasGroupingModeAwareRouting) {
                return GroupingModeRoutingBehaviour.None;
            }
            
            if (subjectsGroupingMode == GroupingMode.Logical && resultsGroupingMode == GroupingMode.Logical) {
                return GroupingModeRoutingBehaviour.LogicalToLogical;
            }

            // Mixed modes map to LogicalToPhysical in either direction: Physical subjects with
            // Logical results give the same value as the reverse.
            if ((subjectsGroupingMode == GroupingMode.Logical && resultsGroupingMode == GroupingMode.Physical) ||
                (subjectsGroupingMode == GroupingMode.Physical && resultsGroupingMode == GroupingMode.Logical)) {
                return GroupingModeRoutingBehaviour.LogicalToPhysical;
            }

            if (subjectsGroupingMode == GroupingMode.Physical && resultsGroupingMode == GroupingMode.Physical) {
                return GroupingModeRoutingBehaviour.PhysicalToPhysical;
            }

            // Reached only when a mode is an undefined GroupingMode value.
            throw new ArgumentException( "GroupingMode routing combination not support yet" );
        }
    }
}
