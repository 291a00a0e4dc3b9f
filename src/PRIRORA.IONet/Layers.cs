/*
 * Layer values; only None, zero and the default, is defined.
 */
namespace PRIRORA.IONet
{
    public enum Layers
    {
        None = 0,
    }
}
