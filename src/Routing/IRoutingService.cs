/*
 * A WCF service contract that adds no operations to the two interfaces it inherits.
 */
using System.ServiceModel;
using PRIRORA.RemotingFramework;

namespace PRIRORA.Routing.Remote.Routing {
    [ServiceContract]
    public interface IRoutingService : IMultipleSessionService, ISubscribesServiceCallbacks {
    }
}
