/*
 * Event arguments carrying one text message, serializable through DataContract.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRORA.NetworkTypes
{
    [DataContract]
    public class MsgEventArgs : EventArgs
    {
        [DataMember]
        public string Message { get; set; }
    }
}
