/*
 * WCF service contract interface, marked ServiceContract, that declares no operations.
 */
using System.ServiceModel;

namespace PRIRORA.NetworkUtils.Platform {
    [ServiceContract]
    public interface IKeepAlive {
    }
}
