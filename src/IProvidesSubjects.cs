/*
 * Exposes the subject collection and whether those subjects are already routed.
 */
using PRIRORA.Options;
using PRIRORA.Routing.Remote.Querying;

namespace PRIRORA.Routing.Remote {
    public interface IProvidesSubjects {
        SubjectCollection SubjectCollection { get; }
        bool SubjectsAreRouted { get; }
    }
}
