/*
 * A serializable container that pairs a Subject with an array of RoutingQueryResult and a results
 * cache id. The setters are private, so the values come from the three-argument constructor or
 * from deserialization.
 */
using PRIRORA.UtilsLib;
using System.Runtime.Serialization;
using ProtoBuf;

namespace PRIRORA.Routing.Remote.Querying
{
    [DataContract, ProtoContract]
    public class SubjectAndQueryResults
    {
        #region Ctor

        /// <summary>
        /// All properties are left null or zero. This is the form a serializer creates before it
        /// fills in the members.
        /// </summary>
        public SubjectAndQueryResults()
        {
        }

        public SubjectAndQueryResults(Subject subject, RoutingQueryResult[] results, ulong resultsCacheId)
        {
            Subject = subject;
            QueryResults = results;
            ResultsCacheId = resultsCacheId;
        }

        #endregion // Ctor

        #region Properties

        [DataMember, ProtoMember(1)]
        public Subject Subject { get; private set; }

        [DataMember, ProtoMember(2)]
        public RoutingQueryResult[] QueryResults { get; private set; }

        [DataMember, ProtoMember(3)]
        public ulong ResultsCacheId { get; private set; }

        #endregion // Properties

        #region Methods

        public override string ToString()
        {
            RoutingQueryResult[] results = QueryResults;
            // Fewer than 10 results are listed inline, separated by spaces. From 10 upward only
            // the count is shown, for example "12 results". A null subject prints as "null
            // subject".
            string resultsText = results == null
                ? "null results"
                : results.Length < 10 ? results.AsString(eol: " ") : $"{results.Length} results";

            return $"SubjectAndQueryResults [{Subject ?? (object) "null subject"}][{resultsText}][{ResultsCacheId}]";
        }

        #endregion // Methods
    }
}
