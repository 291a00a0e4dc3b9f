/*
 * Checks the lookup extensions on RoutingQueryResult collections and on single results: extracting
 * components and addresses, routability across descendants, first and last picks, and parent and
 * child searches. Trees come from the TestTrees helpers, where Addr(n) prints as 7.1.n.
 */
using PRIRORA.IONet;
using PRIRORA.Routing.Remote.EnumerableExtensions;
using PRIRORA.Routing.Remote.Querying;
using Xunit;
using static PRIRORA.Routing.Remote.Tests.TestTrees;

namespace PRIRORA.Routing.Remote.Tests
{
    public class LookupTests
    {
        [Fact]
        public void ComponentsAndAddressesOfResults()
        {
            var masked = Result("Masked", 0);
            // A fully masked address prints as {no address}, and the asserts below expect it to be
            // left out of GetAddresses.
            masked.Address = Address.FullyMasked;
            var left = Result("L", 1);
            var stereo = Result("Stereo", 3, left, Result("R", 2));
            var results = new[] { stereo, masked };

            // Only the result with no nested results counts as a component result, whereas
            // ExtractComponents replaces Stereo by its two children and keeps the masked result as
            // it is.
            Assert.Equal(new[] { masked }, results.GetComponentResults());
            Assert.Equal(new[] { Addr(3) }, results.GetAddresses());
            Assert.Equal(new[] { left, stereo.Nested[1], masked }, results.ExtractComponents());
            Assert.Equal("Stereo at 7.1.3 [nested: 2], Masked at {no address} [nested: 0]", results.RoutingQueryResultsToString());
        }

        [Fact]
        public void RoutableButNotRoutedLooksAtTheResultAndItsDescendants()
        {
            var left = Result("L", 1);
            var stereo = Result("Stereo", 3, Result("Pair", 4, left));
            // Nothing in the tree is routed yet, so the routable Stereo counts as routable but not
            // routed.
            Assert.True(stereo.SubjectIsRoutableButNotRouted());

            // Routing the grandchild L, two levels down, is enough to mark Stereo as routed to a
            // descendant.
            left.SubjectIsRouted = true;
            Assert.True(stereo.SubjectIsRoutedToAnyDescendants());
            Assert.False(stereo.SubjectIsRoutableButNotRouted());

            var hidden = Result("Hidden", 5);
            hidden.IsHidden = true;
            Assert.False(hidden.SubjectIsRoutableButNotRouted());
        }

        [Fact]
        public void FirstAndLastOnlyIfRoutable()
        {
            var first = Result("First", 1);
            var last = Result("Last", 2);
            last.SubjectIsRoutable = false;
            var results = new[] { first, last };

            // The last result is not routable, so GetLastIfRoutableToSubject gives null instead of
            // falling back to an earlier result. An empty array also gives null.
            Assert.Same(first, results.GetFirstIfRoutableToSubject());
            Assert.Null(results.GetLastIfRoutableToSubject());
            Assert.Null(new RoutingQueryResult[0].GetFirstIfRoutableToSubject());
        }

        [Fact]
        public void FirstAndLastTakeNullAndDefaultItemsLikeAnyOther()
        {
            var none = new RoutingQueryResult[] { null };
            // A null item is returned like any other item, and First does not throw on it.
            Assert.Null(none.FirstOrDefault());
            Assert.Null(none.FirstOrDefault(result => true));
            Assert.Null(none.First());
            Assert.Null(none.First(result => true));
            Assert.Null(new[] { Result("a", 1), null }.LastOrDefault(result => true));

            var numbers = new[] { 0, 1 };
            // Here 0 is both the default and a real item. FirstOrDefault and First return the
            // stored 0, and LastOrDefault on 1, 0 returns the last match, which is 0.
            Assert.Equal(0, numbers.FirstOrDefault());
            Assert.Equal(0, numbers.First());
            Assert.Equal(0, numbers.First(number => number < 1));
            Assert.Equal(0, new[] { 1, 0 }.LastOrDefault(number => number < 2));
        }

        [Fact]
        public void ParentAndChildLookups()
        {
            var a = Result("a", 2);
            var b = Result("b", 3);
            // twin shares the name b but has channel 4, so FindFirstChildWithName returns b, the
            // earlier of the two.
            var twin = Result("b", 4);
            var row = Result("Row", 1, a, b, twin);
            var other = Result("Other", 5);

            Assert.True(row.IsParentOf(b));
            Assert.False(other.IsParentOf(b));
            // The null entry among the candidates is passed over while the parent is searched for.
            Assert.Same(row, new[] { null, other, row }.FindParentOf(a));
            Assert.Null(new[] { other }.FindParentOf(a));
            Assert.Same(b, row.FindFirstChildWithName("b"));
            Assert.Null(other.FindFirstChildWithName("b"));
            Assert.Equal(new[] { b, twin }, row.TakeChildrenStartingFrom(b));
        }
    }
}
