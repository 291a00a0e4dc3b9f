/*
 * Represents a subject identified by an IONet Address. Equality and the hash both use the Address
 * alone, so two instances with the same address but different IOStyle values compare equal. The
 * Address is serialized as member 1 of this subtype, and the inherited IOStyle is carried by the
 * base contract.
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
    public class AddressedSubject : Subject, IEquatable<AddressedSubject>
    {
        public AddressedSubject(Address address)
            : base(address.IOStyle)
        {
            this.Address = address;

        }

        /// <summary>
        /// Sets IOStyle to None and leaves the Address at its default until it is assigned through
        /// the private setter.
        /// </summary>
        protected AddressedSubject() : base(RoutingAssignerArgs.IoStyle.None) { }

        [ProtoMember(1), DataMember]
        public Address Address
        {
            get;
            [UsedImplicitly]
            private set;

        }

        public override string ToString()
        {
            return "Subject: " + this.Address;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as AddressedSubject);
        }

        public override int GetHashCode()
        {
            return this.Address.GetHashCode();
        }

        /// <summary>
        /// A base-typed comparison lands here, so a RoutingSubject or a plain Subject casts to null
        /// and yields false.
        /// </summary>
        public override bool Equals(Subject other)
        {
            return this.Equals(other as AddressedSubject);
        }

        public bool Equals(AddressedSubject other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // IOStyle is deliberately not compared, which keeps this consistent with GetHashCode,
            // since that also reads only the Address.
            return this.Address == other.Address;
        }

        public override object DeepClone()
        {
            // MemberwiseClone copies every field, the inherited IOStyle included.
            return this.MemberwiseClone();
        }
    }
}
