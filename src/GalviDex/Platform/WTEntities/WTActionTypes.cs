/*
 * Numbers the booking kinds as stored in Actions.ActionTypeNr; the values run from 0 to 13 without
 * gaps.
 */
namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Kind of a booking (Actions.ActionTypeNr, ActionTypes.Nr).
    /// </summary>
    public enum WTActionTypes
    {
        Issue = 0,
        Return = 1,
        Purchase = 2,
        Receive = 3,
        IncreaseInventory = 4,
        ReduceInventory = 5,
        /// <summary>
        /// The values are stored numbers, so renumbering a member changes the meaning of rows
        /// already saved.
        /// </summary>
        Cancel = 6,
        Extra = 7,
        Transfer = 8,
        Reject = 9,
        Sale = 10,
        Consumption = 11,
        No_Delivery = 12,
        Adjustment = 13
    }
}
