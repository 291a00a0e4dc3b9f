/*
 * Recognises a result whose nested children each wrap exactly one component, so
 * StandardRoutingProperties can treat it as a parent of components and collect those components.
 */
using System.Collections.Generic;
using PRIRORA.IONet;
using PRIRORA.NetworkTypes;
using PRIRORA.Routing.Remote.EnumerableExtensions;

namespace PRIRORA.Routing.Remote.Querying.RoutingProperties {
    internal static class RoutingQueryResultExtensions {
        /// <summary>
        /// True only when nested items sit at the same level, at least one exists, and each has
        /// exactly one nested item that represents a component; two such children give true, but
        /// one child holding two items gives false.
        /// </summary>
        public static bool EffectiveComponentParent(this RoutingQueryResult result) {
            if (result.ArrangementOfNested != IODevice.Arrangement.AllAtSameLevel) {
                return false;
            }
            
            if (!result.HasAnyNested) {
                return false;
            }

            return result.Nested.All( child =>
                    child.HasAnyNested && child.Nested.Count == 1 && child.Nested.First().RepresentsAComponent() );
        }
        
        /// <summary>
        /// Checks no arrangement and skips children that do not match instead of failing, returning
        /// the matching single grandchildren in order.
        /// </summary>
        public static RoutingQueryResult[] GetEffectiveComponentParentComponents(this RoutingQueryResult result) {
            var components = new List<RoutingQueryResult>();
                
            foreach (var child in result.Nested) {
                if (child.HasAnyNested && child.Nested.Count == 1 && child.Nested.First().RepresentsAComponent()) {
                    components.Add(child.Nested.First());
                }
            }

            return components.ToArray();
        }
    }
}
