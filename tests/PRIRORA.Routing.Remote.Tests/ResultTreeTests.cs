/*
 * Checks how a RoutingQueryResult tree is merged, guarded against cycles, cloned, walked and
 * reset. UpdateFrom is expected to keep existing nodes as the same objects while refreshing their
 * values. DeepClone must give a tree that shares no nested lists with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRORA.NetworkTypes;
using PRIRORA.Routing.Remote.Querying;
using Xunit;
using static PRIRORA.Routing.Remote.Tests.TestTrees;

namespace PRIRORA.Routing.Remote.Tests
{
    public class ResultTreeTests
    {
        [Fact]
        public void UpdateFromRemovesOrphansAdoptsNewcomersAndRefreshesTheRest()
        {
            var kept = Result("Kept", 2, Result("Old", 21));
            // Kept and Kept renamed share channel 2 but differ in name. Orphan at channel 3 has no
            // fresh counterpart, and Newcomer at channel 4 is new.
            var persistent = Result("Device", 1, Result("Orphan", 3), kept);
            var freshNewcomer = Result("Newcomer", 4);
            var freshKept = Result("Kept renamed", 2, Result("Old", 21), Result("New", 22));
            freshKept.SubjectIsRouted = true;
            freshKept.IsHidden = true;
            freshKept.IsComplete = freshKept.IsRestricted = true;
            freshKept.Label = "Label";
            freshKept.IoStyle = Destination;
            freshKept.ArrangementOfNested = IODevice.Arrangement.Arrangement_Row;

            persistent.UpdateFrom(Result("Device", 1, freshNewcomer, freshKept));

            Assert.Equal(new[] { "Newcomer", "Kept renamed" }, persistent.Nested.Select(result => result.DisplayName));
            // The newcomer is added as a copy rather than as the fresh instance, while Kept stays
            // the same object with its properties refreshed and its children merged to channels 21
            // and 22.
            Assert.NotSame(freshNewcomer, persistent.Nested[0]);
            Assert.Same(kept, persistent.Nested[1]);
            Assert.True(kept.SubjectIsRouted && kept.IsHidden && kept.IsComplete && kept.IsRestricted);
            Assert.Equal(("Label", Destination, IODevice.Arrangement.Arrangement_Row), (kept.Label, kept.IoStyle, kept.ArrangementOfNested));
            Assert.Equal(new[] { 21, 22 }, kept.Nested.Select(result => result.Address.Channel));

            var emptied = Result("Device", 1);
            // A fresh result whose Nested is null leaves the persistent result with an empty list,
            // not a null one.
            emptied.Nested = null;
            persistent.UpdateFrom(emptied);
            Assert.Empty(persistent.Nested);
        }

        [Fact]
        public void NestedRefusesACircularTree()
        {
            var child = Result("Child", 2);
            var root = Result("Root", 1, child);

            // A node holding itself and a child holding its own parent would each form a cycle,
            // and in both cases the setter throws.
            Assert.Throws<ArgumentException>(() => root.Nested = new List<RoutingQueryResult> { root });
            Assert.Throws<ArgumentException>(() => child.Nested = new List<RoutingQueryResult> { root });
        }

        [Fact]
        public void DeepCloneGivesAnIndependentTree()
        {
            var original = Result("Root", 1, Result("Child", 2, Result("Grandchild", 3)));
            var clone = (RoutingQueryResult)original.DeepClone();

            clone.Nested[0].Nested[0].SubjectIsRouted = true;
            clone.Nested[0].Nested.Clear();

            // Equality still holds after the clone's grandchild is changed and removed, while the
            // original keeps its single unrouted grandchild.
            Assert.Equal(original, clone);
            Assert.Single(original.Nested[0].Nested);
            Assert.False(original.Nested[0].Nested[0].SubjectIsRouted);
        }

        [Fact]
        public void CollapseAndMostNestedFollowASingleLine()
        {
            var grandchild = Result("Grandchild", 3);
            var child = Result("Child", 2, grandchild);
            var root = Result("Root", 1, child);
            child.IsCollapsible = true;

            // With child collapsible, the expected list is root and child, without the grandchild.
            Assert.Equal(new[] { root, child }, RoutingQueryResult.Collapse(root));
            Assert.Same(grandchild, root.GetMostNestedFromLinearTree());

            // A second child breaks the single line, so there is no most nested result and null is
            // returned.
            child.Nested.Add(Result("Sibling", 4));
            Assert.Null(root.GetMostNestedFromLinearTree());
        }

        [Fact]
        public void ResetRoutabilityClearsTheRoutingState()
        {
            var result = Result("Routed", 1);
            // Result starts routable, so after the reset SubjectIsRoutable is expected to be false
            // along with the four flags set here.
            result.SubjectIsRouted = result.AnyIsRouted = result.IsSummingCapacityFull = result.AllRoutesInAreLocal = true;

            result.ResetRoutability();

            Assert.False(result.SubjectIsRoutable || result.SubjectIsRouted || result.AnyIsRouted || result.IsSummingCapacityFull || result.AllRoutesInAreLocal);
        }
    }
}
