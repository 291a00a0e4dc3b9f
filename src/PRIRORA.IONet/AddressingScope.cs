/*
 * Addressing scope values; only None, zero and the default, is defined.
 */
namespace PRIRORA.IONet
{
    public enum AddressingScope
    {
        None = 0,
    }
}
