// Stands in for the part of ADO's interop assembly (ADODB) that src/ADODB uses and does not hold:
// the Recordset event interface, its delegates and enums, Recordset and Error. Declarations only:
// ADO can't be had and COM does not run under Mono.
namespace ADODB
{
    /// <summary>
    /// Recordset declares no members here, unlike ADO's interop Recordset, which carries Open,
    /// MoveNext, Fields and the rest, so nothing can be called on one.
    /// </summary>
    public interface Recordset
    {
    }

    /// <summary>
    /// Error declares no members here, unlike ADO's interop Error, which gives Number, Description
    /// and Source.
    /// </summary>
    public interface Error
    {
    }

    /// <summary>
    /// Only two of ADO's event status values are held here, with ADO's numbers.
    /// </summary>
    public enum EventStatusEnum
    {
        adStatusOK = 1,
        adStatusCancel = 4
    }

    /// <summary>
    /// No reasons are declared here, unlike ADO's EventReasonEnum, which lists ones such as
    /// adRsnMove.
    /// </summary>
    public enum EventReasonEnum
    {
    }

    /// <summary>
    /// This interface carries no ComImport, Guid or DispId attributes, unlike ADO's event source
    /// interface, so no COM recordset can raise these events through it.
    /// </summary>
    public interface RecordsetEvents
    {
        void FetchComplete(Error A_1, ref EventStatusEnum A_2, Recordset A_3);
        void FetchProgress(int A_1, int A_2, ref EventStatusEnum A_3, Recordset A_4);
        void EndOfRecordset(ref bool A_1, ref EventStatusEnum A_2, Recordset A_3);
        void MoveComplete(EventReasonEnum A_1, Error A_2, ref EventStatusEnum A_3, Recordset A_4);
        void WillMove(EventReasonEnum A_1, ref EventStatusEnum A_2, Recordset A_3);
        void RecordsetChangeComplete(EventReasonEnum A_1, Error A_2, ref EventStatusEnum A_3, Recordset A_4);
        void WillChangeRecordset(EventReasonEnum A_1, ref EventStatusEnum A_2, Recordset A_3);
        void RecordChangeComplete(EventReasonEnum A_1, int A_2, Error A_3, ref EventStatusEnum A_4, Recordset A_5);
        void WillChangeRecord(EventReasonEnum A_1, int A_2, ref EventStatusEnum A_3, Recordset A_4);
        void FieldChangeComplete(int A_1, object A_2, Error A_3, ref EventStatusEnum A_4, Recordset A_5);
        void WillChangeField(int A_1, object A_2, ref EventStatusEnum A_3, Recordset A_4);
    }

    public delegate void RecordsetEvents_FetchCompleteEventHandler(Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_FetchProgressEventHandler(int Progress, int MaxProgress, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_EndOfRecordsetEventHandler(ref bool fMoreData, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_MoveCompleteEventHandler(EventReasonEnum adReason, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_WillMoveEventHandler(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_RecordsetChangeCompleteEventHandler(EventReasonEnum adReason, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_WillChangeRecordsetEventHandler(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_RecordChangeCompleteEventHandler(EventReasonEnum adReason, int cRecords, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_WillChangeRecordEventHandler(EventReasonEnum adReason, int cRecords, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_FieldChangeCompleteEventHandler(int cFields, object Fields, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
    public delegate void RecordsetEvents_WillChangeFieldEventHandler(int cFields, object Fields, ref EventStatusEnum adStatus, Recordset pRecordset);
}
