/*
 * Declares per-session manual routing commands on top of IRoutingService. They make routes to
 * given addresses, optionally replacing existing ones, or to the most recent addresses, and offer
 * several unmake variants, by address or for all subject routes. Only the two make operations
 * report success, as a bool.
 */
using System.ServiceModel;
using PRIRORA.NetworkUtils.Platform;

namespace PRIRORA.Routing.Remote.Routing {
    [ServiceContract(
        Namespace = "http://PRIRORA.ManualRoutingService",
        Name = "ManualRoutingService",
        CallbackContract = typeof( IRoutingServiceCallback ) )]
    public interface IManualRoutingService : IRoutingService {
        [OperationContract]
        bool MakeRoutes( IONet.Address[] addresses, bool replace, int sessionId );

        [OperationContract]
        void UnmakeAllSubjectRoutes( int sessionId );
        
        [OperationContract]
        void UnmakeSubjectRoutes( IONet.Address[] addresses, int sessionId );
        
        [OperationContract]
        void UnmakeRoutes( IONet.Address[] addresses, int sessionId );
        
        [OperationContract]
        bool MakeRoutesToMostRecentAddresses( int sessionId );
    }
}
