/*
 * Loads each routing service contract through WCF's ContractDescription, which reads the type's
 * service contract attributes. Each case checks the declared callback contract and that the listed
 * operation names are among the contract's operations. A null callback means no callback contract
 * is declared.
 */
using System;
using System.Linq;
using System.ServiceModel.Description;
using PRIRORA.Routing.Remote.Querying;
using PRIRORA.Routing.Remote.Routing;
using Xunit;

namespace PRIRORA.Routing.Remote.Tests
{
    public class ServiceContractTests
    {
        [Theory]
        [InlineData(typeof(IRoutingQueryService), typeof(IQueryServiceCallback), "GetSubjectDomainAddress", "SetResultsGroupingMode", "StartSession")]
        [InlineData(typeof(IAutoRouteQueryService), typeof(IAutoRouteQueryServiceCallback), "GetSubjectName", "RestartSession")]
        [InlineData(typeof(IDomainDisplayNameQueryService), null, "GetDomainDisplayNames", "GetDomainDisplayNamesAtLevelOfAddress")]
        [InlineData(typeof(IManualRoutingService), typeof(IRoutingServiceCallback), "MakeRoutes", "UnmakeAllSubjectRoutes", "StopSession")]
        [InlineData(typeof(IAutoRoutingService), typeof(IRoutingServiceCallback), "MakeAutoRoute", "StartSession")]
        [InlineData(typeof(IRecorderRoutingService), typeof(IRecorderRoutingServiceCallback), "MakeRecorderRoutes", "ClearAll")]
        public void ContractLoadsWithItsOperationsAndCallback(Type contract, Type callback, params string[] operations)
        {
            // GetContract throws if the attributes do not form a valid contract, which fails the
            // test for that row.
            var description = ContractDescription.GetContract(contract);

            Assert.Equal(callback, description.CallbackContractType);
            // Assert.Subset takes the superset first, so the contract may declare more operations
            // than the ones listed.
            Assert.Subset(description.Operations.Select(operation => operation.Name).ToHashSet(), operations.ToHashSet());
        }
    }
}
