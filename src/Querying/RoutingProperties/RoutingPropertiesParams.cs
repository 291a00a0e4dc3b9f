/*
 * Holds the subject source and query results a RoutingProperties evaluates; the results array is
 * stored by reference, not copied.
 */
namespace PRIRORA.Routing.Remote.Querying.RoutingProperties {
    public class RoutingPropertiesParams {
        public RoutingPropertiesParams(IProvidesSubjects subjectsProvider, RoutingQueryResult[] queryResults) {
            SubjectsProvider = subjectsProvider;
            QueryResults = queryResults;
        }

        public IProvidesSubjects SubjectsProvider { get; }
        public RoutingQueryResult[] QueryResults { get; }
    }
}
