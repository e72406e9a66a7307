using System;

namespace GalviDex.Base
{
    /// <summary>
    /// One place where forms learn about changes of entities.
    /// </summary>
    public class WTEntityChangeObserver
    {
        private static readonly WTEntityChangeObserver instance = new WTEntityChangeObserver();

        public static WTEntityChangeObserver GetInstance()
        {
            return instance;
        }

        /// <summary>Raised when a booking changed the stock data of a part (the part id is the value).</summary>
        public event EventHandler<ValueEventArgs<int>> PartLogisticsDataChanged;

        public void NotifyPartLogisticsDataChange(WTDataBound entity, int partId, UpdateMode updateMode, EntityState entityState)
        {
            PartLogisticsDataChanged?.Invoke(entity, new ValueEventArgs<int>(partId));
        }
    }
}
