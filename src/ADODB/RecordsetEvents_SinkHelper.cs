/*
 * Receives ADO Recordset events as a COM sink and hands each one to a matching public delegate
 * field, one field per event. Each callback checks its field and, when it is set, invokes it with
 * the same arguments in the same order. When the field is null, the event is ignored and the
 * callback returns without touching its arguments. Arguments declared ref, such as the
 * EventStatusEnum status, are passed on by reference, so whatever the delegate writes into them is
 * what the event source sees when the callback returns.
 */
using System.Runtime.InteropServices;

namespace ADODB {
	/// <summary>
	/// With ClassInterfaceType.None no class interface is generated, so COM reaches these callbacks
	/// only through the RecordsetEvents interface that the class implements.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class RecordsetEvents_SinkHelper : RecordsetEvents
	{
        /// <summary>
        /// The delegate fields are public and start out null; code outside this class assigns them,
        /// and only a field that is set turns its event into a call.
        /// </summary>
        public RecordsetEvents_FetchCompleteEventHandler m_FetchCompleteDelegate;

        public RecordsetEvents_FetchProgressEventHandler m_FetchProgressDelegate;

        public RecordsetEvents_EndOfRecordsetEventHandler m_EndOfRecordsetDelegate;

        public RecordsetEvents_MoveCompleteEventHandler m_MoveCompleteDelegate;

        public RecordsetEvents_WillMoveEventHandler m_WillMoveDelegate;

        public RecordsetEvents_RecordsetChangeCompleteEventHandler m_RecordsetChangeCompleteDelegate;

        public RecordsetEvents_WillChangeRecordsetEventHandler m_WillChangeRecordsetDelegate;

        public RecordsetEvents_RecordChangeCompleteEventHandler m_RecordChangeCompleteDelegate;

        public RecordsetEvents_WillChangeRecordEventHandler m_WillChangeRecordDelegate;

        public RecordsetEvents_FieldChangeCompleteEventHandler m_FieldChangeCompleteDelegate;

        public RecordsetEvents_WillChangeFieldEventHandler m_WillChangeFieldDelegate;

		/// <summary>
		/// Connection cookie for this sink; it starts at 0 and nothing in this class changes it, so
		/// it holds whatever the subscribing code stores in it.
		/// </summary>
		public int m_dwCookie;

		public void FetchComplete(Error A_1, ref EventStatusEnum A_2, Recordset A_3)
		{
			if (m_FetchCompleteDelegate != null)
			{
                m_FetchCompleteDelegate(
                    A_1, ref A_2, A_3);
				return;

            }
			
 

		}
		public void FetchProgress(int A_1, int A_2, ref EventStatusEnum A_3, Recordset A_4)
		{
			if (m_FetchProgressDelegate != null)
			{
                m_FetchProgressDelegate(
                    A_1, A_2, ref A_3, A_4);
				return;

            }
			
 

		}
		/// <summary>
		/// Both A_1 and A_2 are ref here, so the delegate can rewrite the flag as well as the
		/// status; without a delegate both return unchanged.
		/// </summary>
		public void EndOfRecordset(ref bool A_1, ref EventStatusEnum A_2, Recordset A_3)
		{
			if (m_EndOfRecordsetDelegate != null)
			{
                m_EndOfRecordsetDelegate(
                    ref A_1, ref A_2, A_3);
				return;

            }
			
 

		}
		public void MoveComplete(EventReasonEnum A_1, Error A_2, ref EventStatusEnum A_3, Recordset A_4)
		{
			if (m_MoveCompleteDelegate != null)
			{
                m_MoveCompleteDelegate(
                    A_1, A_2, ref A_3, A_4);
				return;

            }
			
 

		}
		public void WillMove(EventReasonEnum A_1, ref EventStatusEnum A_2, Recordset A_3)
		{
			if (m_WillMoveDelegate != null)
			{
                m_WillMoveDelegate(
                    A_1, ref A_2, A_3);
				return;

            }
			
 

		}
		public void RecordsetChangeComplete(EventReasonEnum A_1, Error A_2, ref EventStatusEnum A_3, Recordset A_4)
		{
			if (m_RecordsetChangeCompleteDelegate != null)
			{
                m_RecordsetChangeCompleteDelegate(
                    A_1, A_2, ref A_3, A_4);
				return;

            }
			
 

		}
		public void WillChangeRecordset(EventReasonEnum A_1, ref EventStatusEnum A_2, Recordset A_3)
		{
			if (m_WillChangeRecordsetDelegate != null)
			{
                m_WillChangeRecordsetDelegate(
                    A_1, ref A_2, A_3);
				return;

            }
			
 

		}
		public void RecordChangeComplete(EventReasonEnum A_1, int A_2, Error A_3, ref EventStatusEnum A_4, Recordset A_5)
		{
			if (m_RecordChangeCompleteDelegate != null)
			{
                m_RecordChangeCompleteDelegate(
                    A_1, A_2, A_3, ref A_4, A_5);
				return;

            }
			
 

		}
		public void WillChangeRecord(EventReasonEnum A_1, int A_2, ref EventStatusEnum A_3, Recordset A_4)
		{
			if (m_WillChangeRecordDelegate != null)
			{
                m_WillChangeRecordDelegate(
                    A_1, A_2, ref A_3, A_4);
				return;

            }
			
 

		}
		/// <summary>
		/// A_2 is marked [In][Optional], so a caller may omit it; it is handed to the delegate
		/// exactly as received, without a null check.
		/// </summary>
		public void FieldChangeComplete(int A_1, [In][Optional] object A_2, Error A_3, ref EventStatusEnum A_4, Recordset A_5)
		{
			if (m_FieldChangeCompleteDelegate != null)
			{
                m_FieldChangeCompleteDelegate(
                    A_1, A_2, A_3, ref A_4, A_5);
				return;

            }
			
 

		}
		public void WillChangeField(int A_1, [In][Optional] object A_2, ref EventStatusEnum A_3, Recordset A_4)
		{
			if (m_WillChangeFieldDelegate != null)
			{
                m_WillChangeFieldDelegate(
                    A_1, A_2, ref A_3, A_4);
				return;

            }
			
 

		}


        /// <summary>
        /// The constructor is internal, so only code in this assembly creates sinks. The explicit
        /// zero and null assignments equal the fields' defaults, so a new sink forwards nothing
        /// until a delegate is assigned.
        /// </summary>
        internal RecordsetEvents_SinkHelper()
        {
            m_dwCookie = 0;
            this.m_FetchCompleteDelegate = null;
            this.m_FetchProgressDelegate = null;
            this.m_EndOfRecordsetDelegate = null;
            this.m_MoveCompleteDelegate = null;
            this.m_WillMoveDelegate = null;
            this.m_RecordsetChangeCompleteDelegate = null;
            this.m_WillChangeRecordsetDelegate = null;
            this.m_RecordChangeCompleteDelegate = null;
            this.m_WillChangeRecordDelegate = null;
            this.m_FieldChangeCompleteDelegate = null;
            this.m_WillChangeFieldDelegate = null;
        }
    }
}
