/*
 * Defines the evaluation tree nodes built by the parser. Token is the base for every node:
 * GetObjectValue gives the node's value, and IsNumeric and IsNull are derived from it. Computable
 * adds GetDoubleValue for nodes that can take part in arithmetic. Literals and negation fix their
 * value at construction. MathOperation and TrigonOperation recompute from their operands on every
 * call, with the arithmetic or trigonometric step supplied by a small ICalculator or
 * IFunctionCalculator object.
 */
using System;
using System.Data;
using System.Globalization;

namespace GalviDex.WTCAMInterface.CustomTool
{
    public abstract class Token
    {
        public bool IsNumeric
        {
            // True only when the value's runtime type is exactly Double, so a bool from a
            // comparison, a string or a DBNull field value is not numeric; database numbers count
            // because they are converted to double when read.
            get { return this.GetObjectValue().GetType() == typeof(Double); }
        }

        public bool IsNull
        {
            get
            {
                // Evaluates the node, which for an OBRETIX() field means a database read.
                object val = this.GetObjectValue();
                return (val == null || Convert.IsDBNull(val));
            }
        }

        public abstract object GetObjectValue();
    }

    // class combining all values that can be computed with a mathematical operator
    public abstract class Computable : Token
    {
        public abstract double GetDoubleValue();     
    }

    // Contains a string. Use the @ operator to combine tokens.
    public class StringToken : Token
    {
        string value;

        public StringToken(string value)
        {
            // Removes every single quote, not just the outer pair, so 'abc' becomes abc and any
            // inner quotes are dropped too.
            this.value = value.Replace("'", "");
        }

        public string GetValue()
        {
            return this.value;
        }

        public override string ToString()
        {
            return this.value;
        }

        public override object GetObjectValue()
        {
            return this.value;
        }
    }

    // Contains a double value. 
    public class Number : Computable
    {
        private readonly double value;

        // input as string due to GOLD parser
        public Number( object value)
        {
            this.value = Double.Parse((string)value, NumberFormatInfo.InvariantInfo);
        }

        public override double GetDoubleValue()
        {
            return this.value;
        }


        public override object GetObjectValue()
        {
            return this.value;
        }
    }

    // Negates a value
    public class NegNumber : Computable
    {
        private readonly double value;

        public NegNumber(Computable value)
        {
            // Example: -(2 + 3) stores -5 when the node is built, and later reads return that
            // stored number.
            this.value = -value.GetDoubleValue();
        }

        public override double GetDoubleValue()
        {
            return this.value;
        }

        public override object GetObjectValue()
        {
            return this.value;
        }
    }

    public class MathOperation : Computable
    {
        protected Computable left;
        ICalculator oper;
        protected Computable right;

        public MathOperation(Computable leftOperand, ICalculator op, Computable rightOperand)
        {
            this.left = leftOperand;
            this.oper = op;
            this.right = rightOperand;
        }

        public override double GetDoubleValue()
        {
            // IsNumeric evaluates each operand once and GetDoubleValue evaluates it again, so each
            // OBRETIX() operand is read from the database twice per call.
            if ((left.IsNumeric && right.IsNumeric))
            {
                // Example: 7 / 2 gives 3.5 through DivideOper; a zero divisor follows double rules
                // and yields Infinity or NaN instead of throwing.
                return oper.Calculate(left.GetDoubleValue(), right.GetDoubleValue());
            }
            else
            {
                throw new InvalidMathOperationException(this.oper.op);
            }            
        }

        public override object GetObjectValue()
        {
            return this.GetDoubleValue();
        }

        public override string ToString()
        {
            // Evaluates both operands again to show their current values, e.g. 3 * 2.
            return String.Format("{0} {1} {2}", this.left.GetDoubleValue(), this.oper.op, this.right.GetDoubleValue());
        }
    }

    public class PlusOper : ICalculator
    {
        public string op
        {
            get { return "+"; }
        }

        public double Calculate(double left, double right)
        {
            return left + right;
        }
    }

    public class MinusOper : ICalculator
    {
        public string op
        {
            get { return "-"; }
        }

        public double Calculate(double left, double right)
        {
            return left - right;
        }
    }

    public class DivideOper : ICalculator
    {
        public string op
        {
            get { return "/"; }
        }

        public double Calculate(double left, double right)
        {
            return left / right;
        }
    }

    public class MultiplyOper : ICalculator
    {
        public string op
        {
            get { return "*"; }
        }

        public double Calculate(double left, double right)
        {
            return left * right;
        }
    }

    public class TrigonOperation : Computable
    {
        protected Computable input;
        IFunctionCalculator oper;
        
        public TrigonOperation(Computable  input, IFunctionCalculator op)
        {
            this.input = input;
            this.oper = op;
        }

        public override double GetDoubleValue()
        {
            return oper.Calculate(input.GetDoubleValue());
        }

        public override object GetObjectValue()
        {
            return this.GetDoubleValue();
        }
    }

    public class SinOper : IFunctionCalculator
    {
        public double Calculate(double value)
        {
            // The input is taken in degrees: 30 becomes 30 * π / 180 radians, so Sin(30) is 0.5 up
            // to rounding.
            return Math.Sin((value) * Math.PI / 180);
        }
    }

    public class CosOper : IFunctionCalculator
    {
        public double Calculate(double value)
        {
            return Math.Cos((value) * Math.PI / 180);
        }
    }

    public class TanOper : IFunctionCalculator
    {
        public double Calculate(double value)
        {
            // Tan(90) returns a very large finite number rather than infinity, because 90 degrees
            // converts to a double just off π/2.
            return Math.Tan((value) * Math.PI / 180);
        }
    }
}
