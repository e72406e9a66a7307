/*
 * Checks two COM event helpers without a real COM object. The first calls a recordset sink's
 * WillMove directly and expects the delegate to see the reason and its status change to come back
 * through the ref parameter. The second advises two handlers through a hand-made connection point
 * and expects disposing the event provider to unadvise both.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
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

        /// <summary>A connection point that keeps the cookies of the sinks advised to it.</summary>
        private sealed class ConnectionPoint : IConnectionPointContainer, IConnectionPoint
        {
            /// <summary>
            /// Holds the cookies of the sinks that are still advised; Unadvise removes them by
            /// value.
            /// </summary>
            public readonly List<int> Advised = new List<int>();
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { ppCP = this; }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
            /// <summary>
            /// Cookies count up from 1, so the two handlers get 1 and 2.
            /// </summary>
            public void Advise(object pUnkSink, out int pdwCookie) { Advised.Add(pdwCookie = Advised.Count + 1); }
            public void Unadvise(int dwCookie) { Advised.Remove(dwCookie); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
        }

        [Fact]
        public void DisposingTheEventProviderUnadvisesTheSinksStillSubscribed()
        {
            var point = new ConnectionPoint();
            var provider = new WTCOMPLib._IWTCompEvents_EventProvider(point);
            provider.add_progressInfo((id, pos, total) => { });
            provider.add_progressInfo((id, pos, total) => { });
            Assert.Equal(2, point.Advised.Count);
            // This stand-in is no COM object, so releasing it, the last step, throws.
            Record.Exception(() => provider.Dispose());
            Assert.Empty(point.Advised);
        }
    }
}
