using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// This attribute allows you to get the name of the caller
    /// WITHOUT having to use reflection
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class CallerMemberNameAttribute : Attribute
    {
    }
}
