/*
 * Defines the exceptions the interpreter throws, all deriving from InterpreterException, so one
 * catch covers engine failures, syntax errors, bad operands and invalid iif() conditions. The two
 * most specific types build their own messages, the math one from the operator symbol.
 */
using System;

namespace GalviDex.WTCAMInterface.CustomTool
{
    public class InterpreterException : Exception
    {
        public InterpreterException(string message)
            :base(message)
        {
        }
    }

    public class InvalidSyntaxException : InterpreterException
    {
        public InvalidSyntaxException(string message)
            : base(message)
        {
        }
    }

    public class InvalidMathOperationException : InvalidSyntaxException
    {
        /// <summary>
        /// Thrown both while parsing, from CreateNewObject, and while evaluating, from
        /// MathOperation.GetDoubleValue; oper is the symbol, e.g. "/".
        /// </summary>
        public InvalidMathOperationException(string oper) 
            : base(String.Format("Mathematical operator '{0}' can only be applied to valid numbers. Check for nullable database values using IsNull() with OBRETIX() and make sure no string value is used.", oper)) 
        {
        }
    }

    public class InvalidCompareExpressionException : InvalidSyntaxException
    {
        public InvalidCompareExpressionException()
            : base("Comparison expression in iif() statement is not valid. It must use lt, gt, lt=, gt=, =, != or IsNull().")
        {
        }
    }
}
