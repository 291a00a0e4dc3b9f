using System;

namespace PRIRORA.UtilsLib
{
    /// <summary>
    /// Marks a member that is used only through reflection, such as a setter that a serializer calls.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
