using System;

namespace GalviDex.Base.UI
{
    /// <summary>
    /// Validate returns null when the value is valid, otherwise the error (usually an Exception).
    /// </summary>
    public interface IValidator
    {
        object Validate(object value);
        event EventHandler<ValueEventArgs<object>> Validated;
    }
}
