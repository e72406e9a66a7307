/*
 * Hosts an ActiveX control in a Windows Forms AxHost, forwarding properties and methods to the
 * control's IWTComp interface and raising its progress callbacks as a .NET event. AxHost calls the
 * overrides: AttachInterfaces stores the control in ocx, CreateSink connects an
 * AxWTCompEventMulticaster to the control's _IWTCompEvents connection point, and DetachSink
 * disconnects it. Each progressInfo callback reaches the multicaster, which packs its three
 * numbers into a _IWTCompEvents_progressInfoEvent and calls RaiseOnprogressInfo on the owning
 * AxWTComp. While ocx is null, BackColor and Enabled fall back to the AxHost values and every
 * other member throws InvalidActiveXStateException.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace AxWTCOMPLib
{

	[DefaultEvent("progressInfo")]
    [global::System.Windows.Forms.AxHost.ClsidAttribute("{4ae14d33-cf0e-11d3-88a5-c2ff83000000}")]
	[DesignTimeVisible(true)]
    [ComVisible(true)]
    public class AxWTComp : AxHost
	{

		/// <summary>
		/// Set only by AttachInterfaces; it stays null until then or if that cast failed, and every
		/// forwarding member checks it first.
		/// </summary>
		private WTCOMPLib.IWTComp ocx;

		private AxWTCompEventMulticaster eventMulticaster;

		/// <summary>
		/// Created by CreateSink and used by DetachSink to break the event connection.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;

		/// <summary>
		/// Passes AxHost the same class id string as the ClsidAttribute above; AxHost uses it to
		/// create the ActiveX control.
		/// </summary>
		public AxWTComp()
			: base("4ae14d33-cf0e-11d3-88a5-c2ff83000000")
		{
		}

		[DispId(-501)]
		[Browsable(true)]
        [Bindable(System.ComponentModel.BindableSupport.Yes)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComAliasName("System.UInt32")]
        public override Color BackColor
		{
			get
			{
				Color color;
				// Before the control is attached, or while AxHost reports its properties as not
				// yet valid, the getter answers from the AxHost value instead of asking the
				// control.
				if (ocx != null && PropsValid())
				{
					color = AxHost.GetColorFromOleColor(ocx.BackColor);
				}
				else
				{
					color = base.BackColor;
				}
				return color;
			}
			set
			{
				// The setter updates the AxHost value first, so the color is kept even without a
				// control, and then pushes the converted OLE color to the control when one exists.
				base.BackColor = value;
				if (ocx != null)
				{
					ocx.BackColor = AxHost.GetOleColorFromColor(value);
				}
			}
		}

		[Bindable(System.ComponentModel.BindableSupport.Yes)]
		[DispId(-502)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int BackStyle
		{
			get
			{
				if (ocx == null)
				{
					// Unlike BackColor, BackStyle has no AxHost fallback, so reading or writing it
					// before the control is attached throws.
					throw new AxHost.InvalidActiveXStateException("BackStyle", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.BackStyle;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("BackStyle", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.BackStyle = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(-514)]
		[Browsable(true)]
        public override bool Enabled
		{
			get
			{
				bool result;
				if (ocx != null && PropsValid())
				{
					result = ocx.Enabled;
				}
				else
				{
					result = base.Enabled;
				}
				return result;
			}
			set
			{
				base.Enabled = value;
				if (ocx != null)
				{
					ocx.Enabled = value;
				}
			}
		}

		[Bindable(System.ComponentModel.BindableSupport.Default)]
		[DispId(1)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object value
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("value", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.value;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("value", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.value = value;
			}
		}

		[DispId(500)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string URL
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("URL", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.URL;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("URL", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.URL = value;
			}
		}

		[DispId(501)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string config
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("config", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.config;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("config", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.config = value;
			}
		}

		public virtual void showMainWindow()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("showMainWindow", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// Type.Missing in the one-element argument array stands for the omitted optional modal
			// argument, and the call goes through reflection on the IWTComp method.
			object[] array = new object[1];
			array[0] = Type.Missing;
			MethodInfo methodInfo = typeof(WTCOMPLib.IWTComp).GetMethod("showMainWindow");
			methodInfo.Invoke(ocx, array);
		}


		public virtual void showMainWindow(object modal)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("showMainWindow", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.showMainWindow(modal);
		}

		public virtual void putBLOB(object data)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("putBLOB", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.putBLOB(data);
		}

		public virtual void run(object data)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("run", AxHost.ActiveXInvokeKind.MethodInvoke);

            }
			
			ocx.run(data);
		}

		public virtual object getHandle(int typeID)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("getHandle", AxHost.ActiveXInvokeKind.MethodInvoke);

            }
			
			return ocx.getHandle(typeID);
		}

		public virtual void exportClipboard()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("exportClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// Follows the same pattern as showMainWindow(): exportClipboard is invoked with its
			// optional tag left out.
			object[] array = new object[1];
			array[0] = Type.Missing;
			MethodInfo methodInfo = typeof(WTCOMPLib.IWTComp).GetMethod("exportClipboard");
			methodInfo.Invoke(ocx, array);
		}

		public virtual void exportClipboard(object tag)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("exportClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);

            }
			
			ocx.exportClipboard(tag);
		}

		public virtual bool isDirty()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("isDirty", AxHost.ActiveXInvokeKind.MethodInvoke);

            }
			
			return ocx.isDirty();
		}

		public virtual void markAsChanged(bool changed)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("markAsChanged", AxHost.ActiveXInvokeKind.MethodInvoke);

            }
			
			ocx.markAsChanged(changed);
		}

		public virtual bool isDrawing()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("isDrawing", AxHost.ActiveXInvokeKind.MethodInvoke);

            }
			
			return ocx.isDrawing();
		}

		public virtual bool isPicture()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("isPicture", AxHost.ActiveXInvokeKind.MethodInvoke);

            }
			
			return ocx.isPicture();
		}

		public event _IWTCompEvents_progressInfoEventHandler progressInfo
		{
			add
			{
				// Lock-free add: the loop reads the handler list, builds the combined delegate,
				// and stores it only if the field still holds what was read. If another thread
				// changed the field meanwhile, CompareExchange returns the newer value and the
				// loop retries with it.
				_IWTCompEvents_progressInfoEventHandler current = this.progressInfoHandlers;
				_IWTCompEvents_progressInfoEventHandler expected;
				do
				{
					expected = current;
					_IWTCompEvents_progressInfoEventHandler combined = (_IWTCompEvents_progressInfoEventHandler)Delegate.Combine(expected, value);
					current = Interlocked.CompareExchange<_IWTCompEvents_progressInfoEventHandler>(ref this.progressInfoHandlers, combined, expected);
				}
				while (current != expected);
			}
			remove
			{
				_IWTCompEvents_progressInfoEventHandler current = this.progressInfoHandlers;
				_IWTCompEvents_progressInfoEventHandler expected;
				do
				{
					expected = current;
					// Delegate.Remove returns the list unchanged when the handler is not in it, so
					// removing an unknown handler stores the same value and ends the loop on the
					// first pass.
					_IWTCompEvents_progressInfoEventHandler remaining = (_IWTCompEvents_progressInfoEventHandler)Delegate.Remove(expected, value);
					current = Interlocked.CompareExchange<_IWTCompEvents_progressInfoEventHandler>(ref this.progressInfoHandlers, remaining, expected);
				}
				while (current != expected);
			}
		}

		protected override void CreateSink()
		{
			try
			{
				// The multicaster is built before the cookie because the cookie hands it to the
				// control's connection point for _IWTCompEvents. An exception in either step is
				// discarded and CreateSink returns normally.
				this.eventMulticaster = new AxWTCompEventMulticaster(this);
				this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(WTCOMPLib._IWTCompEvents));
			}
			catch (Exception)
			{
				
			}
		}

		protected override void DetachSink()
		{
			try
			{
				// Exceptions from Disconnect are caught and dropped, including the one raised when
				// CreateSink never set cookie.
				this.cookie.Disconnect();
			}
			catch (Exception)
			{
				
			}
		}

		protected override void AttachInterfaces()
		{
			try
			{
				// GetOcx returns the underlying ActiveX object. If that object does not implement
				// IWTComp, the cast fails, the exception is swallowed and ocx keeps its previous
				// value.
				this.ocx = (WTCOMPLib.IWTComp)this.GetOcx();
			}
			catch (Exception)
			{
				
			}
		}

		internal void RaiseOnprogressInfo(object sender, _IWTCompEvents_progressInfoEvent e)
		{
			// Called by the multicaster; with no subscribers the callback is dropped.
			if (this.progressInfoHandlers != null)
			{
				this.progressInfoHandlers(sender, e);
			}
		}

		private _IWTCompEvents_progressInfoEventHandler progressInfoHandlers;
	}

	[ComVisible(true)]
	public class _IWTCompEvents_progressInfoEvent
	{
		/// <summary>
		/// These fields hold the three integers of one progressInfo callback unchanged, in the
		/// order id, pos, total.
		/// </summary>
		public int id;

		public int pos;

		public int total;

		public _IWTCompEvents_progressInfoEvent(int id, int pos, int total)
		{
			this.id = id;
			this.pos = pos;
			this.total = total;
		}
	}

	[ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AxWTCompEventMulticaster : WTCOMPLib._IWTCompEvents
	{

		private AxWTComp parent;

		public AxWTCompEventMulticaster(AxWTComp parent)
		{
			this.parent = parent;
		}

		public virtual void progressInfo(int id, int pos, int total)
		{
			// For example, progressInfo(7, 40, 100) yields e.id 7, e.pos 40 and e.total 100,
			// raised with the AxWTComp itself as sender rather than this multicaster.
			_IWTCompEvents_progressInfoEvent e = new _IWTCompEvents_progressInfoEvent(id, pos, total);
			this.parent.RaiseOnprogressInfo(this.parent, e);
		}
	}
}
