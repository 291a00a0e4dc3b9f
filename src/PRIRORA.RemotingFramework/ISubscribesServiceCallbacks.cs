/*
 * WCF service contract interface, marked ServiceContract, that declares no operations.
 */
using System.ServiceModel;

namespace PRIRORA.RemotingFramework {
    [ServiceContract]
    public interface ISubscribesServiceCallbacks {
    }
}
