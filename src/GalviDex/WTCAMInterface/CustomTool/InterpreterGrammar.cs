/*
 * Defines the tree nodes that read the database or choose between values. WTOperation forwards
 * every read to WTToolField.Value, so its result is fetched fresh each time. CompareExpression and
 * IsNullOperation implement IIIFCompareExpression, and their Result decides which branch
 * IIFOperation returns. The comparison operators convert both sides to double, except the equality
 * pair, which compare two strings ignoring case. WTDataFieldNotFoundException is the error
 * GetDBValue raises when a column or table lookup finds nothing.
 */
using System;
using System.Data;
using GalviDex.Base;

namespace GalviDex.WTCAMInterface.CustomTool
{
    // Implements a wrong OBRETIX() field exception caused by a nonexistent field name in DB
    public class WTDataFieldNotFoundException : InterpreterException
    {
        public WTDataFieldNotFoundException(string fieldName)
            : base( String.Format("Function OBRETIX() failed: Data field '{0}' doesn't exist.", fieldName))
        {
        }
    }

    public class WTOperation : Computable
    {
        protected WTToolField input;

        public WTOperation(WTToolField input)
        {
            this.input = input;
        }

        public override double GetDoubleValue()
        {
            // The value is unboxed, which works because numbers are converted to double when read;
            // a string, date or DBNull value makes the cast throw InvalidCastException.
            return (double)this.input.Value();
        }

        public override string ToString()
        {
            return this.input.Value().ToString();
        }

        public override object GetObjectValue()
        {
            return this.input.Value();
        }

    }
    
    public class CompareExpression : Token, IIIFCompareExpression
    {
        protected Token left;
        ICompareOperation oper;
        protected Token right;

        public CompareExpression(Token leftOperand, ICompareOperation op, Token rightOperand)
        {
            this.left = leftOperand;
            this.oper = op;
            this.right = rightOperand;
        }

        /// <summary>
        /// Both sides are evaluated on every call, including OBRETIX() lookups.
        /// </summary>
        public bool Result()
        {
            object leftVal = (this.left is StringToken) ? (this.left as StringToken).GetValue() : this.left.GetObjectValue();
            object rightVal = (this.right is StringToken) ? (this.right as StringToken).GetValue() : this.right.GetObjectValue();
            return this.oper.Evaluate(leftVal, rightVal) ;
        }

        public override object GetObjectValue()
        {
            // Returns a bool, which Token.IsNumeric reports as not numeric.
            return this.Result();
        }
    }

    public class IsNullOperation : Token, IIIFCompareExpression
    {
        protected WTOperation wtExpr;

        public IsNullOperation(WTOperation wt)
        {
            this.wtExpr = wt;
        }

        public bool Result()
        {
            // True when the field value is null or DBNull; the field is read from the database on
            // each call.
            return this.wtExpr.IsNull;
        }

        public override object GetObjectValue()
        {
            return this.Result();
        }
    }

    public class EqualsOper : ICompareOperation
    {
        public bool Evaluate(object left, object right)
        {
            // compare string
            if (left.GetType() == typeof(string) && right.GetType() == typeof(string))
            {
                return (left as string).Equals(right as string, StringComparison.InvariantCultureIgnoreCase);
            }
            // try comparing double
            else
            {
                // Mixed or numeric sides are converted: '5' = 5 compares 5 with 5 and is true,
                // with the string parsed under the current culture; text that is not a number
                // throws FormatException.
                return Convert.ToDouble(left) == Convert.ToDouble(right);
            }                                                               
        }
    }

    public class NotEqualsOper : ICompareOperation
    {
        public bool Evaluate(object left, object right)
        {
            // compare string
            if (left.GetType() == typeof(string) && right.GetType() == typeof(string))
            {
                return !(left as string).Equals(right as string, StringComparison.InvariantCultureIgnoreCase);
            }
            // try comparing double
            else
            {
                return !(Convert.ToDouble(left) == Convert.ToDouble(right));
            }            
        }
    }

    public class LesserThanOper : ICompareOperation
    {
        public bool Evaluate(object left, object right)
        {
            // Ordering always compares doubles, even for strings, so '10' < 9 converts the text to
            // 10 and is false.
            return Convert.ToDouble(left) < Convert.ToDouble(right);
        }
    }

    public class LesserThanOrEqualsOper : ICompareOperation
    {
        public bool Evaluate(object left, object right)
        {
            return Convert.ToDouble(left) <= Convert.ToDouble(right);
        }
    }

    public class GreaterThanOper : ICompareOperation
    {
        public bool Evaluate(object left, object right)
        {
            return Convert.ToDouble(left) > Convert.ToDouble(right);
        }
    }

    public class GreaterThanOrEqualsOper : ICompareOperation
    {
        public bool Evaluate(object left, object right)
        {
            return Convert.ToDouble(left) >= Convert.ToDouble(right);
        }
    }

    public class IIFOperation : Computable
    {
        protected IIIFCompareExpression evaluator;
        protected Token trueExpr;
        protected Token falseExpr;

        public IIFOperation(IIIFCompareExpression evaluator, Token trueExpr, Token falseExpr)
        {
            this.evaluator = evaluator;
            this.trueExpr = trueExpr;
            this.falseExpr = falseExpr;
        }

        // Evaluates the result of the true/false condition and returns the required expression
        private object Evaluate()
        {
            // The condition is evaluated on every read, so a changed database value can switch the
            // branch between reads.
            if (this.evaluator.Result())
            {
                return trueExpr;
            }
            else
            {
                return falseExpr;
            }
        }

        public override double GetDoubleValue()
        {
            // Requires the chosen branch to be Computable; a string branch is read through
            // GetObjectValue or ToString instead.
            return ((Computable)this.Evaluate()).GetDoubleValue();
        }

        public override string ToString()
        {
            return (this.Evaluate() as Token).GetObjectValue().ToString();
        }

        public override object GetObjectValue()
        {
            // Returns the chosen branch's value, e.g. iif(1 < 2, 10, 20) gives 10.0.
            return (this.Evaluate() as Token).GetObjectValue();
        }
    }
}
