/*
 * Distinguishes subject styles; NotSet is the default zero value.
 */
namespace PRIRORA.Routing.Remote {
    public enum SubjectStyle { NotSet, Single, Range, Selection }
}
