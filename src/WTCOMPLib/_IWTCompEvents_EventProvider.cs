/*
 * Connects .NET delegates to the progressInfo callback of a COM object through its connection
 * point. _IWTCompEvents_EventProvider gives each added handler its own _IWTCompEvents_SinkHelper,
 * advises that sink on the connection point, and keeps it together with its cookie. Removal can
 * then find the sink by delegate and unadvise it by cookie. The sink forwards id, pos and total to
 * its one delegate. All three entry points of the provider lock on the provider itself, so adds,
 * removes and Dispose never interleave.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;

namespace WTCOMPLib {

	[ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(true)]
    public sealed class _IWTCompEvents_SinkHelper : _IWTCompEvents
    {
        /// <summary>
        /// Each sink has one handler; while it is null, calls are received but ignored.
        /// </summary>
        public _IWTCompEvents_progressInfoEventHandler m_progressInfoDelegate;

        /// <summary>
        /// Set by add_progressInfo from the Advise result and passed back to Unadvise when this
        /// sink is removed.
        /// </summary>
        public int m_dwCookie;

		public void progressInfo(int id, int pos, int total)
		{
			if (m_progressInfoDelegate != null)
			{
				m_progressInfoDelegate(id, pos, total);
				return;

            }
			

		}


        internal _IWTCompEvents_SinkHelper()
        {
            m_dwCookie = 0;
            this.m_progressInfoDelegate = null;
        }
    }


	/// <summary>
	/// The connection point is looked up on the first subscription and released again when the last
	/// sink is removed or the provider is disposed.
	/// </summary>
	internal sealed class _IWTCompEvents_EventProvider
		: _IWTCompEvents_Event,
		  IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        private ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		public void add_progressInfo(_IWTCompEvents_progressInfoEventHandler handler)
		{
			bool lockTaken = false;
            checked
            {
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    // m_ConnectionPoint also marks whether the sink list exists, which is why Init
                    // recreates m_aEventSinkHelpers along with it.
                    if (m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    // Adding the same handler twice creates two sinks and two advises, so the
                    // handler is called twice per callback until it is removed twice.
                    _IWTCompEvents_SinkHelper sinkHelper = new _IWTCompEvents_SinkHelper();
                    int cookie;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_progressInfoDelegate = handler;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }


        public void remove_progressInfo(_IWTCompEvents_progressInfoEventHandler handler)
        {
            bool lockTaken = false;
            checked
            {
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // count is taken before RemoveAt, so count <= 1 below means the list has
                        // just become empty. With two sinks, removing one leaves the connection
                        // open, and removing the second releases it.
                        int count = this.m_aEventSinkHelpers.Count;
                        int last = count - 1;
                        int index = 0;
                        if (index <= last)
                        {
                            for (; ; )
                            {
                                _IWTCompEvents_SinkHelper sinkHelper = (_IWTCompEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                                // The search runs from index 0 and stops at the first sink whose
                                // delegate equals handler, so only one sink is removed per call.
                                // If none matches, the list and connection are left as they were.
                                if (sinkHelper.m_progressInfoDelegate != null && sinkHelper.m_progressInfoDelegate.Equals(handler) == true)
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        // Clearing both fields makes the next add_progressInfo run
                                        // Init again and get a fresh connection point and list.
                                        this.m_aEventSinkHelpers = null;
                                        break;
                                    }

                                    break;
                                }
                                else
                                {
                                    if (index == last)
                                    {
                                        break;
                                    }

                                    index++;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }


        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            // Guid(byte[]) needs exactly 16 bytes; the identifier built here picks which
            // connection point FindConnectionPoint returns, and sinks advised on it must implement
            // that interface.
            Guid riid = new Guid(new byte[] { 52, 0x4d, 0xe1, 0x4a, 14, 0xcf, 0xd3, 0x11, 0x88, 0xa5, 0xc2, 0xff, 0x83, 0, 0, 0 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }


        public _IWTCompEvents_EventProvider(object container)
        {
            // The container argument must implement IConnectionPointContainer, or this cast throws
            // InvalidCastException; no connection is made until the first handler is added.
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        public void Dispose()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // Sinks still advised are unadvised and the connection point is released, as when
                // the last handler is removed.
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IWTCompEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
            // Runs after the lock is released. A second Dispose finds m_ConnectionPoint null,
            // skips the unadvise step and only repeats this call.
            System.GC.SuppressFinalize(this);
        }
    }
}
