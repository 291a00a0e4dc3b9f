/*
 * Serializable bundle of one Subject, the AutoRoutes found for it, and a ResultsCacheId. The main
 * constructor sets all three, and the private setters keep them fixed afterward. The parameterless
 * constructor leaves them null, null and zero, which ToString reports explicitly.
 */
namespace PRIRORA.Routing.Remote.Querying
{
    using System.Linq;
    using PRIRORA.UtilsLib;

    using ProtoBuf;
    using System.Runtime.Serialization;

	[DataContract]
    [ProtoContract]
    public class SubjectAndAutoRoutes
    {
        public SubjectAndAutoRoutes()
        {
        }

        public SubjectAndAutoRoutes(Subject subject, AutoRoute[] autoRoutes, ulong resultsCacheId)
        {
            this.Subject = subject;
            this.AutoRoutes = autoRoutes;
            this.ResultsCacheId = resultsCacheId;
        }

        private static string s_className = "SubjectAndAutoRoutes";

        [ProtoMember(1), DataMember]
        public Subject Subject
        {
            get;
            private set;
        }
		
        [ProtoMember(2), DataMember]
        public AutoRoute[] AutoRoutes
        {
            get;
            private set;
        }

        [ProtoMember(3), DataMember]
        public ulong ResultsCacheId
        {
            get;
            private set;
        }

        public override string ToString()
        {
            var subject = this.Subject;
            var autoRoutes = this.AutoRoutes;
            // Both members are checked first because either can be null after the parameterless
            // constructor.
            if (subject == null)
            {
                return s_className + " contains null Subject.";
            }

            if (autoRoutes == null)
            {
                return s_className + " contains null AutoRoutes.";
            }

            // Ten or more routes are summarized by count, for example "12 AutoRoutes". Fewer
            // routes are listed by their Target addresses through AsString.
            var autoRoutesDescription = autoRoutes.Length >= 10 ? string.Format("{0} AutoRoutes", autoRoutes.Length) : autoRoutes.Select(result => result.Target).AsString(false, false);
            return string.Format("{0} [{1}][{2}][{3}]", s_className, subject, autoRoutesDescription, this.ResultsCacheId);
        }
    }
}
