using System.Collections.Generic;
using System.Linq;

namespace GalviDex.Base.UI.Search
{
    /// <summary>
    /// The criteria of one grid. FilterString joins the clauses of the criteria that have a value
    /// with AND (or OR); Query is the WHERE part built from it, which subclasses place into their
    /// query templates.
    /// </summary>
    public class DGVQueryBaseCriteriaSet
    {
        private readonly List<Criterion> criteria = new List<Criterion>();

        public bool CombineWithOr { get; private set; }

        public DGVQueryBaseCriteriaSet(bool combineWithOr)
        {
            CombineWithOr = combineWithOr;
        }

        public void Add(Criterion criterion)
        {
            criteria.Add(criterion);
        }

        public bool Contains(string name)
        {
            return criteria.Any(c => c.Name == name);
        }

        public Criterion this[string name]
        {
            get { return criteria.First(c => c.Name == name); }
        }

        public string FilterString
        {
            get { return string.Join(CombineWithOr ? " OR " : " AND ", criteria.Where(c => c.HasValue).Select(c => c.FilterClause)); }
        }

        public virtual string Query
        {
            get
            {
                var filter = FilterString;
                return filter.Length > 0 ? " WHERE " + (CombineWithOr ? "(" + filter + ")" : filter) : "";
            }
        }
    }

    /// <summary>
    /// A criteria set with one query template: its WHERE part goes into the template's {0}.
    /// </summary>
    public class DGVQueryCriteriaSet : DGVQueryBaseCriteriaSet
    {
        public string QueryTemplate { get; set; }

        public DGVQueryCriteriaSet(bool combineWithOr) : base(combineWithOr) { }

        public override string Query
        {
            get { return string.Format(QueryTemplate, base.Query); }
        }
    }
}
