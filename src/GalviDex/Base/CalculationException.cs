/*
 * A WTException for failed calculations that keeps the underlying cause.
 */
using System;

namespace GalviDex.Base
{
    public class CalculationException : WTException
    {
        public CalculationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
