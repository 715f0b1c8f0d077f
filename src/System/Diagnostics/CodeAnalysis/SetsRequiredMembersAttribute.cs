namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// The C# compiler looks this type up by name for required members, and .NET Standard 2.0 does
    /// not define it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class SetsRequiredMembersAttribute : Attribute
    {
        public SetsRequiredMembersAttribute()
        {
        }
    }
}
