using System;
using System.Globalization;
using System.Linq;

namespace GalviDex.Base.UI.Search
{
    /// <summary>
    /// One condition of a search, named so that a criteria set can find it. Set turns the user's
    /// value into a SQL clause over the criterion's fields: text matches any field with LIKE,
    /// any other value equals the field. An empty value sets no clause.
    /// </summary>
    public class Criterion
    {
        public string Name { get; private set; }

        public string[] Fields { get; private set; }

        public string FilterClause { get; protected set; }

        public bool HasValue
        {
            get { return !string.IsNullOrEmpty(FilterClause); }
        }

        /// <summary>Without fields, the criterion's name is its one field.</summary>
        public Criterion(string name, params string[] fields)
        {
            Name = name;
            Fields = fields.Length > 0 ? fields : new[] { name };
            FilterClause = "";
        }

        public virtual void Set(object valueExpression)
        {
            if (valueExpression == null || valueExpression is DBNull || valueExpression as string == "")
            {
                FilterClause = "";
                return;
            }
            // The clause is pasted into the query text (the platform's WTDGVMultiQueryDataGridView
            // runs the query as a string) or serves as a DataView RowFilter (the simple grids), so
            // text is quoted with its quotes doubled and numbers are written in invariant culture.
            var text = valueExpression as string;
            string value = text != null ? "'%" + text.Replace("'", "''") + "%'" : Convert.ToString(valueExpression, CultureInfo.InvariantCulture);
            FilterClause = "(" + string.Join(" OR ", Fields.Select(f => f + (text != null ? " LIKE " : " = ") + value)) + ")";
        }
    }

    /// <summary>
    /// A criterion that keeps its value as a number; without fields it only informs the criteria
    /// set (e.g. which query to choose) and sets no clause.
    /// </summary>
    public class IntValueCriterion : Criterion
    {
        public int Value { get; private set; }

        public IntValueCriterion(string name, params string[] fields) : base(name, fields.Length > 0 ? fields : new string[] { null }) { }

        public override void Set(object valueExpression)
        {
            Value = valueExpression == null || valueExpression is DBNull ? 0 : Convert.ToInt32(valueExpression);
            if (Fields[0] != null) base.Set(valueExpression);
        }
    }
}
