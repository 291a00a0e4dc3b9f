/*
 * Nested Arrangement enum for device layout; AllAtSameLevel is zero, the default.
 */
namespace PRIRORA.NetworkTypes
{
    public static class IODevice
    {
        public enum Arrangement
        {
            AllAtSameLevel = 0,
            Arrangement_Row,
            Arrangement_Column,
        }
    }
}
