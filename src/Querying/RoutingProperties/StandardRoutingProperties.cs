/*
 * Applies the standard routing rules to decide which route operations a set of query results
 * allows, setting flags inherited from RoutingProperties. Checks run in a fixed order: the
 * single-component case, then routing every component at once, then replacing them all, and
 * finally, behind an option, unrouting subjects. The all-at-once checks gather components from the
 * top-level results, fall back to nested results when none are found directly, and compare their
 * count with the subject collection's total component count.
 */
using System.Collections.Generic;
using PRIRORA.Options;
using PRIRORA.Routing.Remote.EnumerableExtensions;

namespace PRIRORA.Routing.Remote.Querying.RoutingProperties {
    internal sealed class StandardRoutingProperties : RoutingProperties {
        private StandardRoutingProperties(RoutingPropertiesParams @params) : base(@params) { }

        public static RoutingProperties Build(RoutingPropertiesParams @params) {
            return new StandardRoutingProperties(@params);
        }
        
        /// <summary>
        /// Make-all takes precedence: once it holds, replace-all and the unmake check are skipped.
        /// </summary>
        protected override void RefreshProperties() {
            DetermineSingleRouteAvailability();

            if (DetermineMakeAllAvailability()) {
                RoutesCanBeMadeExhaustively = true;

                // RoutesCanBeMade is set here only when unequal source and destination counts are
                // allowed; otherwise it keeps the value from the single-route step.
                if (Options.Options.CanRouteUnequalSourceAndDestination) {
                    RoutesCanBeMade = true;
                }
                return;
            }

            if (DetermineReplaceAllAvailability()) {
                RoutesCanBeReplacedExhaustively = true;
                return;
            }
            
            // Our overall routing is not valid. But there are some cases of valid routes.
            if (Options.Options.CanUnmakeRoutesWhenSubjectHasMultipleComponents) {
                RoutesCanBeUnmadeToSubjects = IsSubjectRoutedToResult();
            }
        }
        
        ///<summary>
        /// Determine if single route and single unroute are available.  Single routes & unroutes are always possible when subjects and results both have only one component.
        ///</summary> 
        private void DetermineSingleRouteAvailability() {
            // When either check fails, none of the three flags is assigned here.
            if( !AreSubjectsSingleComponent() || !AreResultsSingleComponent() )
                return;

            var queryResults = m_queryResults.GetComponentResults();

            bool isAnyRoutable = queryResults.Any( queryResult => queryResult.SubjectIsRoutable );
            bool isAnyRouted = queryResults.Any( queryResult => queryResult.SubjectIsRouted );
            // For sources, activity means some result already has a route; for other subjects it
            // is the provider's own routed flag.
            bool isAnySubjectActiveByOtherMeans = m_subjectsProvider.SubjectsAreSources() ? queryResults.Any( queryResult => queryResult.AnyIsRouted ) : m_subjectsProvider.SubjectsAreRouted;
            bool isAnyRestricted = queryResults.Any( queryResult => queryResult.IsRestricted );
            // Sources need at least one result with free summing capacity; for other subjects, no
            // subject in the collection may have full summing capacity.
            bool canAnyReceiveMoreInputs = m_subjectsProvider.SubjectsAreSources() ? queryResults.Any( queryResult => !queryResult.IsSummingCapacityFull ) : !m_subjectsProvider.SubjectCollection.ContainsSubjectWithFullSummingCapacity;

            // Make and replace require nothing routed yet, while unmake requires something routed,
            // so unmake is never true together with either. Example: one unrestricted, routable,
            // unrouted result with capacity gives make true and unmake false, and replace true
            // only if a subject is active by other means.
            RoutesCanBeMade = !isAnyRestricted && isAnyRoutable && !isAnyRouted && canAnyReceiveMoreInputs;
            RoutesCanBeUnmadeToSubjects = !isAnyRestricted && isAnyRouted;
            RoutesCanBeReplaced = !isAnyRestricted && isAnyRoutable && !isAnyRouted && isAnySubjectActiveByOtherMeans;
        }

        private bool DetermineMakeAllAvailability() {
            ushort totalComponentCount = m_subjectsProvider.SubjectCollection.TotalComponentCount;
            if ( totalComponentCount < 2) return false; // Single routes are handled before calling this method
                
            if( !m_queryResults.All( result => result.SubjectIsRoutable || result.EffectiveComponentParent() ) )
                return false;

            var components = m_queryResults.GetComponentResults();

            // Fallbacks: first take components one level down under results that have nested
            // items, then, if there are still none, the single grandchildren of effective
            // component parents.
            if (components.Count == 0) {
                foreach (var result in m_queryResults) {
                    if (result.HasAnyNested) {
                        components.AddRange(result.Nested.GetComponentResults());
                    }
                }

                if (components.Count == 0) {
                    foreach (var result in m_queryResults) {
                        if (result.EffectiveComponentParent()) {
                            components.AddRange(result.GetEffectiveComponentParentComponents());
                        }
                    }
                }
            }

            // With unequal counts disallowed, four subject components but only three gathered
            // components make this false.
            if (!Options.Options.CanRouteUnequalSourceAndDestination && components.Count != totalComponentCount) {
                return false;
            }

            if (!components.All(result => {
                    var isValid = !result.IsRestricted;

                    if (!isValid) return false;

                    isValid = result.SubjectIsRoutable;

                    if (!isValid) return false;

                    isValid = !result.SubjectIsRouted;

                    return isValid;
                })) {
                return false;
            }
            
            // Sources fail if any component's summing capacity is full; other subjects fail if
            // they are already routed.
            if (m_subjectsProvider.SubjectsAreSources()) {
                if (components.Any(result => result.IsSummingCapacityFull)) {
                    return false;
                }
            } else {
                if (m_subjectsProvider.SubjectsAreRouted) {
                    return false;
                }
            }

            return true;
        }

        private bool DetermineReplaceAllAvailability() {
            ushort totalComponentCount = m_subjectsProvider.SubjectCollection.TotalComponentCount;
            if  (totalComponentCount  < 2) return false; // Single replaces are handled before calling this method
                
            // Unlike make-all, effective component parents do not qualify here, and only the first
            // nested fallback is tried.
            if( !m_queryResults.All(result => result.SubjectIsRoutable ) )
                return false;

            var components = m_queryResults.GetComponentResults();

            if (components.Count == 0) {
                foreach (var result in m_queryResults) {
                    if (result.HasAnyNested) {
                        components.AddRange(result.Nested.GetComponentResults());
                    }
                }
            }
            
            // Counts must match even when unequal source and destination is allowed.
            if( totalComponentCount != components.Count)
                return false;

            var anyComponentIsRestrictedOrRoutedOrNotRoutable = components.Any(result => result.IsRestricted || result.SubjectIsRouted || !result.SubjectIsRoutable);

            if( anyComponentIsRestrictedOrRoutedOrNotRoutable )
                return false;
                
            // Replacing needs an existing route: for sources, some component must already be
            // routed; otherwise the subjects themselves must be routed.
            if ( m_subjectsProvider.SubjectsAreSources()) {
                if( !components.Any(result => result.AnyIsRouted) )
                    return false;
            } else if( !m_subjectsProvider.SubjectsAreRouted ) {
                return false;
            }

            return true;
        }
    }
}
