namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Both types are required by name for C# required members and are absent from .NET Standard
    /// 2.0.
    /// </summary>
    public class RequiredMemberAttribute : Attribute
    {
        public RequiredMemberAttribute()
        {
        }
    }
    
    public class CompilerFeatureRequiredAttribute : Attribute
    {
        public CompilerFeatureRequiredAttribute(string name)
        {
        }
    }
}
