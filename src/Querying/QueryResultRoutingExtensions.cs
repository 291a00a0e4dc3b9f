/*
 * Routing-state queries and small list helpers for RoutingQueryResult trees. A result with no
 * children counts as a component. A result is open for routing only when it is routable, visible
 * and unrouted, and no descendant of it is routed. The remaining helpers pick the first or last
 * result when it is routable, filter components, gather non-masked addresses and join results into
 * a comma-separated string.
 */
namespace PRIRORA.Routing.Remote.Querying
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using PRIRORA.IONet;
    using PRIRORA.NetworkTypes;
    using PRIRORA.UtilsLib;
    using PRIRORA.Routing.Remote.EnumerableExtensions;

    public static class QueryResultRoutingExtensions
    {
        public static bool SubjectIsRoutedToAnyDescendants(this RoutingQueryResult ancestor)
        {
            // Traversal starts at the ancestor's children, so the ancestor's own SubjectIsRouted
            // flag is not counted here.
            return ancestor.SafeEnumerableOfNested.DeepTraverseParentToChild(result => result.SafeEnumerableOfNested).Any(descendant => descendant.SubjectIsRouted);
        }

        public static bool SubjectIsRoutableButNotRouted(this RoutingQueryResult queryResult)
        {
            // The descendant walk is placed last, so with && it runs only after the three cheaper
            // flag checks pass.
            return queryResult.SubjectIsRoutable && !queryResult.SubjectIsRouted && !queryResult.IsHidden && !queryResult.SubjectIsRoutedToAnyDescendants();
        }

        public static RoutingQueryResult GetLastIfRoutableToSubject(this IList<RoutingQueryResult> queryResults)
        {
            var count = queryResults.Count;
            if (count == 0)
            {
                return null;
            }
            // For example, three results check index 2. Null is returned both for an empty list
            // and for a non-routable last entry.
            var lastChild = queryResults[count - 1];

            return lastChild.SubjectIsRoutable ? lastChild : null;
        }

        public static RoutingQueryResult GetFirstIfRoutableToSubject(this IList<RoutingQueryResult> queryResults)
        {
            var count = queryResults.Count;
            if (count == 0)
            {
                return null;
            }
            var firstChild = queryResults[0];

            return firstChild.SubjectIsRoutable ? firstChild : null;
        }

        public static bool RepresentsAComponent(this RoutingQueryResult queryResult)
        {
            var nested = queryResult.Nested;
            // A null or empty Nested list marks a leaf. Any node that has children is not a
            // component, even if all of them are hidden.
            return nested == null || nested.Count == 0;
        }

        public static List<RoutingQueryResult> GetComponentResults(this IList<RoutingQueryResult> routingQueryResults)
        {
            // The capacity is the input count, which is the most that can be kept.
            var componentResults = new List<RoutingQueryResult>(routingQueryResults.Count);
            foreach (var routingQueryResult in routingQueryResults)
            {
                if (routingQueryResult.RepresentsAComponent())
                {
                    componentResults.Add(routingQueryResult);
                }
            }

            return componentResults;
        }

        public static IEnumerable<Address> GetAddresses(this IEnumerable<RoutingQueryResult> queryResults)
        {
            var addresses = new List<Address>();
            foreach (var queryResult in queryResults)
            {
                var address = queryResult.Address;
                // Fully masked addresses, such as the ones AutoRoute uses for its empty value, are
                // left out.
                if (!address.IsFullyMasked)
                {
                    addresses.Add(address);
                }
            }

            return addresses;
        }

        public static string RoutingQueryResultsToString(this IEnumerable results)
        {
            var strBuilder = new System.Text.StringBuilder();
            // The flag puts the separator before every item except the first: A, B, C become "A,
            // B, C". An empty sequence gives an empty string.
            bool firstPass = true;

            foreach (object result in results)
            {
                if (firstPass)
                {
                    firstPass = false;
                    strBuilder.Append(result);
                }
                else
                {
                    strBuilder.Append(", " + result);
                }
            }

            return strBuilder.ToString();
        }
    }
}
