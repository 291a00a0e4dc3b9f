/*
 * Checks value equality and hashing of subjects, the order-free comparison, text form and deep
 * cloning of subject collections, and how a subject provider reports its IO style.
 */
using System.Linq;
using PRIRORA.NetworkTypes;
using Xunit;
using static PRIRORA.Routing.Remote.Tests.TestTrees;

namespace PRIRORA.Routing.Remote.Tests
{
    public class SubjectTests
    {
        /// <summary>
        /// Builds a destination RoutingSubject from a display number and an index, with no
        /// regularity and no routing point.
        /// </summary>
        private static RoutingSubject Routing(int displayNumber, int index)
        {
            return new RoutingSubject(AssignerRegularity.None, displayNumber, index, new RoutingAssignerArgs.IoRoutingPoint(Destination, RoutingAssignerArgs.RoutingPoint.None));
        }

        [Fact]
        public void SubjectsAreEqualByValue()
        {
            Assert.Equal(new AddressedSubject(Addr(1)), new AddressedSubject(Addr(1)));
            Assert.Equal(new AddressedSubject(Addr(1)).GetHashCode(), new AddressedSubject(Addr(1)).GetHashCode());
            Assert.NotEqual(new AddressedSubject(Addr(1)), new AddressedSubject(Addr(2)));
            // The same channel with the destination style instead of the source style is a
            // different subject.
            Assert.NotEqual(new AddressedSubject(Addr(1)), new AddressedSubject(Addr(1, Destination)));

            // Two routing subjects built alike are equal, and a change of index, display number or
            // IO style each makes them differ.
            Assert.Equal(Routing(3, 1), Routing(3, 1));
            Assert.Equal(Routing(3, 1).GetHashCode(), Routing(3, 1).GetHashCode());
            Assert.NotEqual(Routing(3, 1), Routing(3, 2));
            Assert.NotEqual(Routing(3, 1), Routing(4, 1));
            Assert.NotEqual(Routing(3, 1), new RoutingSubject(AssignerRegularity.None, 3, 1, new RoutingAssignerArgs.IoRoutingPoint(Source, RoutingAssignerArgs.RoutingPoint.None)));
        }

        [Fact]
        public void CollectionsCompareTheirSubjectsInAnyOrder()
        {
            var subjects = new SubjectCollection(new Subject[] { new AddressedSubject(Addr(1, Destination)), Routing(3, 1) }, Destination, SubjectStyle.Selection);
            var reordered = new SubjectCollection(new Subject[] { Routing(3, 1), new AddressedSubject(Addr(1, Destination)) }, Destination, SubjectStyle.Selection);
            var other = new SubjectCollection(new Subject[] { Routing(3, 2), new AddressedSubject(Addr(1, Destination)) }, Destination, SubjectStyle.Selection);
            var fewer = new SubjectCollection(Routing(3, 1), Destination);

            // Reordered holds the same subjects in reverse order and still matches. Other changes
            // one index and fewer has one subject, and neither of them matches.
            Assert.True(subjects.AreSubjectsEqual(reordered));
            Assert.False(subjects.AreSubjectsEqual(other));
            Assert.False(subjects.AreSubjectsEqual(fewer));
            // Same hash code, different subjects
            Assert.False(new SubjectCollection(Routing(0, 397), Destination).AreSubjectsEqual(new SubjectCollection(Routing(1, 0), Destination)));
            // The constructor that takes one subject gives the Single style, which leads the text
            // form.
            Assert.Equal("Single: [Subject: None.3.1 'None' (IOType_Destination)]", fewer.ToString());
        }

        [Fact]
        public void DeepCloneCopiesEverySubject()
        {
            var original = new SubjectCollection(new Subject[] { new AddressedSubject(Addr(1, Destination)), Routing(3, 1) }, Destination, SubjectStyle.Range, 2, true);
            var clone = (SubjectCollection)original.DeepClone();

            Assert.NotSame(original, clone);
            Assert.True(clone.AreSubjectsEqual(original));
            // No subject in the clone is the same object as one in the original, while the style,
            // the component count and the summing flag are carried over.
            Assert.DoesNotContain(clone, subject => original.Any(o => ReferenceEquals(o, subject)));
            Assert.Equal((SubjectStyle.Range, (ushort)2, true), (clone.Style, clone.TotalComponentCount, clone.ContainsSubjectWithFullSummingCapacity));
        }

        [Fact]
        public void ProviderTellsWhetherItsSubjectsAreSourcesOrDestinations()
        {
            Assert.True(SubjectsOf(Source, 1).SubjectsAreSources());
            Assert.False(SubjectsOf(Source, 1).SubjectsAreDests());
            Assert.True(SubjectsOf(Destination, 1).SubjectsAreDests());
            // A provider with a null collection reports that its subjects are not sources.
            Assert.False(new Subjects(null).SubjectsAreSources());
        }
    }
}
