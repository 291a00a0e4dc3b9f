/*
 * Navigates RoutingQueryResult trees whose children are held in each node's Nested list. It tests
 * and finds parents among candidate nodes, looks a child up by DisplayName, takes a child list
 * from a given child onward, and flattens trees into their leaf components. Helpers reading Nested
 * directly treat a null list as having no children.
 */
namespace PRIRORA.Routing.Remote.Querying
{
    using System.Collections.Generic;
    using PRIRORA.UtilsLib;
    using PRIRORA.Routing.Remote.EnumerableExtensions;

    public static class QueryResultAncestryExtensions
    {
        public static bool IsParentOf(this RoutingQueryResult prospectiveParent, RoutingQueryResult child)
        {
            PriroraAssert.Assert(child != null);

            var nested = prospectiveParent.Nested;
            // Parenthood means membership in the Nested list, so the outcome depends on how that
            // list compares results.
            return nested != null && nested.Contains(child);

        }

        public static RoutingQueryResult FindParentOf(this IEnumerable<RoutingQueryResult> prospectiveParents, RoutingQueryResult child)
        {
            PriroraAssert.Assert(child != null, "child != null");

            // Null candidates are skipped, and the first candidate that holds the child is
            // returned.
            return prospectiveParents.WhereNotNull().FirstOrDefault(prospectiveParent => prospectiveParent.IsParentOf(child));
        }

        public static RoutingQueryResult FindFirstChildWithName(this RoutingQueryResult parent, string childName)
        {
            PriroraAssert.Assert(childName != null, "childName != null");

            var nested = parent.Nested;
            return nested == null ? null : nested.FirstOrDefault(child => child.DisplayName == childName);
        }

        public static IEnumerable<RoutingQueryResult> TakeChildrenStartingFrom(this RoutingQueryResult parent, RoutingQueryResult child)
        {
            PriroraAssert.Assert(child != null, "child != null");

            var nested = parent.Nested;
            // Without a Nested list, an empty array is returned rather than null, so callers can
            // always enumerate the result.
            return nested != null ? nested.From(child) : new RoutingQueryResult[] { } ;
        }



        public static IEnumerable<RoutingQueryResult> ExtractComponents(this IEnumerable<RoutingQueryResult> queryResults)
        {
            // Walks the nodes reached through SafeEnumerableOfNested and keeps, in visiting order,
            // those with a null or empty Nested list.
            var components = new List<RoutingQueryResult>();
            foreach (var item in queryResults.DeepTraverseParentToChild(result => result.SafeEnumerableOfNested))
            {
                if (item.RepresentsAComponent())
                {
                    components.Add(item);
                }
            }

            return components;
        }
    }
}
