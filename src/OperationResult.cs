/*
 * Serializable report of whether routing succeeded for the operation numbered OperationId. Both
 * values are freely settable.
 */
namespace PRIRORA.Routing.Remote
{
    using System.Runtime.Serialization;
    using ProtoBuf;

    [ProtoContract]
    [DataContract]
    public sealed class OperationResult
    {
        public OperationResult()
        {
        }

        [ProtoMember(1), DataMember]
        public int OperationId
        {
            get;
            set;
        }

        [DataMember, ProtoMember(2)]
        public bool RoutingSuccess
        {
            get;
            set;
        }
    }
}
