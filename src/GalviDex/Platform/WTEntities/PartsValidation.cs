/*
 * Maps a PartsValidation row holding a rule string and a message, scoped by optional mask and
 * submask numbers. A submask makes the scope Direct, a mask alone makes it Loose, and neither
 * makes it Generic. An insert or update that affects rows raises the static PartRulesChanged
 * event. The MasksSub for the current submask number is loaded on demand through WTDP and kept
 * until the number changes.
 */
using System;

using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable ( "PartsValidation", "Nr" )]
    public class PartsValidation : WTEntity
    {
        #region Private Fields

        private MasksSub _masksSub; 

        #endregion Private Fields

        #region Public Properties

        [DBFieldShort(DefaultValue = null)]
        public short? MasksSubNr { get; set; }

        [DBFieldShort ( DefaultValue = null )]
        public short? MaskNr { get; set; }

        protected MasksSub FMasksSub {
            get
            {
                // Reloads only when the submask number changed; clearing the number clears the
                // submask.
                if ( _masksSub?.Nr != MasksSubNr ) {
                    if ( MasksSubNr != null ) {
                        _masksSub = new MasksSub ( WTDP, MasksSubNr.Value );
                        _masksSub.FillData ( );
                    }
                    else
                        _masksSub = null;
                }
                return _masksSub;
            }
        }

        private bool IsMasksSubSpecific => MasksSubNr != null;
        /// <summary>
        /// A submask takes precedence: with both numbers set, the entry counts as submask-specific,
        /// not mask-specific.
        /// </summary>
        private bool IsMaskSpecific => !IsMasksSubSpecific && MaskNr != null;

        public PartsValidationScope Scope
        {
            get
            {
                if ( IsMasksSubSpecific )
                    return PartsValidationScope.Direct;
                if ( IsMaskSpecific )
                    return PartsValidationScope.Loose;
                return PartsValidationScope.Generic;
            }
        }

        [DBFieldString]
        public String VRule { get; set; }

        [DBFieldString]
        public String VMessage { get; set; }

        [DBFieldBool]
        public Boolean InheritValues { get; set; }
        /// <summary>
        /// Static, so a save on any instance reaches every subscriber.
        /// </summary>
        public static event EventHandler PartRulesChanged;

        #endregion Public Properties

        #region Public Methods
        void OnRulesChanged(object sender,EventArgs e)
        {
            // Sends this instance as the sender whatever is passed in; both callers pass null
            // event arguments.
            PartRulesChanged?.Invoke ( this, e );
        }
        public override int DBUpdate()
        {
            var result = base.DBUpdate ( );
            // The event fires only when the base reports more than zero affected rows.
            if (result > 0)
                OnRulesChanged ( this, null );
            return result;
        }
        public override int DBInsert()
        {
            var result = base.DBInsert ( );
            if (result > 0)
                OnRulesChanged(this, null);
            return result;
        }

        public override String ToString ( )
        {
            return $"{base.ToString ( )}, MaskNr={MaskNr}, MasksSubNr={MasksSubNr}, <{VRule}>";
        }

        #endregion Public Methods

        #region Public Constructors

        /// <summary>
        /// Starts with a null provider and 0 as the active number.
        /// </summary>
        public PartsValidation ( ) : base ( null, 0 ) { }

        #endregion Public Constructors
    }

    public class PartValidationList : WTDataBoundList<PartsValidation>
    {
        public PartValidationList ( WTDataProvider wtdp ) : base ( wtdp )
        {
        }
    }
}
