/*
 * Declares the per-session query settings a client can change, plus GroupingMode, whose pairing
 * for subjects and results RoutingPropertiesFactory.GetRoutingType turns into a routing behaviour.
 * Each setter takes a session id, so a setting applies to one session started through
 * IMultipleSessionService.
 */
using System.ServiceModel;
using PRIRORA.IONet;
using PRIRORA.NetworkTypes;
using PRIRORA.RemotingFramework;

namespace PRIRORA.Routing.Remote.Querying {
    public enum GroupingMode {
        Physical = 0,
        Logical = 1,
    }
    [ServiceContract]
    public interface IQueryService : IMultipleSessionService, ISubscribesServiceCallbacks {
        [OperationContract]
        void SetAddressingScope( AddressingScope addressingScope, int sessionId );
        
        [OperationContract]
        void SetResultsGroupingMode( GroupingMode groupingMode, int sessionId );

        [OperationContract]
        void SetTagFilters( string[] tags, int sessionId );

        [OperationContract]
        void SetRoutingLayers( Layers layers, int sessionId );

        [OperationContract]
        void SetSignals( Signals signals, int sessionId );
    }
}
