/*
 * Declares a request-reply WCF contract with keep-alive and no callback that returns domain
 * display names, either for a set of addresses or for one address at its level, narrowed by an
 * IoStyle and a Layers value.
 */
using System.Collections.Generic;
using System.ServiceModel;
using PRIRORA.IONet;
using static PRIRORA.NetworkTypes.RoutingAssignerArgs;
using PRIRORA.NetworkUtils.Platform;

namespace PRIRORA.Routing.Remote.Querying {
    [ServiceContract( Namespace = "http://PRIRORA.DomainNameQueryService", Name = "DomainNameQueryService" )]
    public interface IDomainDisplayNameQueryService : IKeepAlive {
        [OperationContract]
        IEnumerable<string> GetDomainDisplayNames( IEnumerable<Address> addresses );

        [OperationContract]
        IEnumerable<string> GetDomainDisplayNamesAtLevelOfAddress( Address address, IoStyle ioStyle, Layers layers );
    }
}
