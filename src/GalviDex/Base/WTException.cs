using System;

namespace GalviDex.Base
{
    /// <summary>
    /// Base of the program's own exceptions.
    /// </summary>
    public class WTException : Exception
    {
        public WTException() : base("GalviDex error.") { }
        public WTException(string message) : base(message) { }
        public WTException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// A named item (setting, field, property, query) does not exist.
    /// </summary>
    public class WTItemNotFoundException : WTException
    {
        public WTItemNotFoundException(string message) : base(message) { }
    }

    public class WTWrongArgumentsException : WTException
    {
        public WTWrongArgumentsException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    /// <summary>
    /// No record matches. It does not derive from WTDataBoundException: WTDataBound.Exists tells
    /// "not found" from other failures by finding this one as the inner exception.
    /// </summary>
    public class WTRecordNotFoundException : WTException
    {
        public WTRecordNotFoundException(string message) : base(message) { }
    }

    public class WTDataException : WTException
    {
        public WTDataException(string format, params object[] args) : base(string.Format(format, args)) { }
    }
}
