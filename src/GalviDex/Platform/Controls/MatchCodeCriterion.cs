/*
 * Builds a SQL filter clause that matches tools by the match codes held in the shared Variables
 * instance; the value passed to Set is ignored. In C direction, a tool's MatchM1 must equal one of
 * up to three C codes; otherwise one of its three MatchC columns must equal the M1 code. Unless
 * ToolMatchNone is set, an adapter rule and a size rule are ANDed on. The size rule accepts
 * add-ons and measure points, or else compares sizes per mode through the two private helpers.
 */
using System.Collections.Generic;
using GalviDex.Base;
using GalviDex.Base.UI.Search;
using Variables = GalviDex.Base.Variables;

namespace GalviDex.Platform.Controls
{
    public class MatchCodeCriterion : Criterion
    {
        public MatchCodeCriterion(string name) : base(name) { }


        /// <summary>
        /// Set overwrites FilterClause on every call. When no code is present it becomes (0 = 1),
        /// which matches no row.
        /// </summary>
        public override void Set(object valueExpression)
        {
            Variables instance = Variables.GetInstance();
            if (instance.ToolDirectionC)
            {
                // Each C code present adds an OR alternative on MatchM1. Example: C1 4 and C3 9
                // give ((MatchM1 = 4) OR (MatchM1 = 9)).
                if (instance.ToolMatchC1.HasValue || instance.ToolMatchC2.HasValue || instance.ToolMatchC3.HasValue)
                {
                    var conditions = new List<string>();
                    if (instance.ToolMatchC1.HasValue) conditions.Add("(MatchM1 = " + instance.ToolMatchC1.Value + ")");
                    if (instance.ToolMatchC2.HasValue) conditions.Add("(MatchM1 = " + instance.ToolMatchC2.Value + ")");
                    if (instance.ToolMatchC3.HasValue) conditions.Add("(MatchM1 = " + instance.ToolMatchC3.Value + ")");
                    FilterClause = "(" + string.Join(" OR ", conditions.ToArray()) + ")";
                }
                else  FilterClause = "(0 = 1)";
            }
            else
            {
                // The single M1 code is tested against all three MatchC slots. Example: M1 5 gives
                // ((MatchC1 = 5) OR (MatchC2 = 5) OR (MatchC3 = 5)).
                if (instance.ToolMatchM1.HasValue)
                {
                    var conditions = new List<string>();
                    conditions.Add("(MatchC1 = " + instance.ToolMatchM1.Value + ")");
                    conditions.Add("(MatchC2 = " + instance.ToolMatchM1.Value + ")");
                    conditions.Add("(MatchC3 = " + instance.ToolMatchM1.Value + ")");
                    FilterClause = "(" + string.Join(" OR ", conditions.ToArray()) + ")";
                }
                else FilterClause = "(0 = 1)";
            }
            if (!instance.ToolMatchNone)
            {
                var sizeConditions = new List<string>();

                // Rows without an adapter pass. Rows with an adapter pass only when their MatchM1
                // equals the machine match code.
                if (instance.ToolMachineMatch.HasValue)
                    FilterClause += " AND " + "(Adapter = 0 OR (Adapter <> 0 AND MatchM1 = " + instance.ToolMachineMatch.Value + "))";

                // Add-ons and measure points satisfy the size rule whatever their size, as its
                // first OR alternative.
                sizeConditions.Add("(AddOn <> 0) OR (MeasurePoint <> 0)");
                if (instance.ToolDirectionC) sizeConditions.Add(MatchCodesCFilter(  instance.ToolMatchC1, instance.ToolMatchCMode1, instance.ToolMatchCMin1, instance.ToolMatchCMax1, 
                                                                        instance.ToolMatchC2, instance.ToolMatchCMode2, instance.ToolMatchCMin2, instance.ToolMatchCMax2, 
                                                                        instance.ToolMatchC3, instance.ToolMatchCMode3, instance.ToolMatchCMin3, instance.ToolMatchCMax3));
                else sizeConditions.Add(MatchCodesMFilter(instance.ToolMatchM1, instance.ToolMatchMMode1, instance.ToolMatchSize1));

                // The whole size rule is parenthesised so that its ORs stay inside the ANDs before
                // it.
                FilterClause += " AND (" + string.Join(" OR ", sizeConditions.ToArray()) + ")";
            }
        }

        /// <summary>
        /// Returns one condition per supplied C code. Each condition ties MatchM1 to that code and,
        /// by mode, accepts any size (1), requires MatchSize1 to equal the min (2), or requires
        /// MatchSize1 to lie between min and max (3). Example: C1 4 in mode 3 yields a range test
        /// of MatchSize1 against the ToStr text of CMin1 and CMax1.
        /// </summary>
        private string MatchCodesCFilter(int? C1, short CMode1, float CMin1, float CMax1, int? C2, short CMode2, float CMin2, float CMax2, int? C3, short CMode3, float CMin3, float CMax3)
        {
            // The float bounds enter the SQL as the text produced by ToStr.
            string sCMin1 = CMin1.ToStr();
            string sCMax1 = CMax1.ToStr();
            string sCMin2 = CMin2.ToStr();
            string sCMax2 = CMax2.ToStr();
            string sCMin3 = CMin3.ToStr();
            string sCMax3 = CMax3.ToStr();

            var conditions = new List<string>();
            // With no C code the helper yields (0=1), so only the add-on and measure-point
            // alternative of the size rule can match.
            if (!C1.HasValue && !C2.HasValue && !C3.HasValue) return "(0=1)";
            else
            {
                if (C1.HasValue)
                {
                    string cond = "(MatchM1 = " + C1.Value + ") AND ";
                    switch (CMode1)
                    {
                        case 1: cond += "(1=1)"; break;
                        case 2: cond += "(" + sCMin1 + " = MatchSize1)"; break;
                        case 3: cond += "((" + sCMax1 + ">=MatchSize1) AND (" + sCMin1 + "<=MatchSize1))"; break;
                    }
                    conditions.Add("(" + cond + ")");
                }
                if (C2.HasValue)
                {
                    string cond = "(MatchM1 = " + C2.Value + ") AND ";
                    switch (CMode2)
                    {
                        case 1: cond += "(1=1)"; break;
                        case 2: cond += "(" + sCMin2 + " = MatchSize1)"; break;
                        case 3: cond += "((" + sCMax2 + ">=MatchSize1) AND (" + sCMin2 + "<=MatchSize1))"; break;
                    }
                    conditions.Add("(" + cond + ")");
                }
                if (C3.HasValue)
                {
                    string cond = "(MatchM1 = " + C3.Value + ") AND ";
                    switch (CMode3)
                    {
                        case 1: cond += "(1=1)"; break;
                        case 2: cond += "(" + sCMin3 + " = MatchSize1)"; break;
                        case 3: cond += "((" + sCMax3 + ">=MatchSize1) AND (" + sCMin3 + "<=MatchSize1))"; break;
                    }
                    conditions.Add("(" + cond + ")");
                }

                string sc = string.Join(" OR ", conditions.ToArray());

                // Rows with a null MatchM1 are excluded before the per-code alternatives are
                // tested.
                return "(NOT MatchM1 IS NULL) AND (" + sc + ")";
            }
        }

        /// <summary>
        /// Works like the C helper from the other side. For each of the three slots, the tool's
        /// MatchC code must equal M1, and the tool's own slot mode decides the size test. Mode 1
        /// ignores Size1, mode 2 requires it to equal MatchCMin, and mode 3 requires it to lie
        /// between MatchCMin and MatchCMax.
        /// </summary>
        private string MatchCodesMFilter(int? M1, short MMode1, float Size1)
        {
            List<string> conditions = new List<string>();

            string sSize1 = Size1.ToStr();

            if (!M1.HasValue) return "(0=1)";
            else
            {
                // {0} stands for the slot number and is filled by string.Format in the loop, so
                // this one template yields the slot 1, 2 and 3 variants.
                string sCond = "(NOT MatchC{0} IS NULL) AND (MatchC{0} = " + M1.Value + ") AND " +
                                "((MatchCMode{0} = 1) OR ((MatchCMode{0} = 2) AND (MatchCMin{0} = " + sSize1 + ")) OR ((MatchCMode{0} = 3) AND ((" + sSize1 + "<=MatchCMax{0}) AND (" + sSize1 + ">=MatchCMin{0}))))";
                for (int slot = 1; slot <= 3; slot++)
                {
                    conditions.Add(string.Format(sCond, slot));
                }

                // The slots are ORed without outer parentheses; the caller wraps the whole size
                // rule.
                return string.Join(" OR ", conditions.ToArray());
            }
        }
    }
}
