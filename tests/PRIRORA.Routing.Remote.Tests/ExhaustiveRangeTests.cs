/*
 * Checks PickExhaustiveRangeStartingFrom on small result trees. Each test builds a device, its
 * rows or columns and their components with the TestTrees helpers, flattens the tree into a family
 * array and asks which results the selection reaches. Some tests turn on routing options, which
 * are static, so the constructor resets every option first.
 */
using System;
using System.Linq;
using PRIRORA.NetworkTypes;
using PRIRORA.Routing.Remote.Querying;
using PRIRORA.UtilsLib;
using Xunit;
using static PRIRORA.Routing.Remote.Tests.TestTrees;

namespace PRIRORA.Routing.Remote.Tests
{
    public class ExhaustiveRangeTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test and an
        /// option set in one test does not reach the next.
        /// </summary>
        public ExhaustiveRangeTests()
        {
            ResetOptions();
        }

        /// <summary>
        /// Sets the arrangement on the given result and returns that same instance, so a tree can
        /// be built in one nested expression.
        /// </summary>
        private static RoutingQueryResult Arranged(IODevice.Arrangement arrangement, RoutingQueryResult result)
        {
            result.ArrangementOfNested = arrangement;
            return result;
        }

        private static RoutingQueryResult Row(string name, int channel, params RoutingQueryResult[] nested)
        {
            return Arranged(IODevice.Arrangement.Arrangement_Row, Result(name, channel, nested));
        }

        private static RoutingQueryResult[] Family(RoutingQueryResult root)
        {
            // Flattens the root and all its descendants into one array, the whole family that the
            // range search is given.
            return new[] { root }.DeepTraverseParentToChild(result => result.SafeEnumerableOfNested).ToArray();
        }

        private static string[] Names(RoutingQueryResult[] family, RoutingQueryResult selected)
        {
            return family.PickExhaustiveRangeStartingFrom(selected).Select(result => result.DisplayName).ToArray();
        }

        [Fact]
        public void RowGivesRoutableUnroutedComponentsFromTheSelectedOnward()
        {
            // Selecting b with c already routed: a lies before the selection and c is routed, so
            // only b and d are expected.
            var row = Row("Row", 10, Result("a", 11), Result("b", 12), Result("c", 13), Result("d", 14));
            row.Nested[2].SubjectIsRouted = true;
            var family = Family(Result("Device", 1, row));

            Assert.Equal(new[] { "b", "d" }, Names(family, row.Nested[1]));
        }

        [Fact]
        public void CollapsibleSelectionTakesTheSameNamedChildOfEachVisibleSibling()
        {
            var first = Row("First", 10, Result("a", 11), Result("b", 12));
            var hidden = Row("Hidden", 20, Result("a", 21), Result("b", 22));
            var last = Row("Last", 30, Result("a", 31), Result("b", 32));
            // First, Hidden and Last each hold a and b. With Hidden hidden and First's b
            // collapsible, the expected channels are 12 from First and 32 from Last, without
            // Hidden's 22.
            hidden.IsHidden = true;
            first.Nested[1].IsCollapsible = true;
            var family = Family(Result("Device", 1, first, hidden, last));

            Assert.Equal(new[] { 12, 32 }, family.PickExhaustiveRangeStartingFrom(first.Nested[1]).Select(result => result.Address.Channel));
        }

        [Fact]
        public void RowInsideColumnSpillsIntoTheSameNamedRowsOfTheNextColumnsWhenAllowed()
        {
            // Left lists Main before Aux, and Right lists Aux before Main, so the spill has to
            // pair rows by name, not by position.
            var left = Arranged(IODevice.Arrangement.Arrangement_Column, Result("Left", 10,
                Row("Main", 11, Result("m1", 12), Result("m2", 13)), Row("Aux", 14, Result("a1", 15))));
            var right = Arranged(IODevice.Arrangement.Arrangement_Column, Result("Right", 20,
                Row("Aux", 21, Result("a3", 22)), Row("Main", 23, Result("m3", 24), Result("m4", 25))));
            var family = Family(Result("Rack", 1, left, right));
            var selected = left.Nested[0].Nested[1];

            Assert.Equal(new[] { "m2" }, Names(family, selected));

            Options.Options.HasRoutingSpillAcrossDisparateArrangement = true;
            Assert.Equal(new[] { "m2", "m3", "m4" }, Names(family, selected));
            // Selecting the whole Main row instead of one of its components starts the range at
            // its first component, m1.
            Assert.Equal(new[] { "m1", "m2", "m3", "m4" }, Names(family, left.Nested[0]));
        }

        [Fact]
        public void OutsideARowTheSelectedGivesItsOwnComponents()
        {
            var selected = Result("Pair", 11, Result("a", 12), Result("b", 13));
            var column = Arranged(IODevice.Arrangement.Arrangement_Column, Result("Column", 10, selected));
            var family = Family(Result("Device", 1, column));
            Assert.Equal(new[] { "a", "b" }, Names(family, selected));

            // With Nested set to null, the pick gives an empty result rather than throwing.
            selected.Nested = null;
            Assert.Empty(Names(family, selected));
        }

        [Fact]
        public void SelectionOutsideAFamilyOfThreeGenerationsThrows()
        {
            var component = Result("a", 11);
            var row = Row("Row", 10, component);
            var device = Result("Device", 1, row);

            // Each array lacks one of the three generations (device, row and component), and each
            // case is expected to throw.
            Assert.Throws<ArgumentException>(() => new[] { device, row }.PickExhaustiveRangeStartingFrom(component));
            Assert.Throws<ArgumentException>(() => new[] { device, component }.PickExhaustiveRangeStartingFrom(component));
            Assert.Throws<ArgumentException>(() => new[] { row, component }.PickExhaustiveRangeStartingFrom(component));
        }
    }
}
