/*
 * Declares the managed view of a COM calendar control and routes the control's outgoing events to
 * .NET delegates. Calls on CalendarClass go to the control by dispatch id. Adding an event handler
 * goes through DCalendarEvents_EventProvider. On the first add it looks up the control's
 * connection point for DCalendarEvents. Each add then creates a DCalendarEvents_SinkHelper holding
 * that one delegate, registers it with Advise and keeps it in a list with its cookie. Removing a
 * handler finds the helper whose delegate equals it and unadvises it by cookie, and after the last
 * removal the connection point is released. Dispose unadvises whatever is still registered.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
namespace MSACAL
{
	/// <summary>
	/// The control's methods, reached through a dual interface. Because calls can bind through the
	/// vtable, the order of these members must follow the type library's layout; reordering them
	/// would call a different slot even with the same DispId.
	/// </summary>
	[ComImport]
	[Guid("8E27C92C-1264-101C-8A2F-040224009C02")]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual)]
	[DefaultMember("_Value")]
	public interface ICalendar
	{
		/// <summary>
		/// Each DispId must match the id the control publishes for that member. A wrong number
		/// reaches another method, or fails, on late-bound calls.
		/// </summary>
		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void NextDay();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		void NextMonth();
		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void NextWeek();
		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void NextYear();
		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PreviousDay();
		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PreviousMonth();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(28)]
		void PreviousWeek();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(29)]
		void PreviousYear();
		/// <summary>
		/// -550 is the standard OLE dispatch id for Refresh, so the control handles it as its stock
		/// refresh method.
		/// </summary>
		[DispId(-550)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Refresh();
		[DispId(30)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Today();
		/// <summary>
		/// -552 is the standard OLE dispatch id for the About box.
		/// </summary>
		[DispId(-552)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AboutBox();
	}
	/// <summary>
	/// The control's source interface. It is IDispatch-only, so the control calls these methods by
	/// DispId and the declaration order does not matter. PreserveSig keeps the runtime from adding
	/// HRESULT-to-exception wrapping on the sink's side.
	/// </summary>
	[ComImport]
	[Guid("8E27C92D-1264-101C-8A2F-040224009C02")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface DCalendarEvents
	{
		/// <summary>
		/// -600 to -604 are the standard OLE dispatch ids for click, double-click, key down, key
		/// press and key up, in that order.
		/// </summary>
		[DispId(-600)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Click();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(-601)]
		void DblClick();
		[DispId(-602)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyDown(ref short KeyCode, short Shift);
		[DispId(-603)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyPress(ref short KeyAscii);
		[DispId(-604)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyUp(ref short KeyCode, short Shift);
		/// <summary>
		/// Cancel is by reference, so whatever a handler stores in it is seen by the control when
		/// the call returns.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void BeforeUpdate(ref short Cancel);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(1)]
		void AfterUpdate();
		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void NewMonth();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(4)]
		void NewYear();
	}
	/// <summary>
	/// The coclass interface: callers write "new Calendar()" and get a CalendarClass.
	/// </summary>
	[ComImport]
	[Guid("8E27C92C-1264-101C-8A2F-040224009C02")]
	[CoClass(typeof(CalendarClass))]
	public interface Calendar : ICalendar, DCalendarEvents_Event
	{
	}
	/// <summary>
	/// The managed face of DCalendarEvents: the runtime joins a handler added here to the
	/// control's connection point through DCalendarEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(DCalendarEvents), typeof(DCalendarEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface DCalendarEvents_Event
	{
		/// <summary>
		/// Each event here pairs by name and signature with one DCalendarEvents method.
		/// DCalendarEvents_EventProvider supplies the add and remove logic for all nine.
		/// </summary>
		event DCalendarEvents_ClickEventHandler Click;
		event DCalendarEvents_DblClickEventHandler DblClick;
		event DCalendarEvents_KeyDownEventHandler KeyDown;
		event DCalendarEvents_KeyPressEventHandler KeyPress;
		event DCalendarEvents_KeyUpEventHandler KeyUp;
		event DCalendarEvents_BeforeUpdateEventHandler BeforeUpdate;
		event DCalendarEvents_AfterUpdateEventHandler AfterUpdate;
		event DCalendarEvents_NewMonthEventHandler NewMonth;
		event DCalendarEvents_NewYearEventHandler NewYear;
	}
	/// <summary>
	/// Instances are created by COM from this class's Guid. ClassInterfaceType.None adds no
	/// generated class interface. The ComSourceInterfaces string is a list ended by a double null
	/// that names the single source interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("8E27C92B-1264-101C-8A2F-040224009C02")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[ComSourceInterfaces("MSACAL.DCalendarEvents\0\0")]
	[ComImport]
	[DefaultMember("_Value")]
	public class CalendarClass : ICalendar, Calendar, DCalendarEvents_Event
	{
		/// <summary>
		/// The extern InternalCall members have no managed bodies; the runtime forwards each call
		/// to the wrapped COM object. Their DispIds repeat those in ICalendar.
		/// </summary>
		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void NextDay();
		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void NextMonth();
		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void NextWeek();
		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void NextYear();
		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void PreviousDay();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		public virtual extern void PreviousMonth();
		[DispId(28)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void PreviousWeek();
		[DispId(29)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void PreviousYear();
		[DispId(-550)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Refresh();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		public virtual extern void Today();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-552)]
		public virtual extern void AboutBox();
		/// <summary>
		/// Add and remove on these extern events are routed by the runtime to a
		/// DCalendarEvents_EventProvider, as declared on DCalendarEvents_Event.
		/// </summary>
		public virtual extern event DCalendarEvents_ClickEventHandler Click;
		public virtual extern event DCalendarEvents_DblClickEventHandler DblClick;
		public virtual extern event DCalendarEvents_KeyDownEventHandler KeyDown;
		public virtual extern event DCalendarEvents_KeyPressEventHandler KeyPress;
		public virtual extern event DCalendarEvents_KeyUpEventHandler KeyUp;
		public virtual extern event DCalendarEvents_BeforeUpdateEventHandler BeforeUpdate;
		public virtual extern event DCalendarEvents_AfterUpdateEventHandler AfterUpdate;
		public virtual extern event DCalendarEvents_NewMonthEventHandler NewMonth;
		public virtual extern event DCalendarEvents_NewYearEventHandler NewYear;
	}
	/// <summary>
	/// The object passed to the control's connection point. With ClassInterfaceType.None, COM
	/// reaches it only through DCalendarEvents. The provider sets exactly one delegate field per
	/// helper, so every other event arriving at this helper does nothing.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class DCalendarEvents_SinkHelper : DCalendarEvents
	{
		public DCalendarEvents_NewYearEventHandler m_NewYearDelegate;
		public DCalendarEvents_NewMonthEventHandler m_NewMonthDelegate;
		public DCalendarEvents_AfterUpdateEventHandler m_AfterUpdateDelegate;
		public DCalendarEvents_BeforeUpdateEventHandler m_BeforeUpdateDelegate;
		public DCalendarEvents_KeyUpEventHandler m_KeyUpDelegate;
		public DCalendarEvents_KeyPressEventHandler m_KeyPressDelegate;
		public DCalendarEvents_KeyDownEventHandler m_KeyDownDelegate;
		public DCalendarEvents_DblClickEventHandler m_DblClickDelegate;
		public DCalendarEvents_ClickEventHandler m_ClickDelegate;
		/// <summary>
		/// The cookie returned by Advise. Unadvise needs it later to detach this particular helper.
		/// It stays 0 until the add accessor stores it.
		/// </summary>
		public int m_dwCookie;
		/// <summary>
		/// Runs the stored handler if there is one; otherwise the call from the control is dropped.
		/// Several subscribers mean several helpers, each advised as a separate sink.
		/// </summary>
		public void NewYear()
		{
			if (m_NewYearDelegate != null)
			{
				m_NewYearDelegate();
				return;
			}
		}
		/// <summary>
		/// Same forwarding as NewYear, for the new-month event.
		/// </summary>
		public void NewMonth()
		{
			if (m_NewMonthDelegate != null)
			{
				m_NewMonthDelegate();
				return;
			}
		}
		/// <summary>
		/// Forwards the after-update notification when this helper holds that handler.
		/// </summary>
		public void AfterUpdate()
		{
			if (m_AfterUpdateDelegate != null)
			{
				m_AfterUpdateDelegate();
				return;
			}
		}
		/// <summary>
		/// Passing Cancel on by reference lets the handler's assignment reach the control's own
		/// argument.
		/// </summary>
		public void BeforeUpdate(ref short Cancel)
		{
			if (m_BeforeUpdateDelegate != null)
			{
				m_BeforeUpdateDelegate(ref Cancel);
				return;
			}
		}
		/// <summary>
		/// KeyCode travels by reference both ways; Shift is copied in.
		/// </summary>
		public void KeyUp(ref short KeyCode, short Shift)
		{
			if (m_KeyUpDelegate != null)
			{
				m_KeyUpDelegate(ref KeyCode, Shift);
				return;
			}
		}
		/// <summary>
		/// KeyAscii is by reference, so a handler can replace the character the control receives
		/// back.
		/// </summary>
		public void KeyPress(ref short KeyAscii)
		{
			if (m_KeyPressDelegate != null)
			{
				m_KeyPressDelegate(ref KeyAscii);
				return;
			}
		}
		/// <summary>
		/// Same by-reference handling as KeyUp, for key down.
		/// </summary>
		public void KeyDown(ref short KeyCode, short Shift)
		{
			if (m_KeyDownDelegate != null)
			{
				m_KeyDownDelegate(ref KeyCode, Shift);
				return;
			}
		}
		/// <summary>
		/// Forwards double-clicks only when this helper was created for DblClick.
		/// </summary>
		public void DblClick()
		{
			if (m_DblClickDelegate != null)
			{
				m_DblClickDelegate();
				return;
			}
		}
		/// <summary>
		/// Forwards clicks only when this helper was created for Click.
		/// </summary>
		public void Click()
		{
			if (m_ClickDelegate != null)
			{
				m_ClickDelegate();
				return;
			}
		}
		/// <summary>
		/// Internal, so only this assembly creates helpers; the provider is the one that does. The
		/// explicit zero and nulls equal the field defaults.
		/// </summary>
		internal DCalendarEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_NewYearDelegate = null;
			m_NewMonthDelegate = null;
			m_AfterUpdateDelegate = null;
			m_BeforeUpdateDelegate = null;
			m_KeyUpDelegate = null;
			m_KeyPressDelegate = null;
			m_KeyDownDelegate = null;
			m_DblClickDelegate = null;
			m_ClickDelegate = null;
		}
	}
	/// <summary>
	/// ComVisible(false) keeps these delegate types out of COM. Their signatures mirror the
	/// DCalendarEvents methods they are bound to.
	/// </summary>
	[ComVisible(false)]
	public delegate void DCalendarEvents_NewYearEventHandler();
	[ComVisible(false)]
	public delegate void DCalendarEvents_NewMonthEventHandler();
	[ComVisible(false)]
	public delegate void DCalendarEvents_AfterUpdateEventHandler();
	[ComVisible(false)]
	public delegate void DCalendarEvents_BeforeUpdateEventHandler(ref short Cancel);
	[ComVisible(false)]
	public delegate void DCalendarEvents_KeyUpEventHandler(ref short KeyCode, short Shift);
	[ComVisible(false)]
	public delegate void DCalendarEvents_KeyPressEventHandler(ref short KeyAscii);
	[ComVisible(false)]
	public delegate void DCalendarEvents_KeyDownEventHandler(ref short KeyCode, short Shift);
	[ComVisible(false)]
	public delegate void DCalendarEvents_DblClickEventHandler();
	[ComVisible(false)]
	public delegate void DCalendarEvents_ClickEventHandler();
	internal sealed partial class DCalendarEvents_EventProvider : DCalendarEvents_Event, IDisposable
	{
		/// <summary>
		/// The control object given to the constructor, cast to its connection-point container.
		/// This field is never reassigned afterwards.
		/// </summary>
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Helpers for all nine events share this one list, created in Init. It is null before the
		/// first add and again after the last removal.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means not yet looked up, or already released. Each add tests it to decide whether
		/// Init must run first.
		/// </summary>
		private UCOMIConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Finds the connection point by the GUID of DCalendarEvents. If the control reports none,
		/// FindConnectionPoint raises an exception, and the add that called Init fails before any
		/// helper is made.
		/// </summary>
		private void Init()
		{
			Guid guid = typeof(DCalendarEvents).GUID;
			m_ConnectionPointContainer.FindConnectionPoint(ref guid, out m_ConnectionPoint);
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		public event DCalendarEvents_NewYearEventHandler NewYear
		{
			add
			{
				// Every accessor and Finalize lock on the provider itself. Checking, creating and
				// clearing the connection point and the list therefore happen as one step per
				// call.
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					// Advise runs before the delegate is stored, so an event arriving in between
					// finds a null field and is ignored. If Advise throws, the helper is never
					// listed and the finally still releases the lock.
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					// Adding to the helper's null field gives value alone, so each helper carries
					// exactly one handler.
					dCalendarEvents_SinkHelper.m_NewYearDelegate += value;
					// The list position has no meaning beyond search order; removal scans from
					// index 0.
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					// count is read once; the list is null before the first add and after the last
					// remove, which counts as empty. The loop never uses it again after a RemoveAt,
					// because it returns straight away.
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						// Delegate Equals compares target and method. If the same handler was
						// added twice, one remove detaches only the first match, and a second
						// remove is needed.
						if (dCalendarEvents_SinkHelper.m_NewYearDelegate != null && dCalendarEvents_SinkHelper.m_NewYearDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							// count was read before RemoveAt, so 1 means the list is now empty. It
							// counts helpers of every event. Example: with one Click and one
							// NewYear handler, count is 2, so removing NewYear leaves the
							// connection point open for Click.
							if (count <= 1)
							{
								// Releasing here and nulling the fields returns the provider to
								// its starting state, so a later add runs Init again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same add and remove scheme as NewYear, on m_NewMonthDelegate.
		/// </summary>
		public event DCalendarEvents_NewMonthEventHandler NewMonth
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					dCalendarEvents_SinkHelper.m_NewMonthDelegate += value;
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						// Only helpers built for NewMonth have this field set, so helpers of other
						// events are skipped.
						if (dCalendarEvents_SinkHelper.m_NewMonthDelegate != null && dCalendarEvents_SinkHelper.m_NewMonthDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same scheme again, on m_AfterUpdateDelegate.
		/// </summary>
		public event DCalendarEvents_AfterUpdateEventHandler AfterUpdate
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					dCalendarEvents_SinkHelper.m_AfterUpdateDelegate += value;
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (dCalendarEvents_SinkHelper.m_AfterUpdateDelegate != null && dCalendarEvents_SinkHelper.m_AfterUpdateDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same scheme, on m_BeforeUpdateDelegate. The by-reference Cancel stays inside the helper,
		/// not here.
		/// </summary>
		public event DCalendarEvents_BeforeUpdateEventHandler BeforeUpdate
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					dCalendarEvents_SinkHelper.m_BeforeUpdateDelegate += value;
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			// A handler that was never added matches nothing; the loop ends and nothing changes.
			remove
			{
				Monitor.Enter(this);
				try
				{
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (dCalendarEvents_SinkHelper.m_BeforeUpdateDelegate != null && dCalendarEvents_SinkHelper.m_BeforeUpdateDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same scheme, on m_KeyUpDelegate.
		/// </summary>
		public event DCalendarEvents_KeyUpEventHandler KeyUp
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					dCalendarEvents_SinkHelper.m_KeyUpDelegate += value;
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (dCalendarEvents_SinkHelper.m_KeyUpDelegate != null && dCalendarEvents_SinkHelper.m_KeyUpDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same scheme, on m_KeyPressDelegate.
		/// </summary>
		public event DCalendarEvents_KeyPressEventHandler KeyPress
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					dCalendarEvents_SinkHelper.m_KeyPressDelegate += value;
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (dCalendarEvents_SinkHelper.m_KeyPressDelegate != null && dCalendarEvents_SinkHelper.m_KeyPressDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same scheme, on m_KeyDownDelegate.
		/// </summary>
		public event DCalendarEvents_KeyDownEventHandler KeyDown
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					dCalendarEvents_SinkHelper.m_KeyDownDelegate += value;
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (dCalendarEvents_SinkHelper.m_KeyDownDelegate != null && dCalendarEvents_SinkHelper.m_KeyDownDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same scheme, on m_DblClickDelegate.
		/// </summary>
		public event DCalendarEvents_DblClickEventHandler DblClick
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					dCalendarEvents_SinkHelper.m_DblClickDelegate += value;
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (dCalendarEvents_SinkHelper.m_DblClickDelegate != null && dCalendarEvents_SinkHelper.m_DblClickDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same scheme, on m_ClickDelegate. Declaring the helper before the try changes nothing,
		/// since it is used only inside it.
		/// </summary>
		public event DCalendarEvents_ClickEventHandler Click
		{
			add
			{
				Monitor.Enter(this);
				DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper;
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					dCalendarEvents_SinkHelper = new DCalendarEvents_SinkHelper();
					int dwCookie;
					m_ConnectionPoint.Advise(dCalendarEvents_SinkHelper, out dwCookie);
					dCalendarEvents_SinkHelper.m_dwCookie = dwCookie;
					dCalendarEvents_SinkHelper.m_ClickDelegate += value;
					m_aEventSinkHelpers.Add(dCalendarEvents_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					int count = (m_aEventSinkHelpers != null) ? m_aEventSinkHelpers.Count : 0;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (dCalendarEvents_SinkHelper.m_ClickDelegate != null && dCalendarEvents_SinkHelper.m_ClickDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
							// As in the other removers, the last helper of any kind ends the
							// connection.
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							return;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Stores the container only. The connection point is looked up lazily on the first add, so
		/// a provider with no handlers never touches it.
		/// </summary>
		public DCalendarEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer)container;
		}
		/// <summary>
		/// Runs the cleanup first, then tells the runtime not to finalize this object afterwards.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
	internal sealed partial class DCalendarEvents_EventProvider
	{
		/// <summary>
		/// Ends every live subscription (Unadvise with each helper's cookie) and releases the
		/// connection point. Dispose calls it; errors from a control already gone are ignored.
		/// </summary>
		public void Finalize()
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint != null)
				{
					// The list is non-null here because Init sets it together with the connection
					// point, and the removers clear both together.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						DCalendarEvents_SinkHelper dCalendarEvents_SinkHelper = (DCalendarEvents_SinkHelper)m_aEventSinkHelpers[i];
						// Each listed helper is detached by its own cookie, whatever event it
						// serves.
						m_ConnectionPoint.Unadvise(dCalendarEvents_SinkHelper.m_dwCookie);
					}
					// The fields keep their values after this call.
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}
}
