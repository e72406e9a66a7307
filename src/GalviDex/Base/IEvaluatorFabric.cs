namespace GalviDex.Base
{
    /// <summary>
    /// Evaluates a rule expression against an entity (the fields it names are read through
    /// IEvaluatableEntity); set by the hosting program in ZendaViaApplication.WTEvaluatorFabric.
    /// </summary>
    public interface IEvaluatorFabric
    {
        object Evaluate(string expression, IEvaluatableEntity entity);
    }
}
