/*
 * A serializable tree node that describes one routing query result. Every property setter stores
 * its value and then calls TraceIfMarkedForDebugging, which writes a verbose trace only when that
 * property's flag is set in DebugPropertyFlags and the node's Address is in AddressesToTrace.
 * Nested links the nodes into a tree, and its setter rejects circular links. UpdateFrom copies
 * another node's data onto this node and reconciles the children by Address, recursing down the
 * tree. Equality and hashing use Address alone. Collapse and GetMostNestedFromLinearTree both walk
 * chains of single children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using PRIRORA.IONet;
using PRIRORA.NetworkTypes;
using PRIRORA.Routing.Remote.EnumerableExtensions;
using PRIRORA.Severity;
using PRIRORA.UtilsLib;
using ProtoBuf;


namespace PRIRORA.Routing.Remote.Querying
{
    // ReSharper disable PossibleMultipleEnumeration
    [DataContract, ProtoContract]
    public class RoutingQueryResult : IDeepCloneable
    {
        #region DebugProperties

        /// <summary>
        /// Each member is a distinct power of two, so members can be OR-ed together in
        /// DebugPropertyFlags to trace several properties at once.
        /// </summary>
        [Flags]
        public enum DebugProperties
        {
            None = 0,
            DisplayName = 1,
            Label = 2,
            FormatName = 4,
            Address = 8,
            IoStyle = 16,
            IsOnline = 32,
            SubjectIsRoutable = 64,
            SubjectIsRouted = 128,
            AnyIsRouted = 256,
            IsHidden = 512,
            Nested = 1024,
            ArrangementOfNested = 2048,
            IsCollapsible = 4096,
            IsSummingCapacityFull = 8192,
            Classification = 16384,
            AllRoutesInAreLocal = 32768,
            IsWithinLocalHost = 65536,
            IsComplete = 131072,
            IsRestricted = 262144
        }

        #endregion // DebugProperties

        /// <summary>
        /// This can be null, because the Nested setter accepts null, so every reader checks for
        /// null before using it.
        /// </summary>
        private List<RoutingQueryResult> m_nested;
        private bool m_isSummingCapacityFull;
        private bool m_subjectIsRouted;
        private bool m_subjectIsRoutable;
        private string m_displayName;
        private string m_label;
        private string m_formatName;
        private Address m_address;
        private RoutingAssignerArgs.IoStyle m_ioStyle;
        private bool m_isOnline;
        private bool m_anyIsRouted;
        private bool m_isHidden;
        private IODevice.Arrangement m_arrangementOfNested;
        private bool m_isCollapsible;
        private string m_classification;
        private bool m_allRoutesInAreLocal;
        private bool m_isWithinLocalHost;
        private bool m_isComplete;
        private bool m_isRestricted;

        #region Ctor

        public RoutingQueryResult()
        {
            m_nested = new List<RoutingQueryResult>();
        }

        #endregion // Ctor

        /// <summary>
        /// A single shared instance built by the parameterless constructor, so it starts with an
        /// empty Nested list and default values everywhere else.
        /// </summary>
        public static readonly RoutingQueryResult Default = new RoutingQueryResult();

        /// <summary>
        /// Chooses which properties are traced. TraceIfMarkedForDebugging reads it together with
        /// AddressesToTrace while holding FilterDataLock.
        /// </summary>
        public static DebugProperties DebugPropertyFlags;

        private static readonly SeverityTraceSource s_verbosePropertyTrace = new SeverityTraceSource(
            $"{nameof(RoutingQueryResult)}.VerbosePropertyTrace", SourceLevels.Verbose);
        public static HashSet<Address> AddressesToTrace = new HashSet<Address>();
        /// <summary>
        /// The lock object TraceIfMarkedForDebugging takes while it reads DebugPropertyFlags and
        /// AddressesToTrace.
        /// </summary>
        public static readonly object FilterDataLock = new object();

        #region Properties

        [DataMember, ProtoMember(1)]
        public string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; TraceIfMarkedForDebugging(DebugProperties.DisplayName, value); }
        }

        [DataMember, ProtoMember(2)]
        public string Label
        {
            get { return m_label; }
            set { m_label = value; TraceIfMarkedForDebugging(DebugProperties.Label, value); }
        }

        [DataMember, ProtoMember(3)]
        public string FormatName
        {
            get { return m_formatName; }
            set { m_formatName = value; TraceIfMarkedForDebugging(DebugProperties.FormatName, value); }
        }

        [DataMember, ProtoMember(4)]
        public Address Address
        {
            get { return m_address; }
            // The field is assigned before tracing, so the AddressesToTrace check in the trace
            // call tests the new address, not the old one.
            set { m_address = value; TraceIfMarkedForDebugging(DebugProperties.Address, value); }
        }

        [DataMember, ProtoMember(5)]
        public RoutingAssignerArgs.IoStyle IoStyle
        {
            get { return m_ioStyle; }
            set { m_ioStyle = value; TraceIfMarkedForDebugging(DebugProperties.IoStyle, value); }
        }

        [DataMember, ProtoMember(6)]
        public bool IsOnline
        {
            get { return m_isOnline; }
            set { m_isOnline = value; TraceIfMarkedForDebugging(DebugProperties.IsOnline, value); }
        }

        [DataMember, ProtoMember(7)]
        public bool SubjectIsRoutable
        {
            get { return m_subjectIsRoutable; }
            set { m_subjectIsRoutable = value; TraceIfMarkedForDebugging(DebugProperties.SubjectIsRoutable, value); }
        }

        [DataMember, ProtoMember(8)]
        public bool SubjectIsRouted
        {
            get { return m_subjectIsRouted; }
            set { m_subjectIsRouted = value; TraceIfMarkedForDebugging(DebugProperties.SubjectIsRouted, value); }
        }

        [DataMember, ProtoMember(9)]
        public bool AnyIsRouted
        {
            get { return m_anyIsRouted; }
            set { m_anyIsRouted = value; TraceIfMarkedForDebugging(DebugProperties.AnyIsRouted, value); }
        }

        [DataMember, ProtoMember(10)]
        public bool IsHidden
        {
            get { return m_isHidden; }
            set { m_isHidden = value; TraceIfMarkedForDebugging(DebugProperties.IsHidden, value); }
        }
        // End routability

        // Tree stuff
        [DataMember, ProtoMember(11)]
        public List<RoutingQueryResult> Nested
        {
            get
            {
                return m_nested;
            }
            set
            {
                // Null items are rejected by assertion, and a null list is allowed.
                PriroraAssert.Assert(value == null || value.ForAll(item => item != null));

                // Checking for circular reference. Expensive but important check
                if (value != null && value.Any(item => (item == this || item.Contains(this))))
                {
                    // The node being assigned counts as itself by reference. Any other node counts
                    // as a match if it is Equal, meaning it has the same Address, anywhere in an
                    // item's subtree. Example: if A.Nested is [B], then setting B.Nested = [A]
                    // throws, because A.Contains(B) is true.
                    throw new ArgumentException("Circular reference detected", nameof(value));
                }
                m_nested = value;
                TraceIfMarkedForDebugging(DebugProperties.Nested, value);
            }
        }

        [DataMember, ProtoMember(12)]
        public IODevice.Arrangement ArrangementOfNested
        {
            get { return m_arrangementOfNested; }
            set { m_arrangementOfNested = value; TraceIfMarkedForDebugging(DebugProperties.ArrangementOfNested, value); }
        }

        [DataMember, ProtoMember(13)]
        public bool IsCollapsible
        {
            get { return m_isCollapsible; }
            set { m_isCollapsible = value; TraceIfMarkedForDebugging(DebugProperties.IsCollapsible, value); }
        }

        [DataMember, ProtoMember(14)]
        public bool IsSummingCapacityFull
        {
            get
            {
                return m_isSummingCapacityFull;
            }
            set
            {
                m_isSummingCapacityFull = value;
                TraceIfMarkedForDebugging(DebugProperties.IsSummingCapacityFull, value);
            }
        }

        [DataMember, ProtoMember(15)]
        public string Classification
        {
            get { return m_classification; }
            set { m_classification = value; TraceIfMarkedForDebugging(DebugProperties.Classification, value); }
        }

        [DataMember, ProtoMember(16)]
        public bool AllRoutesInAreLocal
        {
            get { return m_allRoutesInAreLocal; }
            set { m_allRoutesInAreLocal = value; TraceIfMarkedForDebugging(DebugProperties.AllRoutesInAreLocal, value); }
        }

        [DataMember, ProtoMember(17)]
        public bool IsWithinLocalHost
        {
            get { return m_isWithinLocalHost; }
            set { m_isWithinLocalHost = value; TraceIfMarkedForDebugging(DebugProperties.IsWithinLocalHost, value); }
        }

        [DataMember, ProtoMember(18)]
        public bool IsComplete
        {
            get { return m_isComplete; }
            set { m_isComplete = value; TraceIfMarkedForDebugging(DebugProperties.IsComplete, value); }
        }

        [DataMember, ProtoMember(19)]
        public bool IsRestricted
        {
            get { return m_isRestricted; }
            set { m_isRestricted = value; TraceIfMarkedForDebugging(DebugProperties.IsRestricted, value); }
        }
        // End tree stuff



        #endregion // Properties

        #region Methods

        public bool IsHost()
        {
            // The result depends only on the node's Address.
            return Address.IsHostID;
        }

        public bool HasAnyNested
        {
            get
            {
                List<RoutingQueryResult> nested = Nested;
                return nested != null && nested.Count > 0;
            }
        }

        public IEnumerable<RoutingQueryResult> SafeEnumerableOfNested
        {
            // When m_nested is not null, this returns the live list, not a copy. When it is null,
            // it returns a new empty list, so callers never need a null check.
            get { return m_nested ?? new List<RoutingQueryResult>(0); }
        }

        public bool Contains(RoutingQueryResult queryResult)
        {
            List<RoutingQueryResult> nested = Nested;

            // The search is depth-first over every descendant. List.Contains calls Equals, so a
            // node matches when its Address is equal to queryResult's Address. A null Nested gives
            // false.
            return nested != null && (nested.Contains(queryResult) || nested.Any(n => n.Contains(queryResult)));
        }

        /// <summary>
        /// Every data property is copied except Address, so this node's identity and hash code stay
        /// the same. Each assignment goes through a setter, so tracing can fire for each one.
        /// </summary>
        public void UpdateFrom(RoutingQueryResult other)
        {
            DisplayName = other.DisplayName;
            Label = other.Label;
            FormatName = other.FormatName;
            IoStyle = other.IoStyle;
            Classification = other.Classification;
            IsOnline = other.IsOnline;

            SubjectIsRoutable = other.SubjectIsRoutable;
            SubjectIsRouted = other.SubjectIsRouted;
            AnyIsRouted = other.AnyIsRouted;
            IsCollapsible = other.IsCollapsible;
            IsHidden = other.IsHidden;
            IsSummingCapacityFull = other.IsSummingCapacityFull;
            AllRoutesInAreLocal = other.AllRoutesInAreLocal;
            IsWithinLocalHost = other.IsWithinLocalHost;
            IsComplete = other.IsComplete;
            IsRestricted = other.IsRestricted;
            ArrangementOfNested = other.ArrangementOfNested;

            // The children are reconciled after the scalar fields. UpdateFrom and UpdateNested
            // call each other, so the whole subtree is updated.
            UpdateNested(other.SafeEnumerableOfNested);
        }

        private void UpdateNested(IEnumerable<RoutingQueryResult> queryResults)
        {
            // If Nested is null, an empty list is created through the setter, which also runs the
            // circular check and the trace.
            List<RoutingQueryResult> persistent = Nested ?? (Nested = new List<RoutingQueryResult>());
            // The input is copied into an array once, because it is enumerated several times
            // below.
            RoutingQueryResult[] fresh = queryResults.ToArray();

            // Remove orphans first to avoid circular references
            persistent.RemoveOrphans(fresh);

            // Add new ones, which will pick any of their existing children out of what's left of persistent
            List<RoutingQueryResult> beforeAdoptionPersistent = new List<RoutingQueryResult>(persistent);
            persistent.AddAdoptees(fresh);

            // Now update persistent from the query results
            foreach (RoutingQueryResult persistentItem in beforeAdoptionPersistent)
            {
                // Matches are found by Address. The assertion expects every surviving node to have
                // a counterpart in fresh.
                RoutingQueryResult freshMatch =
                    fresh.FirstOrDefault(rd => rd.Address.Equals(persistentItem.Address));
                PriroraAssert.Assert(freshMatch != null, "match != null");

                persistentItem.UpdateFrom(freshMatch);
            }
        }

        /// <summary>
        /// Only the five routing-state flags are cleared. IsOnline, IsHidden, IsComplete,
        /// IsRestricted and Nested keep their values.
        /// </summary>
        public void ResetRoutability()
        {
            AnyIsRouted = false;
            SubjectIsRouted = false;
            SubjectIsRoutable = false;
            IsSummingCapacityFull = false;
            AllRoutesInAreLocal = false;
        }

        /// <summary>
        /// The sequence is produced lazily, so the assertion runs on the first MoveNext, not when
        /// the method is called. The node itself is always yielded, then the walk continues while
        /// the node has exactly one child and that child is IsCollapsible. Example: if A has [B], B
        /// is collapsible and has [C], and C is not collapsible, the result is A, B.
        /// </summary>
        public static IEnumerable<RoutingQueryResult> Collapse(RoutingQueryResult queryResult)
        {
            PriroraAssert.Assert(queryResult != null, "queryResult != null");
            yield return queryResult;

            List<RoutingQueryResult> nested = queryResult.Nested;
            if (nested != null && nested.Count == 1 && nested[0].IsCollapsible)
            {
                foreach (RoutingQueryResult recurse in Collapse(nested[0]))
                {
                    yield return recurse;
                }
            }
        }

        /// <summary>
        /// The walk follows the first child while a node has exactly one child. It returns the last
        /// node reached, or this if there are no children. It returns null if any node on the path
        /// has more than one child. Examples: A→B→C returns C, and A→B→[C,D] returns null.
        /// </summary>
        public RoutingQueryResult GetMostNestedFromLinearTree()
        {
            RoutingQueryResult most = this;

            // Iteratively step to the nest level
            for (; most.Nested != null && most.Nested.Count > 0; most = most.Nested[0])
                if (most.Nested.Count > 1) // Bail out if we're at a node with more than 1 nested
                    return null; // Not linear

            return most;
        }

        public object DeepClone()
        {
            // MemberwiseClone copies every field shallowly, so until the next step the clone
            // shares this node's Nested list.
            RoutingQueryResult clone = (RoutingQueryResult) MemberwiseClone();
            List<RoutingQueryResult> nested = Nested;
            if (nested != null)
            {
                // The shared list is replaced with a new list of cloned children. The assignment
                // goes through the setter, which runs the circular check and the trace on the
                // clone. A null Nested stays null on the clone.
                clone.Nested = new List<RoutingQueryResult>(nested.DeepClones());
            }
            return clone;
        }

        public override string ToString()
        {
            Address address = Address;
            List<RoutingQueryResult> nested = Nested;
            // Example output: "Mixer at {no address} [nested: 0]" when the address is fully masked
            // and there are no children.
            return string.Format("{0} at {1} [nested: {2}]", DisplayName,
                address.IsFullyMasked ? "{no address}" : address.ToString(),
                nested != null ? nested.Count : 0);
        }

        public override bool Equals(object obj)
        {
            // The types must match exactly, so an instance of a derived type never equals a base
            // instance.
            if (obj == null || obj.GetType() != GetType())
                return false;
            if (obj == this)
                return true;

            // Identity is the Address alone. Nested's circular check and UpdateNested's matching
            // both depend on this.
            return ((RoutingQueryResult) obj).Address == Address;
        }

        public override int GetHashCode()
        {
            // This stays consistent with Equals. Because UpdateFrom never changes Address, the
            // hash code of an existing node is not changed by updates.
            return Address.GetHashCode();
        }

        #endregion // Methods
        private void TraceIfMarkedForDebugging(DebugProperties propertyToCheck, object property)
        {
            bool doTrace = false;
            lock (FilterDataLock)
                if ((DebugPropertyFlags & propertyToCheck) == propertyToCheck && AddressesToTrace.Contains(Address))
                    doTrace = true;
            if (doTrace)
                s_verbosePropertyTrace.TraceEvent(TraceEventType.Verbose, 0, "{0} - {1}: {2}", Address, propertyToCheck, property?.ToString());
        }

    }
}
