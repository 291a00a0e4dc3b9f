/*
 * Defines the callbacks a query service pushes to a multi-session client. Every callback except
 * ProcessMessage carries the session id, so one client can tell concurrent sessions apart. Besides
 * query, refreshed and removed results, the service also reports refreshed subjects and whether a
 * session is busy.
 */
using System.ServiceModel;
using PRIRORA.NetworkTypes;

namespace PRIRORA.Routing.Remote.Querying {
    public interface IQueryServiceCallback {
        [OperationContract]
        void ProcessMessage( MsgEventArgs message );
        
        [OperationContract]
        void HandleQueryResults( SubjectCollection subjects, SubjectAndQueryResults[] queryResults, int sessionId );
        
        [OperationContract]
        void HandleRefreshedResults( SubjectAndQueryResults[] refreshedResults, int sessionId );
        
        [OperationContract]
        void HandleRemovedResults( SubjectAndQueryResults[] removedResults, int sessionId );

        [OperationContract]
        void HandleRefreshedSubjects( SubjectCollection subjectCollection, int sessionId );

        [OperationContract]
        void HandleIsSessionBusyChanged( bool isSessionBusy, int sessionId );
    }
}
