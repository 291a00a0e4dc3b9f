/*
 * Lets routing services push messages back to the connected client.
 */
using System.ServiceModel;
using PRIRORA.NetworkTypes;

namespace PRIRORA.Routing.Remote.Routing {
    public interface IRoutingServiceCallback {
        [OperationContract]
        void ProcessMessage( MsgEventArgs message );
    }
}
