using System;
using System.Text.RegularExpressions;
using GalviDex.Base;
using GalviDex.Base.UI;
using GalviDex.Platform.WTEntities;

namespace GalviDex.Platform.Validation
{
    /// <summary>
    /// Checks one part validation rule: the VRule expression, evaluated on the part by the
    /// evaluator fabric, must give true; otherwise the result is a WTValidationException with
    /// VMessage.
    /// </summary>
    public class RuleValidator : IValidator
    {
        public readonly PartsValidation partsValidation;
        private readonly IEvaluatorFabric evaluatorFabric;

        public RuleValidator(PartsValidation partsValidation, IEvaluatorFabric evaluatorFabric)
        {
            this.partsValidation = partsValidation;
            this.evaluatorFabric = evaluatorFabric;
        }

        public PartsValidationScope Scope
        {
            get { return partsValidation.Scope; }
        }

        /// <summary>
        /// True when the rule names the field (as a whole word, case ignored).
        /// </summary>
        public bool Affects(string fieldName)
        {
            return Regex.IsMatch(partsValidation.VRule ?? "", @"\b" + Regex.Escape(fieldName) + @"\b", RegexOptions.IgnoreCase);
        }

        public object Validate(object value)
        {
            object result = null;
            if (!Convert.ToBoolean(evaluatorFabric.Evaluate(partsValidation.VRule, (IEvaluatableEntity)value)))
                result = new WTValidationException(partsValidation.VMessage);
            Validated?.Invoke(this, new ValueEventArgs<object>(result));
            return result;
        }

        public event EventHandler<ValueEventArgs<object>> Validated;
    }
}
