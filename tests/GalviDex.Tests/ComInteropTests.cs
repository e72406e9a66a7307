using ADODB;
using Xunit;

namespace GalviDex.Tests
{
    public class ComInteropTests
    {
        [Fact]
        public void RecordsetSinkPassesEventOnAndStatusBack()
        {
            var sink = new RecordsetEvents_SinkHelper();
            EventReasonEnum seen = 0;
            sink.m_WillMoveDelegate = (EventReasonEnum reason, ref EventStatusEnum status, Recordset rs) => { seen = reason; status = EventStatusEnum.adStatusCancel; };
            var status = EventStatusEnum.adStatusOK;
            ((RecordsetEvents)sink).WillMove((EventReasonEnum)13, ref status, null);
            Assert.Equal((EventReasonEnum)13, seen);
            Assert.Equal(EventStatusEnum.adStatusCancel, status);
        }
    }
}
