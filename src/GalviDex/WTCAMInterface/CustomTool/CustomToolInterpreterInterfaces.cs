namespace GalviDex.WTCAMInterface.CustomTool
{
    // A binary arithmetic operator of MathOperation
    public interface ICalculator
    {
        string op { get; }
        double Calculate(double left, double right);
    }

    // A function of one value, such as sin, cos or tan
    public interface IFunctionCalculator
    {
        double Calculate(double value);
    }

    // A comparison operator of CompareExpression
    public interface ICompareOperation
    {
        bool Evaluate(object left, object right);
    }

    // The condition of an iif()
    public interface IIIFCompareExpression
    {
        bool Result();
    }
}
