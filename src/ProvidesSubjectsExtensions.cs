/*
 * Checks on a provider's SubjectCollection. Each helper reports whether that collection exists and
 * has one given IoStyle, so a provider without a collection answers false for every style.
 */
namespace PRIRORA.Routing.Remote
{
    using PRIRORA.NetworkTypes;

    public static class ProvidesSubjectsExtensions
    {
        public static bool SubjectsAreSources(this IProvidesSubjects subjectsProvider)
        {
            return subjectsProvider.SubjectsHaveIOStyle(RoutingAssignerArgs.IoStyle.IOType_Source);
        }

        public static bool SubjectsAreDests(this IProvidesSubjects subjectsProvider)
        {
            return subjectsProvider.SubjectsHaveIOStyle(RoutingAssignerArgs.IoStyle.IOType_Destination);
        }

        public static bool SubjectsHaveIOStyle(this IProvidesSubjects subjectsProvider, RoutingAssignerArgs.IoStyle ioStyle)
        {
            var subjectCollection = subjectsProvider.SubjectCollection;
            // A null collection gives false rather than throwing. SubjectCollection.Empty carries
            // IoStyle None, so it matches neither sources nor destinations.
            return subjectCollection != null && subjectCollection.IOStyle == ioStyle;
        }
    }
}
