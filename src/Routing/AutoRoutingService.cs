/*
 * Adds a per-session operation that makes routes from AutoRoute entries, reporting messages
 * through IRoutingServiceCallback.
 */
using System.ServiceModel;
using PRIRORA.RemotingFramework;

namespace PRIRORA.Routing.Remote.Routing {
    [ServiceContract(
        Namespace = "http://PRIRORA.AutoRoutingService", 
        Name = "AutoRoutingService",
        CallbackContract = typeof( IRoutingServiceCallback ) )]
    public interface IAutoRoutingService : IRoutingService {
        [OperationContract]
        void MakeAutoRoute( Querying.AutoRoute[] autoRoutes, int sessionId );
    }
}
