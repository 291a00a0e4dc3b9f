/*
 * Value type naming one IO point by host, device and channel numbers plus an IO style. It
 * serializes through both DataContract and protobuf, with protobuf field numbers 1 to 4. Equality
 * and hashing use all four fields, while ToString prints only the three numbers.
 */
using System;
using System.Runtime.Serialization;
using PRIRORA.NetworkTypes;
using ProtoBuf;

namespace PRIRORA.IONet
{
    /// <summary>
    /// One IO point on the network: host, device and channel numbers, where 0 masks that level.
    /// </summary>
    [DataContract, ProtoContract]
    public struct Address : IEquatable<Address>
    {
        /// <summary>
        /// As the default struct value, this has all three numbers at zero and IOStyle None.
        /// </summary>
        public static readonly Address FullyMasked = new Address();

        public Address(int host, int device, int channel, RoutingAssignerArgs.IoStyle ioStyle)
        {
            Host = host;
            Device = device;
            Channel = channel;
            IOStyle = ioStyle;
        }

        /// <summary>
        /// Protobuf member numbers identify fields on the wire, so they must stay the same for
        /// stored or sent data to read back.
        /// </summary>
        [DataMember, ProtoMember(1)]
        public int Host { get; private set; }

        [DataMember, ProtoMember(2)]
        public int Device { get; private set; }

        [DataMember, ProtoMember(3)]
        public int Channel { get; private set; }

        [DataMember, ProtoMember(4)]
        public RoutingAssignerArgs.IoStyle IOStyle { get; private set; }

        /// <summary>
        /// IOStyle is ignored here, so a destination 0.0.0 counts as fully masked yet is not equal
        /// to FullyMasked, whose style is None.
        /// </summary>
        public bool IsFullyMasked
        {
            get { return Host == 0 && Device == 0 && Channel == 0; }
        }

        /// <summary>
        /// True only for a bare host: 2.0.0 gives true, 2.1.0 gives false.
        /// </summary>
        public bool IsHostID
        {
            get { return Host != 0 && Device == 0 && Channel == 0; }
        }

        public bool Equals(Address other)
        {
            // Because the style is compared, 1.1.1 as a source differs from 1.1.1 as a
            // destination.
            return Host == other.Host && Device == other.Device && Channel == other.Channel && IOStyle == other.IOStyle;
        }

        public override bool Equals(object obj)
        {
            return obj is Address && Equals((Address)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Host, Device, Channel, IOStyle);
        }

        public static bool operator ==(Address left, Address right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Address left, Address right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            // The style is left out, so two unequal addresses can print the same text.
            return string.Format("{0}.{1}.{2}", Host, Device, Channel);
        }
    }
}
