/*
 * Wraps a COM connection-point container to supply events for the _DLorvoToEvents_Event interface.
 * The constructor only stores the container. Init then finds the connection point by a fixed
 * interface ID and creates the list for sink helpers, so it must run before either is used.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace PeltaVik
{
	/*
	Helpers for the Event sink for interface _DLorvoToEvents_Event
	*/
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _DLorvoToEvents_SinkHelper : _DLorvoToEvents
	{
		internal _DLorvoToEvents_SinkHelper()
		{
			// The cookie starts at 0 for each new helper.
			m_dwCookie = 0;
		}
		
		public int m_dwCookie;
	}
	
	internal sealed partial class _DLorvoToEvents_EventProvider :
		PeltaVik._DLorvoToEvents_Event, IDisposable
	{
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;
		private IConnectionPointContainer m_ConnectionPointContainer;
		
		public _DLorvoToEvents_EventProvider(object pContainer)
		{
			// The cast throws InvalidCastException if pContainer does not implement
			// IConnectionPointContainer.
			this.m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}
		
		private void Init()
		{
			Guid guid = new Guid(new byte[] {
				0x61, 0x7e, 0xa8, 0xa7, 0x93, 0xe2, 0xd6, 0x48,
				0x84, 0x76, 0x76, 0xbf, 0xd0, 0x8f, 0x7c, 0x29
			});
			IConnectionPoint cp = null;
			// The guid is passed by ref because the COM signature takes it by reference.
			this.m_ConnectionPointContainer.FindConnectionPoint(
				ref guid, out cp);
			this.m_ConnectionPoint = cp;
			this.m_aEventSinkHelpers = new ArrayList();
		}
		
		public void Dispose()
		{
			// Runs object.Finalize on this instance through reflection; the next line then stops
			// the GC from finalizing it again.
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
}
