/*
 * Edits and reads sibling lists in a RoutingQueryResult tree. RemoveOrphans and AddAdoptees
 * reconcile one list against another by Address: they drop entries that no longer appear and
 * insert clones of new ones at their source positions. PickExhaustiveRangeStartingFrom takes a
 * selected result and a flat set holding it, its parent and its grandparent. It chooses the
 * siblings from the selection onward, optionally spilling across rows or columns when Options
 * allows it, and keeps only those that are routable but not yet routed.
 */
namespace PRIRORA.Routing.Remote.Querying
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using PRIRORA.NetworkTypes;
    using PRIRORA.UtilsLib;
    using PRIRORA.IONet;
    using System;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "THIS IS PRIRORA.")]
    [SuppressMessage("Maintainability", "PRIRORA002:Large class", Justification = "Not going to refactor this just to be able to split it up in a way that doesn't read well.")]
    public static class QueryResultTreeExtensions
    {
        /// <summary>
        /// Orphans are gathered in a first pass and removed in a second, because removing from a
        /// List while enumerating it throws. Matching is by Address, and the removed items are
        /// returned.
        /// </summary>
        public static IEnumerable<RoutingQueryResult> RemoveOrphans(this List<RoutingQueryResult> list, IEnumerable<RoutingQueryResult> permittedResults)
        {
            var permittedAddresses = new HashSet<Address>();
            foreach (var permittedResult in permittedResults)
            {
                permittedAddresses.Add(permittedResult.Address);
            }

            var orphans = new List<RoutingQueryResult>(list.Count);

            foreach (var result in list)
            {
                if (!permittedAddresses.Contains(result.Address))
                {
                    orphans.Add(result);
                }
            }

            if (orphans.Count > 0)
            {
                foreach (var orphan in orphans)
                {
                    list.Remove(orphan);
                }
            }

            return orphans;
        }

        /// <summary>
        /// Every potential result whose Address is absent from the list is keyed by its index in
        /// potentialNewResults. A DeepClone of it is then inserted at that index, or appended when
        /// the index is past the end. Example: list [A, C] and potential [A, B, C, D] give {1: B,
        /// 3: D}. Visiting the keys in ascending order inserts B at 1, giving [A, B, C], and then
        /// appends D, since 3 equals the count.
        /// </summary>
        public static HashSet<RoutingQueryResult> AddAdoptees(this List<RoutingQueryResult> list, IEnumerable<RoutingQueryResult> potentialNewResults)
        {
            var existingAddresses = new HashSet<Address>();
            foreach (var result in list)
            {
                existingAddresses.Add(result.Address);
            }

            var adoptions = new Dictionary<int, RoutingQueryResult>();
            var index = 0;

            foreach (var result in potentialNewResults)
            {
                if (!existingAddresses.Contains(result.Address))
                {
                    adoptions[index] = result;
                }

                index++;
            }

            if (adoptions.Count > 0)
            {
                foreach (var adoption in adoptions)
                {
                    var adoptee = (RoutingQueryResult)adoption.Value.DeepClone();

                    if (adoption.Key >= list.Count)
                    {
                        list.Add(adoptee);
                    }
                    else
                    {
                        list.Insert(adoption.Key, adoptee);
                    }
                }
            }



            // The returned set holds the originals from potentialNewResults, not the clones placed
            // into the list.
            var adoptedResults = new HashSet<RoutingQueryResult>(adoptions.Count);

            foreach (var adoption in adoptions.Values)
            {
                adoptedResults.Add(adoption);
            }

            return adoptedResults;
        }

        public static IEnumerable<RoutingQueryResult> PickExhaustiveRangeStartingFrom(this IEnumerable<RoutingQueryResult> familyMembers, RoutingQueryResult selected)
        {
            PriroraAssert.Assert(selected != null, "selected is null.");
            PriroraAssert.Assert(familyMembers != null, "familyMembers is null.");

            // Materialized once because it is searched several times below.
            var familyMembersArray = familyMembers.ToArray();

            PriroraAssert.Assert(PriroraAssert.ForAll(familyMembersArray, member => member != null), "Item in familyMembersArray is null.");

            // Presence is checked by Address here, while FindParentOf below matches by membership
            // in a Nested list.
            if (!familyMembersArray.Select(r => r.Address).Contains(selected.Address))
            {
                throw new ArgumentException("familyMembers collection does not contain selectedChild", "familyMembers");
            }

            var selectedChild = selected;
            // Both the parent and the grandparent must be among familyMembers; otherwise an
            // ArgumentException is thrown.
            var parent = familyMembersArray.FindParentOf(selectedChild);

            if (parent == null)
            {
                throw new ArgumentException("familyMembers collection does not contain parent of selectedChild", "familyMembers");
            }

            var grandParent = familyMembersArray.FindParentOf(parent);

            if (grandParent == null)
            {
                throw new ArgumentException("familyMembers collection does not contain grandParent of selectedChild", "familyMembers");
            }

            // With spilling enabled, a selected leaf whose parent is a row inside a column is
            // lifted one level: the parent becomes selectedChild, and the grandparent's own parent
            // is looked up. Otherwise, a selection whose first child is a leaf makes that leaf the
            // start point used by From in the column branch.
            if (Options.Options.HasRoutingSpillAcrossDisparateArrangement)
            {
                if (selectedChild.RepresentsAComponent() && IsEligibleForSpillingAcrossDisparateArrangement(parent, grandParent))
                {
                    selectedChild = parent;
                    parent = grandParent;
                    grandParent = familyMembersArray.FindParentOf(parent);
                    PriroraAssert.Assert(grandParent != null, "grandParent doesn't exist for a selected component's parent.");
                }
                else if (selectedChild.HasAnyNested && selectedChild.Nested.First().RepresentsAComponent())
                {
                    selected = selectedChild.Nested.First();
                }
            }

            IEnumerable<RoutingQueryResult> siblings;
            // In a row, a collapsible selection gathers the child with the same name from its
            // parent and from every later visible sibling of that parent. Otherwise, the row's
            // children are taken from the selection onward.
            if (parent.ArrangementOfNested == IODevice.Arrangement.Arrangement_Row)
            {
                if (selectedChild.IsCollapsible)
                {
                    siblings = new List<RoutingQueryResult>();

                    foreach (var child in grandParent.TakeChildrenStartingFrom(parent))
                    {
                        if (!child.IsHidden)
                        {
                            var match = child.FindFirstChildWithName(selectedChild.DisplayName);
                            if (match != null)
                            {
                                ((List<RoutingQueryResult>)siblings).Add(match);
                            }
                        }
                    }
                }
                else
                {
                    siblings = parent.TakeChildrenStartingFrom(selectedChild);
                }
            }
            else if (Options.Options.HasRoutingSpillAcrossDisparateArrangement)
            {
                siblings = new List<RoutingQueryResult>();
                var componentName = selectedChild.DisplayName;

                foreach (var child in grandParent.TakeChildrenStartingFrom(parent))
                {
                    var matchingComponent = child.FindFirstChildWithName(componentName);
                    if (matchingComponent?.Nested != null)
                    {
                        if (object.ReferenceEquals(parent, child))
                        {
                            ((List<RoutingQueryResult>)siblings).AddRange(matchingComponent.Nested.From(selected));
                        }
                        else {
                            ((List<RoutingQueryResult>)siblings).AddRange(matchingComponent.Nested);
                        }
                    }
                }
            }
            else
            {
                // Without spilling, outside a row only the selection's own children are
                // candidates.
                siblings = selectedChild.SafeEnumerableOfNested;
            }

            var range = new List<RoutingQueryResult>();
            // Final filter: siblings are kept in order only if they are routable, visible and
            // unrouted, with no routed descendant.
            foreach (var sibling in siblings)
            {
                if (sibling.SubjectIsRoutableButNotRouted())
                {
                    range.Add(sibling);
                }
            }

            return range;
        }

        /// <summary>
        /// Exhaustive ranging means that routing commands include every potential component to route through to
        /// minimize PRIRORA's need to automatically spill to any neighbors.
        /// </summary>
        /// <param name="parent">Parent</param>
        /// <param name="grandParent">Grandparent</param>
        private static bool IsEligibleForSpillingAcrossDisparateArrangement(RoutingQueryResult parent, RoutingQueryResult grandParent)
        {
            PriroraAssert.Assert(parent != null, "parent is null.");
            PriroraAssert.Assert(grandParent != null, "grandParent is null.");
            // True only for a row nested directly in a column. Any other pairing, including a
            // column inside a row, returns false.
            return parent.ArrangementOfNested == IODevice.Arrangement.Arrangement_Row && grandParent.ArrangementOfNested == IODevice.Arrangement.Arrangement_Column;
        }
    }
}
