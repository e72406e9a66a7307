namespace GalviDex.Base.UI
{
    /// <summary>
    /// Shows a validator's result (null, a value or an Exception) on a control.
    /// </summary>
    public interface IErrorProvider
    {
        void SetResult(object result);
        void Reset();
        bool HasError { get; }
    }
}
