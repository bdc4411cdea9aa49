/*
 * Maps .NET event subscription onto a COM connection point. Each added handler goes into a new
 * sink helper, which is advised to the connection point for _II2C2Events and kept in a list
 * together with its cookie. The connection point is looked up from the container on the first add.
 * A removal unadvises the first helper that holds an equal delegate for that event, and a handler
 * that was never added is ignored.
 */
namespace Privevex.NOAHlink.Interop.HI_I2C2
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
  /// Event provider for _II2C2Events: each handler added is carried by a _II2C2Events_SinkHelper advised to the COM object.
  /// </summary>
  internal sealed class _II2C2Events_EventProvider : _II2C2Events_Event
  {
    private IConnectionPointContainer m_ConnectionPointContainer;
    private IConnectionPoint m_ConnectionPoint;
    private List<_II2C2Events_SinkHelper> m_aEventSinkHelpers;

    public _II2C2Events_EventProvider(object pointContainer)
    {
      m_ConnectionPointContainer = (IConnectionPointContainer)pointContainer;
      m_aEventSinkHelpers = new List<_II2C2Events_SinkHelper>();
    }

    public event _II2C2Events_OnSysErrorEventHandler OnSysError
    {
      add { Add(helper => helper.m_OnSysErrorDelegate = value); }
      remove { Remove(value, helper => helper.m_OnSysErrorDelegate); }
    }

    public event _II2C2Events_OnBatteryStatusEventHandler OnBatteryStatus
    {
      add { Add(helper => helper.m_OnBatteryStatusDelegate = value); }
      remove { Remove(value, helper => helper.m_OnBatteryStatusDelegate); }
    }

    public event _II2C2Events_OnPowerOffEventHandler OnPowerOff
    {
      add { Add(helper => helper.m_OnPowerOffDelegate = value); }
      remove { Remove(value, helper => helper.m_OnPowerOffDelegate); }
    }

    public event _II2C2Events_OnUserEventEventHandler OnUserEvent
    {
      add { Add(helper => helper.m_OnUserEventDelegate = value); }
      remove { Remove(value, helper => helper.m_OnUserEventDelegate); }
    }

    public event _II2C2Events_OnChannelErrorEventHandler OnChannelError
    {
      add { Add(helper => helper.m_OnChannelErrorDelegate = value); }
      remove { Remove(value, helper => helper.m_OnChannelErrorDelegate); }
    }

    /// <summary>
    /// carry stores the handler in the helper's field for this one event. Adding the same handler
    /// twice gives two helpers and two advises.
    /// </summary>
    private void Add(Action<_II2C2Events_SinkHelper> carry)
    {
      if (m_ConnectionPoint == null)
      {
        Guid eventsGuid = typeof(_II2C2Events).GUID;
        m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out m_ConnectionPoint);
      }
      _II2C2Events_SinkHelper helper = new _II2C2Events_SinkHelper();
      carry(helper);
      // Advise fills the helper's cookie, and Remove later hands that cookie to Unadvise.
      m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
      m_aEventSinkHelpers.Add(helper);
    }

    private void Remove(Delegate handler, Func<_II2C2Events_SinkHelper, Delegate> carried)
    {
      // carried reads only this event's field, so handlers of other events never match. Find takes
      // the first match, so one removal drops only one of several equal subscriptions.
      _II2C2Events_SinkHelper helper = m_aEventSinkHelpers.Find(h => carried(h) != null && carried(h).Equals(handler));
      if (helper == null) return;
      // A helper can only be found after an Add, so the connection point is set by now.
      m_ConnectionPoint.Unadvise(helper.m_dwCookie);
      m_aEventSinkHelpers.Remove(helper);
    }
  }
}
