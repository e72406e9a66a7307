/*
 * Keeps one RuleValidator per stored part validation rule and picks those that apply to a field of
 * a given part. The list is rebuilt whenever the PartRulesChanged event fires or Flush is called.
 * GetValidators filters first by affected field, then by rule scope against the part's masks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalviDex.Base;
using GalviDex.Base.UI;
using GalviDex.Platform.WTEntities;

namespace GalviDex.Platform.Validation
{
    public class PartValidatorsCache : ValidatorContainer
    {
        private readonly IEvaluatorFabric EvaluatorFabric;

        public PartValidatorsCache(IEvaluatorFabric evaluatorFabric)
        {
            EvaluatorFabric = evaluatorFabric;
            // The handler is attached to a static event, so every instance reloads its rules
            // whenever part rules change.
            PartsValidation.PartRulesChanged += PartsValidation_PartRulesChanged;
            LoadRules();
        }

        private void PartsValidation_PartRulesChanged(object sender, EventArgs e)
        {
            LoadRules();
        }

        public void Flush()
        {
            LoadRules();
        }

        private void LoadRules()
        {
            // Clears before reloading so rules removed from storage disappear from the cache.
            Clear();
            var partValidations = new PartValidationList(WTDataProvider.WTDP);
            partValidations.Load();
            AddRange(partValidations.Select(pv => new RuleValidator(pv, EvaluatorFabric)));
        }

        public IEnumerable<RuleValidator> GetValidators(string fieldName, object validationContext)
        {
            // The context must be a Part_allData; any other type throws InvalidCastException.
            var currentPart = (Part_allData)validationContext;
            // Generic rules always apply. Loose rules apply when the rule's non-null MaskNr equals
            // the part's. Direct rules apply when MasksSubNr values are equal. The field filter
            // runs first.
            return this.Cast<RuleValidator>().Where(rv => rv.Affects(fieldName)).ToList().Where(v =>
                (v.Scope == PartsValidationScope.Generic) 
                || (
                    /* falls OwnerSegment Scope = Loose und Owner-Masken == Part-Masken */
                    (v.Scope == PartsValidationScope.Loose) && 
                        (currentPart.MaskNr == v.partsValidation.MaskNr && v.partsValidation.MaskNr != null)
                ) || (
                    /* falls OwnerSegment in Scope ist und die Subnummern meiner Masken stimmen */
                    (v.Scope == PartsValidationScope.Direct) &&
                        (currentPart.MasksSubNr == v.partsValidation.MasksSubNr)
                )
            );
        }
    }
}
