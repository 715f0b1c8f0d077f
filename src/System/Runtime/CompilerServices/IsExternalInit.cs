namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Needed by the compiler for init-only setters. .NET Standard 2.0 does not provide it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    class IsExternalInit
    {
        
    }
}
