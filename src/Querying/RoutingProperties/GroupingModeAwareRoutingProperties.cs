/*
 * Decides, from one set of subjects and its routing query results, which routing actions the
 * grouping-aware mode offers, and writes the answers into the inherited flags. The base
 * constructor calls RefreshProperties once, after its own validity checks pass. RefreshProperties
 * runs the single-Make test and then the unmake-and-replace test. It then tries Make All, falls
 * back to Replace All, and finally falls back to a recount of unmake-to-subjects. Every test reads
 * only the subjects provider and the result array held by the base class. The two destination
 * overrides run earlier, from the base class, and use the same subject-or-result component
 * counting.
 */
using System.Collections.Generic;
using System.Diagnostics;
using static PRIRORA.NetworkTypes.RoutingAssignerArgs;
using PRIRORA.Routing.Remote.EnumerableExtensions;
using PRIRORA.Options;
using PRIRORA.Severity;

namespace PRIRORA.Routing.Remote.Querying.RoutingProperties
{
    internal sealed class GroupingModeAwareRoutingProperties : RoutingProperties
    {
        /// <summary>
        /// Private, so instances come only from Build, and all computation happens inside the base
        /// constructor.
        /// </summary>
        GroupingModeAwareRoutingProperties(RoutingPropertiesParams @params) : base(@params) { }

        /// <summary>
        /// Shared by every instance; each Determine method brackets its work with a Start and a
        /// Stop event on it.
        /// </summary>
        static readonly SeverityTraceSource s_trace = new SeverityTraceSource(nameof(GroupingModeAwareRoutingProperties));

        public static RoutingProperties Build(RoutingPropertiesParams @params) { return new GroupingModeAwareRoutingProperties(@params); }

        protected override void RefreshProperties()
        {
            s_trace.TraceEvent(TraceEventType.Start, 0, nameof(RefreshProperties));

            // Make is decided first, on its own; a later Make All result may still force it to
            // true.
            RoutesCanBeMade = DetermineRoutesCanBeMade();
            // Sets RoutesCanBeUnmadeToSubjects and RoutesCanBeReplaced, or leaves both false when
            // it returns early.
            DetermineRoutesCanBeUnmadeAndReplaced();

            // The three branches are exclusive: Replace All is tried only when Make All fails, and
            // the unmake recount runs only when both fail.
            if (DetermineMakeAllAvailability())
            {
                RoutesCanBeMadeExhaustively = true;

                if (Options.Options.CanRouteUnequalSourceAndDestination) {
                    // This overrides a false from DetermineRoutesCanBeMade. For example, two
                    // subject components always fail its exactly-one check but can pass Make All.
                    RoutesCanBeMade = true;
                }
            }
            else if (DetermineReplaceAllAvailability())
            {
                RoutesCanBeReplacedExhaustively = true;
            }
            else if (Options.Options.CanUnmakeRoutesWhenSubjectHasMultipleComponents)
            {
                // This overwrites the value set by DetermineRoutesCanBeUnmadeAndReplaced,
                // including the case where that method returned early because the subjects had no
                // components.
                RoutesCanBeUnmadeToSubjects = DetermineRoutesCanBeUnmadeToSubjects();
            }

            TraceAllRoutingProperties(s_trace, TraceEventType.Information);
            s_trace.TraceEvent(TraceEventType.Stop, 0, nameof(RefreshProperties));
        }

        /// <summary>
        /// Single Make needs exactly one subject component and exactly one result, and the routing
        /// point it tests may be that result, its first nested result, or its first effective
        /// component.
        /// </summary>
        bool DetermineRoutesCanBeMade()
        {
            s_trace.TraceEvent(TraceEventType.Start, 0, nameof(DetermineRoutesCanBeMade));
            // The finally block emits the Stop event on each of the early returns below.
            try
            {
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'Subjects.Subjects.Length': {m_subjectsProvider.SubjectCollection.Count}, 'Subjects.TotalComponentCount': {m_subjectsProvider.SubjectCollection.TotalComponentCount}.");
                // A count of 0 or of 2 or more both fail here; counts of 2 or more are handled by
                // Make All instead.
                if (m_subjectsProvider.SubjectCollection.TotalComponentCount != 1)
                {
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"Not suitable for Make.");
                    return false;
                }

                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(m_queryResults)}.{nameof(m_queryResults.Length)}': {m_queryResults.Length}.");
                if (m_queryResults.Length != 1)
                {
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"Not suitable for Make.");
                    return false;
                }

                var queryResult = m_queryResults[0];

                var resultEffectiveComponentParent = queryResult.EffectiveComponentParent();
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(queryResult)}.{nameof(queryResult.SubjectIsRoutable)}': {queryResult.SubjectIsRoutable}, '{nameof(resultEffectiveComponentParent)}': {resultEffectiveComponentParent}.");
                if (!queryResult.SubjectIsRoutable)
                {
                    // An unroutable result still qualifies when it is an effective component
                    // parent, because its components are tested below in its place.
                    if (!resultEffectiveComponentParent)
                    {
                        s_trace.TraceEvent(TraceEventType.Information, 0, $"Not suitable for Make.");
                        return false;
                    }
                    // else query result components will be added.
                }

                var queryResultRepresentsAComponent = queryResult.RepresentsAComponent();
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(queryResultRepresentsAComponent)}': {queryResultRepresentsAComponent}.");
                // The tested point is chosen in order: the result itself if it is a component,
                // else its first nested result if that is a component, else the first effective
                // component.
                if (!queryResultRepresentsAComponent)
                {
                    var queryResultNestedRepresentsAComponent = queryResult.HasAnyNested &&
                                                                queryResult.Nested[0].RepresentsAComponent();
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(queryResultNestedRepresentsAComponent)}': {queryResultNestedRepresentsAComponent}.");
                    if (queryResultNestedRepresentsAComponent)
                    {
                        // if nested component, only source nested so nested destinations excluded
                        queryResult = queryResult.Nested[0];
                    }
                    else if (resultEffectiveComponentParent)
                    {
                        var effectiveComponents = queryResult.GetEffectiveComponentParentComponents();
                        s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(effectiveComponents)}.{nameof(effectiveComponents.Length)}': {effectiveComponents.Length}.");
                        // An empty component list leaves the parent itself as the point tested
                        // below.
                        if (effectiveComponents.Length > 0)
                        {
                            queryResult = effectiveComponents[0];
                        }
                    }
                }

                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(queryResult)}' set as: {queryResult}.");

                // For sources, the chosen destination must be free and have summing capacity left.
                // For destinations, the subjects themselves must not already be routed.
                if (m_subjectsProvider.SubjectsAreSources())
                {
                    if (!queryResult.SubjectIsRoutable 
                        || queryResult.SubjectIsRouted
                        || queryResult.IsSummingCapacityFull)
                    {
                        s_trace.TraceEvent(TraceEventType.Information, 0,
                            $"subjectsAreSources: {true}, " +
                            $"'{nameof(queryResult)}.{nameof(queryResult.SubjectIsRoutable)}' {queryResult.SubjectIsRoutable}, " +
                            $"'{nameof(queryResult)}.{nameof(queryResult.SubjectIsRouted)}': {queryResult.SubjectIsRouted}, " +
                            $"'{nameof(queryResult)}.{nameof(queryResult.IsSummingCapacityFull)}': {queryResult.IsSummingCapacityFull} - Not suitable for Make.");
                        return false;
                    }
                }
                else
                {
                    // Here the chosen point is a source, so the subjects being routed elsewhere
                    // rules out a plain Make.
                    if (!queryResult.SubjectIsRoutable
                        || queryResult.SubjectIsRouted
                        || m_subjectsProvider.SubjectsAreRouted)
                    {
                        s_trace.TraceEvent(TraceEventType.Information, 0,
                            $"subjectsAreSources: {false}, " +
                            $"'{nameof(queryResult)}.{nameof(queryResult.SubjectIsRoutable)}' {queryResult.SubjectIsRoutable}, " +
                            $"'{nameof(queryResult)}.{nameof(queryResult.SubjectIsRouted)}': {queryResult.SubjectIsRouted}, " +
                            $"'{nameof(queryResult)}.{nameof(queryResult.IsSummingCapacityFull)}': {queryResult.IsSummingCapacityFull} - Not suitable for Make.");
                        return false;
                    }
                }

                return true; // Make
            }
            finally
            {
                s_trace.TraceEvent(TraceEventType.Stop, 0, nameof(DetermineRoutesCanBeMade));
            }
        }

        /// <summary>
        /// Scans only the component results and keeps three "any" flags across all of them, so the
        /// routable and routed flags may come from different components.
        /// </summary>
        void DetermineRoutesCanBeUnmadeAndReplaced()
        {
            s_trace.TraceEvent(TraceEventType.Start, 0, nameof(DetermineRoutesCanBeUnmadeAndReplaced));
            try
            {
                // With no subject components or no component results, both flags keep their
                // values, which are false on construction.
                if (!AreSubjectsAtleastSingleComponent() || !AreResultsAtleastSingleComponent()) { return; }

                var components = new List<RoutingQueryResult>();
                var subjectRoutableToResult = false;
                var subjectRoutedToResult = false;
                var anyRoutedInResult = false;

                foreach (var queryResult in m_queryResults)
                {
                    // Non-component results, such as groups, add nothing to the flags. The
                    // components list is used only for tracing.
                    if (queryResult.RepresentsAComponent())
                    {
                        components.Add(queryResult);

                        if (queryResult.SubjectIsRoutable) subjectRoutableToResult = true;
                        if (queryResult.SubjectIsRouted) subjectRoutedToResult = true;
                        if (queryResult.AnyIsRouted) anyRoutedInResult = true;
                    }
                }

                s_trace.TraceEvent(TraceEventType.Information, 0, "'components': " + components.RoutingQueryResultsToString());
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(subjectRoutableToResult)}': {subjectRoutableToResult}");
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(subjectRoutedToResult)}': {subjectRoutedToResult}");

                // This asks whether the destination side is already taken. When the subjects are
                // sources, the destination is a result; otherwise the destination is the subjects.
                var destinationRoutedElsewhere = m_subjectsProvider.SubjectsAreSources()
                    ? anyRoutedInResult
                    : m_subjectsProvider.SubjectsAreRouted;
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(destinationRoutedElsewhere)}': {destinationRoutedElsewhere}");

                // True as soon as any component result has the subject routed to it.
                RoutesCanBeUnmadeToSubjects = subjectRoutedToResult;
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(RoutesCanBeUnmadeToSubjects)}': {RoutesCanBeUnmadeToSubjects}");
                // Replace requires that the subject can reach a result, is routed to none, and
                // that the destination already carries another route. For example, routable=true,
                // routed=false and destinationRoutedElsewhere=true give true.
                RoutesCanBeReplaced = subjectRoutableToResult
                                      && !subjectRoutedToResult
                                      && destinationRoutedElsewhere;
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(RoutesCanBeReplaced)}': {RoutesCanBeReplaced}");
            }
            finally
            {
                s_trace.TraceEvent(TraceEventType.Stop, 0, nameof(DetermineRoutesCanBeUnmadeAndReplaced));
            }
        }

        /// <summary>
        /// Make All needs at least two subject components and a range of result components that are
        /// all routable, unrouted and free.
        /// </summary>
        bool DetermineMakeAllAvailability()
        {
            s_trace.TraceEvent(TraceEventType.Start, 0, nameof(DetermineMakeAllAvailability));
            try
            {
                var componentCount = m_subjectsProvider.SubjectCollection.TotalComponentCount;
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(componentCount)}': {componentCount}");
                // A single subject component is handled by DetermineRoutesCanBeMade instead.
                if (componentCount < 2) { return false; }

                var allRoutableOrEffectiveComponentParent = m_queryResults.All(result => result.SubjectIsRoutable || result.EffectiveComponentParent());
                s_trace.TraceEvent(TraceEventType.Information, 0, $"All '{nameof(m_queryResults)}' either 'SubjectIsRoutable' or 'EffectiveComponentParent': {allRoutableOrEffectiveComponentParent}");
                if (!allRoutableOrEffectiveComponentParent) { return false; }

                // The range is built from the first non-empty source in this order: top-level
                // component results, then nested component results, then the components of
                // effective component parents.
                var range = m_queryResults.GetComponentResults();
                if (range.Count == 0)
                {
                    foreach (var result in m_queryResults)
                    {
                        if (result.HasAnyNested) { range.AddRange(result.Nested.GetComponentResults()); }
                    }

                    if (range.Count == 0)
                    {
                        foreach (var result in m_queryResults)
                        {
                            if (result.EffectiveComponentParent())
                            {
                                foreach (var component in result.GetEffectiveComponentParentComponents())
                                {
                                    range.Add(component);
                                }
                            }
                        }
                    }
                }

                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(range)}': " + range.RoutingQueryResultsToString());
                var rangeLength = range.Count;
                // One component is accepted only when it is not within the local host. For
                // example, a range of one local-host component fails, one remote component passes,
                // and two of any kind pass the count test.
                var singlePhysicalComponent = rangeLength == 1 && !range[0].IsWithinLocalHost;
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(singlePhysicalComponent)}': {singlePhysicalComponent}, '{nameof(range)}.{nameof(range.Count)}': {rangeLength}");
                if (!singlePhysicalComponent && rangeLength < 2)
                {
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"!{nameof(singlePhysicalComponent)} and {nameof(range)}.Length < 2. Not suitable for Make All.");
                    return false;
                }

                // Every point in the range must accept the subject and must not already have it
                // routed.
                var allInRangeExistUnroutedWithRoutableSubject = range.All(result => result.SubjectIsRoutable && !result.SubjectIsRouted);
                if (!allInRangeExistUnroutedWithRoutableSubject)
                {
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"A 'result' in '{nameof(range)}' is either not 'result.SubjectIsRoutable' or is 'result.SubjectIsRouted'. Not suitable for Make All.");
                    return false;
                }

                // As in single Make, the sources case checks summing capacity and the destinations
                // case checks whether the subjects are routed.
                if (m_subjectsProvider.SubjectsAreSources())
                {
                    var anyInRangeWithSummingCapacityFull = range.Any(result => result.IsSummingCapacityFull);
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(anyInRangeWithSummingCapacityFull)}': {anyInRangeWithSummingCapacityFull}.");
                    if (anyInRangeWithSummingCapacityFull)
                    {
                        s_trace.TraceEvent(TraceEventType.Information, 0, $"Not suitable for Make All.");
                        return false;
                    }
                }
                else
                {
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(m_subjectsProvider)}.{nameof(m_subjectsProvider.SubjectsAreRouted)}': {m_subjectsProvider.SubjectsAreRouted}.");
                    if (m_subjectsProvider.SubjectsAreRouted)
                    {
                        s_trace.TraceEvent(TraceEventType.Information, 0, $"Not suitable for Make All.");
                        return false;
                    }
                }

                return true; // MakeAll
            }
            finally
            {
                s_trace.TraceEvent(TraceEventType.Stop, 0, nameof(DetermineMakeAllAvailability));
            }
        }

        /// <summary>
        /// Replace All pairs every subject component with exactly one unrouted result component
        /// whose destination side is already in use.
        /// </summary>
        bool DetermineReplaceAllAvailability()
        {
            s_trace.TraceEvent(TraceEventType.Start, 0, nameof(DetermineReplaceAllAvailability));
            try
            {
                var componentCount = m_subjectsProvider.SubjectCollection.TotalComponentCount;
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(componentCount)}': {componentCount}.");
                if (componentCount < 2) { s_trace.TraceEvent(TraceEventType.Information, 0, $"Not Suitable for Replace All."); return false; }

                var allResultsSubjectIsRoutable = m_queryResults.All(result => result.SubjectIsRoutable);
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(allResultsSubjectIsRoutable)}': {allResultsSubjectIsRoutable}.");
                if (!allResultsSubjectIsRoutable) { s_trace.TraceEvent(TraceEventType.Information, 0, $"Not Suitable for Replace All."); return false; }

                // Unlike Make All, this range has no effective-component-parent fallback, so
                // results made up only of such parents leave the range empty and fail below.
                var range = m_queryResults.GetComponentResults();
                if (range.Count == 0)
                {
                    foreach (var result in m_queryResults)
                    {
                        if (result.HasAnyNested)
                        {
                            range.AddRange(result.Nested.GetComponentResults());
                        }
                    }
                }

                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(range)}.{nameof(range.Count)}': {range.Count}.");
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(componentCount)}': {componentCount}.");
                // The counts must match exactly. For example, 3 subject components and 3 result
                // components pass, while 3 and 4 fail.
                if (range.Count != componentCount) { s_trace.TraceEvent(TraceEventType.Information, 0, $"Not Suitable for Replace All."); return false; }

                var anyResultSubjectIsRoutedOrNotSubjectIsRoutable = range.Any(result => result.SubjectIsRouted || !result.SubjectIsRoutable);
                s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(anyResultSubjectIsRoutedOrNotSubjectIsRoutable)}': {anyResultSubjectIsRoutedOrNotSubjectIsRoutable}.");
                if (anyResultSubjectIsRoutedOrNotSubjectIsRoutable) { s_trace.TraceEvent(TraceEventType.Information, 0, $"Not Suitable for Replace All."); return false; }

                // Replace needs an existing route to displace. That is an occupied result when the
                // subjects are sources, and routed subjects otherwise.
                if (m_subjectsProvider.SubjectsAreSources())
                {
                    var anyIsRoutedInRange = range.Any(result => result.AnyIsRouted);
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(anyIsRoutedInRange)}': {anyIsRoutedInRange}.");
                    if (!anyIsRoutedInRange) { s_trace.TraceEvent(TraceEventType.Information, 0, $"Not Suitable for Replace All."); return false; }
                }
                else
                {
                    s_trace.TraceEvent(TraceEventType.Information, 0, $"'{nameof(m_subjectsProvider)}.{nameof(m_subjectsProvider.SubjectsAreRouted)}': {m_subjectsProvider.SubjectsAreRouted}.");
                    if (!m_subjectsProvider.SubjectsAreRouted) { s_trace.TraceEvent(TraceEventType.Information, 0, $"Not Suitable for Replace All."); return false; }
                }

                return true; // ReplaceAll
            }
            finally
            {
                s_trace.TraceEvent(TraceEventType.Stop, 0, nameof(DetermineReplaceAllAvailability));
            }
        }

        /// <summary>
        /// The result is true when any component result has the subject routed to it.
        /// </summary>
        bool DetermineRoutesCanBeUnmadeToSubjects()
        {
            s_trace.TraceEvent(TraceEventType.Start, 0, nameof(DetermineRoutesCanBeUnmadeToSubjects));
            try { return IsSubjectRoutedToResult(); }
            finally { s_trace.TraceEvent(TraceEventType.Stop, 0, nameof(DetermineRoutesCanBeUnmadeToSubjects)); }
        }

        /// <summary>
        /// Called by the base class before RefreshProperties. The component count is checked on
        /// whichever side is the destination: it is one subject component when the subjects are
        /// destinations, otherwise one component result.
        /// </summary>
        protected override bool DetermineDestinationCanBeUnmade()
        {
            var destinationCanBeUnmade = false;
            var areSubjectsDestinations = m_subjectsProvider.SubjectsAreDests();
            if ((areSubjectsDestinations && AreSubjectsSingleComponent()) ||
                (!areSubjectsDestinations && AreResultsSingleComponent()))
            {
                // In the result branch, any result counts, not only the single component one.
                destinationCanBeUnmade = areSubjectsDestinations
                    ? m_subjectsProvider.SubjectsAreRouted
                    : m_queryResults.Any(queryResult => queryResult.AnyIsRouted);
            }

            return destinationCanBeUnmade;
        }

        /// <summary>
        /// This mirrors DetermineDestinationCanBeUnmade, but requires more than one component on
        /// the destination side.
        /// </summary>
        protected override bool DetermineAllDestinationsCanBeUnmade()
        {
            var allDestinationsCanBeUnmade = false;
            var areSubjectsDestinations = m_subjectsProvider.SubjectsAreDests();
            if ((areSubjectsDestinations && m_subjectsProvider.SubjectCollection.TotalComponentCount > 1) ||
                (!areSubjectsDestinations && ResultsContainMultipleComponents()))
            {
                allDestinationsCanBeUnmade = areSubjectsDestinations
                    ? m_subjectsProvider.SubjectsAreRouted
                    : m_queryResults.Any(queryResult => queryResult.AnyIsRouted);
            }

            return allDestinationsCanBeUnmade;
        }

        /// <summary>
        /// Returns at the second component found, without counting the rest.
        /// </summary>
        bool ResultsContainMultipleComponents()
        {
            var componentCount = 0;
            foreach (var result in m_queryResults)
            {
                // The && short-circuits, so the counter only advances for results that represent a
                // component.
                if (result.RepresentsAComponent() && ++componentCount > 1)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
