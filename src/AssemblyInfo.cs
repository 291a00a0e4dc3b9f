namespace Routing.Remote
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "An added AssemblyInfo tag is all that's required.")]
    [SuppressMessage("Microsoft.Design", "CA1018:MarkAttributesWithAttributeUsage", Justification = "An added AssemblyInfo tag is all that's required.")]
    internal class AssemblyInfoAttribute : Attribute { public AssemblyInfoAttribute(string str) { } }
}
