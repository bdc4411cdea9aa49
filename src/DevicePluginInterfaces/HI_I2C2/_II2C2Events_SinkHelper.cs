/*
 * Receives calls on the _II2C2Events interface and forwards each one to a matching public delegate
 * field, so one object carries the handlers for all five events. A method whose delegate is null
 * returns without doing anything, which drops that event.
 */
namespace Privevex.NOAHlink.Interop.HI_I2C2
{
    using System.Runtime.InteropServices;

    /// <summary>
  /// Description for _II2C2Events_SinkHelper
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class _II2C2Events_SinkHelper : _II2C2Events
  {
    public _II2C2Events_OnChannelErrorEventHandler m_OnChannelErrorDelegate;
    public _II2C2Events_OnUserEventEventHandler m_OnUserEventDelegate;
    public _II2C2Events_OnPowerOffEventHandler m_OnPowerOffDelegate;
    public _II2C2Events_OnBatteryStatusEventHandler m_OnBatteryStatusDelegate;
    public _II2C2Events_OnSysErrorEventHandler m_OnSysErrorDelegate;
    /// <summary>
    /// Starts at 0 in the constructor; nothing in this class reads or changes it afterward.
    /// </summary>
    public int m_dwCookie;

    public void OnChannelError(int hr, string message)
    {
      if (m_OnChannelErrorDelegate != null) m_OnChannelErrorDelegate(hr, message);
    }

    public void OnUserEvent(byte senderTask, int param1, int param2, int param3, int param4)
    {
      if (m_OnUserEventDelegate != null) m_OnUserEventDelegate(senderTask, param1, param2, param3, param4);
    }

    public void OnPowerOff(PowerOffSource source)
    {
      if (m_OnPowerOffDelegate != null) m_OnPowerOffDelegate(source);
    }

    public void OnBatteryStatus(int batteryLow, int reminderMinutes, int showMessageBox, string message)
    {
      if (m_OnBatteryStatusDelegate != null)
        m_OnBatteryStatusDelegate(batteryLow, reminderMinutes, showMessageBox, message);
    }

    public void OnSysError(NOAHlinkEvents noahlinkEvent, int location, string eventString)
    {
      if (m_OnSysErrorDelegate != null) m_OnSysErrorDelegate(noahlinkEvent, location, eventString);
    }

    /// <summary>
    /// Internal, so only code in the same assembly can create a helper; the explicit resets repeat
    /// the defaults that .NET already gives these fields.
    /// </summary>
    internal _II2C2Events_SinkHelper()
    {
      m_dwCookie = 0;
      m_OnChannelErrorDelegate = null;
      m_OnUserEventDelegate = null;
      m_OnPowerOffDelegate = null;
      m_OnBatteryStatusDelegate = null;
      m_OnSysErrorDelegate = null;
    }
  }
}
