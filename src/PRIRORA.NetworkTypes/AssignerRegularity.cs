/*
 * Assigner regularity values; only None, zero and the default, is defined.
 */
namespace PRIRORA.NetworkTypes
{
    public enum AssignerRegularity
    {
        None = 0,
    }
}
