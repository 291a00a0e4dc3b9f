/*
 * Defines the Subject base type and SubjectCollection. Subject is serialized polymorphically as
 * AddressedSubject or RoutingSubject through KnownType and ProtoInclude tags 100 and 101.
 * SubjectCollection is a read-only list of subjects with a shared IoStyle, a SubjectStyle, a
 * component count and a summing-capacity flag. Subjects compare by runtime type and IOStyle, which
 * subclasses narrow further, and the collection relies on that equality and hashing to compare its
 * contents as sets. Subject.None and SubjectCollection.Empty both carry IoStyle None, which the
 * public collection constructors assert against.
 */
namespace PRIRORA.Routing.Remote
{
    using System;
    using System.Collections.Generic;
   
    using PRIRORA.NetworkTypes;
    using PRIRORA.UtilsLib;
    using ProtoBuf;
    using System.Runtime.Serialization;

    [DataContract]
    [KnownType(typeof(AddressedSubject))]
    [KnownType(typeof(RoutingSubject))]
    [ProtoContract]
    [ProtoInclude(100, typeof(AddressedSubject))]
    [ProtoInclude(101, typeof(RoutingSubject))]
    public class Subject : IDeepCloneable, IEquatable<Subject>
    {   
        /// <summary>
        /// Leaves IOStyle at its enum default. Used by None and by RoutingSubject's parameterless
        /// constructor.
        /// </summary>
        protected Subject() { }

        public Subject(RoutingAssignerArgs.IoStyle ioStyle)
        {
            this.IOStyle = ioStyle;
        }

        public static readonly Subject None = new Subject();

        [ProtoMember(1), DataMember]
        public RoutingAssignerArgs.IoStyle IOStyle
        {
            get;
            [UsedImplicitly]
            private set;

        }

        public virtual object DeepClone()
        {
            return this.MemberwiseClone();
        }

        public virtual bool Equals(Subject other)
        {
            if (other == null)
            {
                return false;
            }

            // An exact type match stops a base Subject from equalling a subclass instance with the
            // same IOStyle, so a.Equals(b) and b.Equals(a) agree.
            if (other.GetType() != this.GetType())
            {
                return false;
            }

            return other.IOStyle == this.IOStyle;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Subject);
        }

        public override int GetHashCode()
        {
            // The enum value serves as the hash. Subclasses replace it with hashes built from
            // their own fields.
            return (int)this.IOStyle;
        }

        public override string ToString()
        {
            return "Subject [" + this.IOStyle.ToString() + "]";
        }
    }

    /// <summary>
    /// IgnoreListHandling makes protobuf serialize this enumerable type as a message with the
    /// numbered private fields, not as a bare list of subjects.
    /// </summary>
    [ProtoContract(IgnoreListHandling = true)]
    [DataContract]
    public class SubjectCollection : IDeepCloneable, IReadOnlyCollection<Subject>
    {
        public SubjectCollection(IEnumerable<Subject> subjects, RoutingAssignerArgs.IoStyle ioStyle, SubjectStyle style, ushort totalComponentCount = 0, bool containsSubjectWithFullSummingCapacity = false)
        {
            PriroraAssert.Assert(subjects != null, "subjects != null");
            PriroraAssert.Assert(ioStyle != RoutingAssignerArgs.IoStyle.None);

            // The input is copied into a new list, so later changes to the caller's sequence don't
            // reach this collection.
            this.m_subjects = new List<Subject>(subjects);
            this.m_style = style;
            this.m_ioStyle = ioStyle;
            this.m_totalComponentCount = totalComponentCount;
            this.m_containsSubjectWithFullSummingCapacity = containsSubjectWithFullSummingCapacity;
        }

        /// <summary>
        /// A null subject yields an empty collection rather than one holding null. The style
        /// becomes Single and the summing flag false.
        /// </summary>
        public SubjectCollection(Subject subject, RoutingAssignerArgs.IoStyle ioStyle, ushort totalComponentCount = 0)
            : this(subject != null ? new[] { subject } : new Subject[0], ioStyle, SubjectStyle.Single, totalComponentCount)
        {
            PriroraAssert.Assert(ioStyle != RoutingAssignerArgs.IoStyle.None);
        }

        /// <summary>
        /// Builds Empty: IoStyle None, style NotSet, zero count and no subjects.
        /// </summary>
        private SubjectCollection()
        {
            this.m_subjects = new List<Subject>(0);
            this.m_style = SubjectStyle.NotSet;
            this.m_ioStyle = RoutingAssignerArgs.IoStyle.None;
        }

        public static readonly SubjectCollection Empty = new SubjectCollection();

        public SubjectStyle Style
        {
            get { return this.m_style; }
        }

        public ushort TotalComponentCount
        {
            get { return this.m_totalComponentCount; }
        }

        public RoutingAssignerArgs.IoStyle IOStyle
        {
            get { return this.m_ioStyle; }
        }

        public bool ContainsSubjectWithFullSummingCapacity
        {
            get { return this.m_containsSubjectWithFullSummingCapacity; }
        }

        public override string ToString()
        {
            return this.m_style + ": " + this.m_subjects.AsString(false, true);
        }

        public object DeepClone()
        {
            // Each subject is cloned through DeepClones, then a new collection is built with the
            // same style, IoStyle, count and flag.
            return new SubjectCollection(this.m_subjects.DeepClones(),
                this.IOStyle,
                this.Style,
                this.TotalComponentCount,
                this.ContainsSubjectWithFullSummingCapacity);
        }

        public IEnumerator<Subject> GetEnumerator()
        {
            return this.m_subjects.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count
        {
            get { return this.m_subjects.Count; }
        }

        public bool AreSubjectsEqual(SubjectCollection other)
        {
            PriroraAssert.Assert(other != null, "other is null");

            // Equal counts plus a full intersection mean the two collections hold the same
            // subjects, judged by Subject.Equals and GetHashCode. Example: [A, B] against [B, A]
            // intersects to {A, B}, whose size 2 equals the count, so the result is true. [A, B]
            // against [A, C] leaves {A}, so the result is false.
            var count = this.Count;
            if (other.Count != count)
            {
                return false;
            }

            var intersection = new HashSet<Subject>(this.m_subjects);
            intersection.IntersectWith(other.m_subjects);
            return intersection.Count == count;
        }

        /// <summary>
        /// Backing list for enumeration and Count, never handed out directly. The other fields
        /// below are set only in constructors.
        /// </summary>
        [DataMember, ProtoMember(1)]
        private readonly List<Subject> m_subjects;

        [DataMember, ProtoMember(2)]
        private readonly SubjectStyle m_style;

        [DataMember, ProtoMember(3)]
        private readonly ushort m_totalComponentCount;

        [DataMember, ProtoMember(4)]
        private readonly RoutingAssignerArgs.IoStyle m_ioStyle;

        [DataMember, ProtoMember(5)]
        private readonly bool m_containsSubjectWithFullSummingCapacity;
    }
}
