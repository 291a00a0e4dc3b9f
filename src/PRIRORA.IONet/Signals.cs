/*
 * Signal values; only None, zero and the default, is defined.
 */
namespace PRIRORA.IONet
{
    public enum Signals
    {
        None = 0,
    }
}
