/*
 * Contract for an object that returns a deep copy of itself typed as object, so callers cast it
 * back.
 */
namespace PRIRORA.UtilsLib
{
    public interface IDeepCloneable
    {
        object DeepClone();
    }
}
