/*
 * Declares the duplex WCF contract for querying auto-routes on a single session: the client calls
 * IAutoRouteQueryService, including the inherited StartSession, and the service pushes messages
 * and SubjectAndAutoRoutes arrays back through IAutoRouteQueryServiceCallback. Unlike
 * IQueryServiceCallback, no session id travels with these callbacks, matching the single-session
 * IService.
 */
using System.ServiceModel;
using PRIRORA.IONet;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.RemotingFramework;

namespace PRIRORA.Routing.Remote.Querying {
    [ServiceContract(
        Namespace = "http://PRIRORA.AutoRouteQueryService", 
        Name = "AutoRouteQueryService",
        CallbackContract = typeof( IAutoRouteQueryServiceCallback ) )]
    public interface IAutoRouteQueryService: IService, ISubscribesServiceCallbacks {
        [OperationContract]
        string GetSubjectName( Subject subject );
    }
    
    public interface IAutoRouteQueryServiceCallback {
        [OperationContract]
        void ProcessMessage( MsgEventArgs message );
            
        /// <summary>
        /// Carries the queried subjects together with their results, whereas the refreshed and
        /// removed callbacks carry only result arrays.
        /// </summary>
        [OperationContract]
        void HandleQueryResults( SubjectCollection subjects, SubjectAndAutoRoutes[] queryResults );
            
        [OperationContract]
        void HandleRefreshedResults( SubjectAndAutoRoutes[] refreshedResults );
            
        [OperationContract]
        void HandleRemovedResults( SubjectAndAutoRoutes[] removedResults );
    }
}
