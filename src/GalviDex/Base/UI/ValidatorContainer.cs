/*
 * ValidatorContainer runs each member validator on the same value and stores each result in
 * LastResultList. Exception results are folded into one WTValidationException whose message joins
 * theirs, one per line; null means all passed. DummyValidator always passes and raises Validated
 * with null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalviDex.Base.UI
{
    public class ValidatorContainer : List<IValidator>, IValidator
    {
        public Dictionary<IValidator, object> LastResultList = new Dictionary<IValidator, object>();

        public ValidatorContainer()
        { }

        public ValidatorContainer(IEnumerable<IValidator> iValidators) : base(iValidators)
        { }

        public object Validate(object value)
        {
            // Cleared first, so the list reflects only the latest call.
            LastResultList.Clear();

            Exception exception = null;

            foreach(var iValidator in this)
            {
                // A validator added twice runs twice, but the dictionary keeps only its second
                // result.
                LastResultList[iValidator] = iValidator.Validate(value);
            }

            if (LastResultList.Any(res => res.Value is Exception))
            {
                exception = new WTValidationException(string.Join(Environment.NewLine, LastResultList.Values.Where(res => res is Exception).Cast<Exception>().Select(ex => ex.Message)));
            }

            // Validated is raised on every call, carrying either the combined exception or null.
            OnValidated(this, new ValueEventArgs<object>(exception));
            return exception;
        }
        
        public event EventHandler<ValueEventArgs<object>> Validated;
        protected void OnValidated(object sender, ValueEventArgs<object> ea)
        {
            EventHandler<ValueEventArgs<object>> handler = Validated;
            if (handler != null) handler(sender, ea);
        }
    }


    public class DummyValidator : IValidator
    {
        public virtual object Validate(object value)
        {
            return ReturnResult(null);
        }

        protected object ReturnResult(object validationResult)
        {
            OnValidated(this, new ValueEventArgs<object>(validationResult));
            return validationResult;
        }

        public event EventHandler<ValueEventArgs<object>> Validated;
        private void OnValidated(object sender, ValueEventArgs<object> ea)
        {
            EventHandler<ValueEventArgs<object>> handler = Validated;
            if (handler != null) handler(sender, ea);
        }
    }
}
