/*
 * Declares the COM interop interfaces for the LorvoTo control. LorvoTo joins the default interface
 * with a managed event interface, and CoClass lets "new LorvoTo()" create LorvoToClass. The event
 * dispatch interface declares no members. The event provider's finalizer removes every sink
 * subscription from the control's connection point.
 */
namespace PeltaVik
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// 控件的组件接口：默认接口_DLorvoTo加上事件接口，new LorvoTo()创建LorvoToClass
    /// </summary>
    [ComImport, Guid("6a2dc57d-3c19-4986-90f2-77bcdd606e87"), CoClass(typeof(LorvoToClass))]
    public interface LorvoTo : _DLorvoTo, _DLorvoToEvents_Event
    {
    }

    /// <summary>
    /// 控件的事件分派接口（控件未声明事件）
    /// </summary>
    [ComImport, Guid("a7a87e61-e293-48d6-8476-76bfd08f7c29"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DLorvoToEvents
    {
    }

    /// <summary>
    /// 事件接口的托管形式，由_DLorvoToEvents_EventProvider连接到控件的连接点
    /// </summary>
    [ComEventInterface(typeof(_DLorvoToEvents), typeof(_DLorvoToEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _DLorvoToEvents_Event
    {
    }

    internal sealed partial class _DLorvoToEvents_EventProvider
    {
        /// <summary>
        /// 断开所有事件接收器并释放连接点
        /// </summary>
        ~_DLorvoToEvents_EventProvider()
        {
            // Detaching happens under a lock on the provider instance. Exceptions are swallowed,
            // because an exception thrown from a finalizer would end the process.
            Monitor.Enter(this);
            try
            {
                // A null connection point means no sink was ever attached, so there is nothing to
                // release.
                if (m_ConnectionPoint != null)
                {
                    foreach (_DLorvoToEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        // Each sink's cookie names the subscription that Unadvise removes.
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    // The connection point is released only after every sink is unadvised, because
                    // Unadvise needs the live connection point.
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
