using System;

namespace GalviDex.WTCAMInterface.CustomTool
{
    /// <summary>
    /// Wraps the root token. Every property re-evaluates the tree, so each read can query the
    /// database again.
    /// </summary>
    public class ExpressionResult
    {
        Token token;
        public ExpressionResult(Token token)
        {
            this.token = token;
        }

        public bool IsNumeric
        {
            get { return this.token.IsNumeric; }
        }

        public bool IsNull
        {
            get { return this.token.IsNull; }
        }

        public object Value
        {
            get { return this.token.GetObjectValue(); }
        }

        public string StringValue
        {
            // Throws NullReferenceException when the value is null. Check IsNull first.
            get { return this.token.GetObjectValue().ToString(); }
        }

        public double DoubleValue
        {
            get { return Convert.ToDouble(this.token.GetObjectValue()); }
        }

        public override string ToString()
        {
            return this.StringValue;
        }
    }
}
