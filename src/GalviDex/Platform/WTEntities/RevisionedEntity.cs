using System;
using System.Data.Common;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// An entity under revision control: its revisions are kept in RevisionsTableName, pointing to
    /// it by RevisionEntityFieldName.
    /// </summary>
    public abstract class RevisionedEntity : WTEntity
    {
        protected RevisionedEntity() { }

        protected RevisionedEntity(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }

        public abstract string RevisionEntityName { get; }
        public abstract string RevisionEntityDescription { get; }
        public abstract RevisionBase GetRevisionInstance(WTDataProvider wtdp = null, int nr = 0);
        public abstract string RevisionsTableName { get; }
        public abstract string RevisionEntityFieldName { get; }

        /// <summary>
        /// True when entities this one contains have no revision yet.
        /// </summary>
        public abstract bool HasCascaded();

        /// <summary>
        /// The query listing the contained entities with their last revision.
        /// </summary>
        public abstract DbCommand GetCascadedCommand();

        /// <summary>
        /// The state of the last revision; Unrevisioned while the entity has none.
        /// </summary>
        public RevisionStates GetLastRevisionState()
        {
            var state = WTDP.ExecuteScalar("SELECT ChangeToState FROM " + RevisionsTableName + " WHERE " + RevisionEntityFieldName + " = @Nr ORDER BY Revision DESC",
                new[] { "@Nr" }, new object[] { Nr });
            return state == null || state is DBNull ? RevisionStates.Unrevisioned : (RevisionStates)Convert.ToInt32(state);
        }

        /// <summary>The name of the last revision's state (table RCStates); empty while unrevisioned.</summary>
        public string GetLastRevisionStateName()
        {
            var state = GetLastRevisionState();
            if (state == RevisionStates.Unrevisioned) return "";
            return Convert.ToString(WTDP.ExecuteScalar("SELECT Name FROM RCStates WHERE ID = @ID", new[] { "@ID" }, new object[] { (int)state }));
        }

        /// <summary>The first letter of the last revision's state name (E, R, L, A); empty while unrevisioned.</summary>
        public string GetLastRevisionStateAbbreviation()
        {
            var name = GetLastRevisionStateName();
            return name.Length > 0 ? name.Substring(0, 1) : "";
        }

        /// <summary>
        /// The entity the foreign key points to, loaded when the key changed; null without a key.
        /// </summary>
        protected T GetForeignRelation<T>(WTDataProvider wtdp, int? key, ref T cached) where T : WTEntity
        {
            if (key == null)
                cached = null;
            else if (cached == null || cached.Nr != key)
            {
                cached = (T)Activator.CreateInstance(typeof(T), wtdp, (long)key.Value);
                cached.FillData(false);
            }
            return cached;
        }
    }
}
