/*
 * Defines WCF session-control contracts that also carry IKeepAlive. IService drives a single
 * implicit session, while IMultipleSessionService offers the same start, stop and restart
 * operations keyed by an int session id passed by the caller. StartSession and RestartSession
 * report success as a bool.
 */
using System.ServiceModel;
using PRIRORA.IONet;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.RemotingFramework;

namespace PRIRORA.Routing.Remote {
    [ServiceContract]
    public interface IService : IKeepAlive {
        [OperationContract]
        bool StartSession( SubjectCollection subjects );
        
        [OperationContract]
        void StopSession();

        [OperationContract]
        bool RestartSession();
    }

    [ServiceContract]
    public interface IMultipleSessionService : IKeepAlive {
        [OperationContract]
        bool StartSession( SubjectCollection subjects, int sessionId );
        
        [OperationContract]
        void StopSession( int sessionId );
        
        [OperationContract]
        bool RestartSession( int sessionId );
    }
}
