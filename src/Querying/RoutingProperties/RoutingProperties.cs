/*
 * Holds routing capability flags that are computed once, at construction, from a subjects provider
 * and an array of routing query results. The constructor asserts its inputs, stores them and runs
 * BaseRefreshProperties. That method fills the component count and I/O style, then returns early
 * when the subjects or the results are not valid routing points, so the remaining flags stay
 * false. Subclasses supply RefreshProperties and may override the two destination checks. These
 * run inside the base constructor, before any subclass constructor body, so they may rely only on
 * the two protected fields.
 */
using System.Collections.Generic;
using System.Diagnostics;
using static PRIRORA.NetworkTypes.RoutingAssignerArgs;
using PRIRORA.Routing.Remote.EnumerableExtensions;
using PRIRORA.Options;
using PRIRORA.Severity;
using PRIRORA.UtilsLib;

namespace PRIRORA.Routing.Remote.Querying.RoutingProperties
{
    public abstract class RoutingProperties
    {
        /// <summary>
        /// These are set once in the constructor, before any Determine method runs, and are read by
        /// every check.
        /// </summary>
        protected readonly IProvidesSubjects m_subjectsProvider;
        protected readonly RoutingQueryResult[] m_queryResults;

        protected abstract void RefreshProperties();

        protected RoutingProperties(RoutingPropertiesParams @params)
        {
            PriroraAssert.Assert(@params != null);
            PriroraAssert.Assert(@params.SubjectsProvider != null);
            PriroraAssert.Assert(@params.QueryResults != null);

            m_subjectsProvider = @params.SubjectsProvider;
            m_queryResults = @params.QueryResults;

            // Every flag is final when the constructor returns; no later call recomputes them.
            BaseRefreshProperties();
        }

        public bool RoutesCanBeMade { get; protected set; }

        public bool RoutesCanBeMadeExhaustively { get; protected set; }

        public bool RoutesCanBeReplaced { get; protected set; }

        public bool RoutesCanBeReplacedExhaustively { get; protected set; }
        public bool RoutesCanBeUnmadeToSubjects { get; protected set; }

        public bool RoutesCanBeUnmadeToSelectedResults { get; protected set; }

        public bool RoutesCanBeUnmadeExhaustively { get; protected set; }

        public uint ComponentCount { get; protected set; }

        public bool AnyIsIO { get; protected set; }

        public IoStyle IoStyle { get; protected set; }

        public bool DestinationCanBeUnmade { get; protected set; }

        public bool AllDestinationsCanBeUnmade { get; protected set; }

        void BaseRefreshProperties()
        {
            // This counts the components extracted from the results, not the results themselves.
            ComponentCount = (uint)m_queryResults.ExtractComponents().Count();

            // The order matters: SetAnyIsIO reads the IoStyle that SetIoStyle has just set.
            SetIoStyle();
            SetAnyIsIO();

            // Invalid subjects leave all unmake, destination and subclass flags false.
            if (!AreSubjectsValidRoutingPoints()) { return; }

            RoutesCanBeUnmadeExhaustively = DetermineUnmakeAllAvailability();
            DestinationCanBeUnmade = DetermineDestinationCanBeUnmade();
            AllDestinationsCanBeUnmade = DetermineAllDestinationsCanBeUnmade();
            // Destination flags are already set at this point; invalid results only skip the
            // selected-results check and RefreshProperties.
            if (!AreQueryResultsValidRoutingPoints()) { return; }
            RoutesCanBeUnmadeToSelectedResults = DetermineUnmakeAllToSelectedResults();

            RefreshProperties();
        }

        bool DetermineUnmakeAllAvailability()
        {
            // A single restricted result blocks unmaking all routes, whatever the option says.
            if (m_queryResults.Any(queryResult => queryResult.IsRestricted)) { return false; }
            return Options.Options.CanUnmakeAllRoutesToSubjects && m_subjectsProvider.SubjectsAreRouted;
        }

        protected virtual bool DetermineDestinationCanBeUnmade()
        {
            return false;
        }

        protected virtual bool DetermineAllDestinationsCanBeUnmade()
        {
            return false;
        }

        bool DetermineUnmakeAllToSelectedResults()
        {
            if (!Options.Options.CanUnmakeAllRoutesToSelectedResults) { return false; }

            // The last unrestricted routed top-level result is enough. For example, with results
            // [routed, unrouted], the first one makes this true.
            var lastResult = m_queryResults.LastOrDefault(d => d.AnyIsRouted && !d.IsRestricted);
            var nestedToReturn = new List<RoutingQueryResult>();
            if (lastResult == null)
            {
                // Only the last result that has nested results is inspected. Its nested results
                // must include one that is routed and unrestricted.
                lastResult = m_queryResults.LastOrDefault(d => d.Nested.Count > 0);
                if (lastResult != null)
                {
                    foreach (var nested in lastResult.Nested)
                    {
                        if (nested.AnyIsRouted && !nested.IsRestricted)
                        {
                            nestedToReturn.Add(nested);
                        }
                    }
                }
            }
            else
            {
                nestedToReturn.Add(lastResult);
            }


            return nestedToReturn.Count > 0;
        }

        protected bool AreSubjectsSingleComponent() { return m_subjectsProvider.SubjectCollection.TotalComponentCount == 1; }

        protected bool AreSubjectsAtleastSingleComponent() { return m_subjectsProvider.SubjectCollection.TotalComponentCount >= 1; }
        /// <summary>
        /// This counts every result that represents a component, so both 0 and 2 or more give
        /// false.
        /// </summary>
        protected bool AreResultsSingleComponent()
        {
            var counter = 0;
            foreach (var result in m_queryResults)
            {
                if (result.RepresentsAComponent()) counter++;
            }

            return counter == 1;
        }

        protected bool AreResultsAtleastSingleComponent()
        {
            var counter = 0;
            foreach (var result in m_queryResults)
            {
                if (result.RepresentsAComponent()) counter++;
            }

            return counter > 0;
        }

        protected bool IsSubjectRoutedToResult()
        {
            foreach (var result in m_queryResults)
            {
                if (result.RepresentsAComponent() && result.SubjectIsRouted) { return true; }
            }

            return false;
        }

        protected bool AreSubjectsValidRoutingPoints() { return m_subjectsProvider.SubjectCollection != null && m_subjectsProvider.SubjectCollection.Count > 0 && m_subjectsProvider.SubjectCollection.IOStyle != IoStyle.None; }

        /// <summary>
        /// At least one result must have an I/O style other than None.
        /// </summary>
        protected bool AreQueryResultsValidRoutingPoints() { return m_queryResults.Length > 0 && m_queryResults.FirstOrDefault(result => result.IoStyle != IoStyle.None) != null; }

        protected void SetIoStyle()
        {
            var validResult = m_queryResults.FirstOrDefault(queryResult => queryResult.IoStyle != IoStyle.None);
            // The style falls back to None when no result has a style, including when the array is
            // empty.
            IoStyle = validResult?.IoStyle ?? IoStyle.None;
        }

        protected void SetAnyIsIO() { AnyIsIO = IoStyle != IoStyle.None; }

        protected void TraceAllRoutingProperties(SeverityTraceSource trace, TraceEventType traceEventType)
        {
            // The check comes first so that, when the level is off, the interpolated strings below
            // are never built.
            if (!trace.Switch.ShouldTrace(traceEventType)) { return; }

            trace.TraceEvent(traceEventType, 0, $"'{nameof(RoutesCanBeMade)}': {RoutesCanBeMade}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(RoutesCanBeMadeExhaustively)}': {RoutesCanBeMadeExhaustively}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(RoutesCanBeReplaced)}': {RoutesCanBeReplaced}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(RoutesCanBeReplacedExhaustively)}': {RoutesCanBeReplacedExhaustively}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(RoutesCanBeUnmadeToSubjects)}': {RoutesCanBeUnmadeToSubjects}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(RoutesCanBeUnmadeToSelectedResults)}': {RoutesCanBeUnmadeToSelectedResults}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(RoutesCanBeUnmadeExhaustively)}': {RoutesCanBeUnmadeExhaustively}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(ComponentCount)}': {ComponentCount}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(AnyIsIO)}': {AnyIsIO}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(IoStyle)}': {IoStyle}");
            trace.TraceEvent(traceEventType, 0, $"'{nameof(DestinationCanBeUnmade)}': {DestinationCanBeUnmade}");
        }
    }
}
