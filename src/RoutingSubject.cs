/*
 * Represents a subject identified by regularity, display number, index and routing point, plus the
 * inherited IOStyle. Equality needs all four own fields to match as well as base Subject equality,
 * which also requires the same runtime type and IOStyle. GetHashCode mixes the same five values,
 * which keeps hashed lookups such as SubjectCollection.AreSubjectsEqual consistent with Equals.
 */
namespace PRIRORA.Routing.Remote
{
    using System;
    using PRIRORA.IONet;
    using PRIRORA.NetworkTypes;
    using PRIRORA.UtilsLib;
    using ProtoBuf;
    using System.Runtime.Serialization;

    [DataContract]
    [ProtoContract]
    public class RoutingSubject : Subject, IEquatable<RoutingSubject>
    {
        /// <summary>
        /// This overload leaves Index at 0.
        /// </summary>
        public RoutingSubject(AssignerRegularity regularity, int displayNumber, RoutingAssignerArgs.RoutingPoint routingPoint, RoutingAssignerArgs.IoStyle ioStyle) : base(ioStyle)
        {
            this.Regularity = regularity;
            this.DisplayNumber = displayNumber;
            this.RoutingPoint = routingPoint;
        }

        /// <summary>
        /// IOStyle and RoutingPoint both come from the combined IoRoutingPoint.
        /// </summary>
        public RoutingSubject(AssignerRegularity regularity, int displayNumber, int index, RoutingAssignerArgs.IoRoutingPoint ioRoutingPoint) : base(ioRoutingPoint.IoStyle)
        {
            this.Regularity = regularity;
            this.DisplayNumber = displayNumber;
            this.Index = index;
            this.RoutingPoint = ioRoutingPoint.RoutingPoint;
        }

        /// <summary>
        /// Runs the protected base constructor, leaving IOStyle at its enum default and every own
        /// field at its default.
        /// </summary>
        protected RoutingSubject() { }

        [ProtoMember(1), DataMember]
        public AssignerRegularity Regularity
        {
            get;
            [UsedImplicitly]
            private set;

        }

        [ProtoMember(2), DataMember]
        public int DisplayNumber
        {
            get;
            [UsedImplicitly]
            private set;

        }

        [ProtoMember(3), DataMember]
        public int Index
        {
            get;
            [UsedImplicitly]
            private set;

        }

        [ProtoMember(4), DataMember]
        public RoutingAssignerArgs.RoutingPoint RoutingPoint
        {
            get;
            [UsedImplicitly]
            private set;

        }

        public override string ToString()
        {
            return string.Format("Subject: {0}.{1}.{2} '{3}' ({4})", this.Regularity, this.DisplayNumber, this.Index, this.RoutingPoint, this.IOStyle);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as RoutingSubject);
        }

        public override int GetHashCode()
        {
            // Each value is XORed in, then the running result is multiplied by 397, so field order
            // matters. Overflow wraps unless checked arithmetic is enabled. Example: if every
            // field hashes to 0 and the base hash is 5, the result is 5.
            var multiplier = 397;
            var result = 0;

            result ^= this.Regularity.GetHashCode();
            result *= multiplier;

            result ^= this.DisplayNumber;
            result *= multiplier;

            result ^= this.Index;
            result *= multiplier;

            result ^= this.RoutingPoint.GetHashCode();
            result *= multiplier;

            // The base hash is the IOStyle as an int, which matches the IOStyle check inside
            // base.Equals.
            result ^= base.GetHashCode();

            return result;
        }

        public override bool Equals(Subject other)
        {
            return this.Equals(other as RoutingSubject);
        }

        public bool Equals(RoutingSubject other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // The base.Equals call at the end adds the runtime-type and IOStyle checks.
            return this.Regularity == other.Regularity && 
                this.DisplayNumber == other.DisplayNumber && 
                this.Index == other.Index && 
                this.RoutingPoint == other.RoutingPoint && 
                base.Equals(other);
        }

        public override object DeepClone()
        {
            return this.MemberwiseClone();
        }
    }
}
