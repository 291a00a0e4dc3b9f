/*
 * Extends the multi-session query contract with a lookup of a subject's domain address, and binds
 * IQueryServiceCallback as the duplex channel for pushed results.
 */
using System.ServiceModel;
using PRIRORA.IONet;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.RemotingFramework;

namespace PRIRORA.Routing.Remote.Querying {
    [ServiceContract(
        Namespace = "http://PRIRORA.RoutingQueryService", 
        Name = "RoutingQueryService",
        CallbackContract = typeof( IQueryServiceCallback ) )]
    public interface IRoutingQueryService: IQueryService {
        [OperationContract]
        Address GetSubjectDomainAddress( Subject subject );
    }
}
