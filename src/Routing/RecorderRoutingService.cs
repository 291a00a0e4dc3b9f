/*
 * Declares a duplex recorder-routing contract with no session id: the client selects channel block
 * ids and a recorder, then issues make or clear commands, and the service reports changes through
 * IRecorderRoutingServiceCallback. Both sides expose a version query, so each end can read the
 * other's contract version.
 */
using System.ServiceModel;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.RemotingFramework;

namespace PRIRORA.Routing.Remote.Routing {
    [ServiceContract(
        Namespace = "http://PRIRORA.RecorderRoutingService",
        Name = "RecorderRoutingService",
        CallbackContract = typeof(IRecorderRoutingServiceCallback))]
    public interface IRecorderRoutingService : ISubscribesServiceCallbacks, IKeepAlive {
        [OperationContract]
        int GetCurrentServiceVersion();

        /// <summary>
        /// Returns nothing, so the resulting state can only come back through the callback's Handle
        /// methods.
        /// </summary>
        [OperationContract]
        void GetInitialState();

        [OperationContract]
        void SetChannelBlockId( int[] channelBlockIds );

        [OperationContract]
        void SetSelectedRecorder( AssignerRegularity recorderRegularity, int recorderRegular, int recorderIndex );

        [OperationContract]
        void MakeRecorderRoutes();

        [OperationContract]
        void ClearDestinations();

        [OperationContract]
        void ClearAll();
    }

    public interface IRecorderRoutingServiceCallback {
        [OperationContract]
        int GetCurrentCallbackServiceVersion();

        [OperationContract]
        void HandleSelectedChannelBlockIdsChanged( int[] channelBlockIds );

        [OperationContract]
        void HandleChannelBlockOwnerNameChanged( int channelBlockId, string channelBlockOwnerName );
        
        [OperationContract]
        void HandleChannelCountPerBlockChanged( int channelCountPerBlock );

        [OperationContract]
        void HandleChannelBlockSendRouteNamesChanged( string[] channelBlockSendRouteNames );

        [OperationContract]
        void HandleChannelBlockReturnRouteNamesChanged( string[] channelBlockReturnRouteNames );

        /// <summary>
        /// One flag per command: canMakeAll, canClearDestinations and canClearAll line up with
        /// MakeRecorderRoutes, ClearDestinations and ClearAll.
        /// </summary>
        [OperationContract]
        void HandleHasRecorderRoutabilityChanged( bool canMakeAll, bool canClearDestinations, bool canClearAll );
    }
}
