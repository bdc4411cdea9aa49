namespace Privevex.NOAHlink.Interop.HI_I2C2
{
    using System.Runtime.InteropServices;

    /// <summary>
  /// Discription for _II2C2Events_SinkHelper
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class _II2C2Events_SinkHelper : _II2C2Events
  {
    public _II2C2Events_OnChannelErrorEventHandler m_OnChannelErrorDelegate;
    public _II2C2Events_OnUserEventEventHandler m_OnUserEventDelegate;
    public _II2C2Events_OnPowerOffEventHandler m_OnPowerOffDelegate;
    public _II2C2Events_OnBatteryStatusEventHandler m_OnBatteryStatusDelegate;
    public _II2C2Events_OnSysErrorEventHandler m_OnSysErrorDelegate;
    public int m_dwCookie;

    public void OnChannelError(int code, string message)
    {
      if (m_OnChannelErrorDelegate != null) m_OnChannelErrorDelegate(code, message);
    }

    public void OnUserEvent(byte eventId, int value1, int value2, int value3, int value4)
    {
      if (m_OnUserEventDelegate != null) m_OnUserEventDelegate(eventId, value1, value2, value3, value4);
    }

    public void OnPowerOff(PowerOffSource source)
    {
      if (m_OnPowerOffDelegate != null) m_OnPowerOffDelegate(source);
    }

    public void OnBatteryStatus(int value1, int value2, int value3, string message)
    {
      if (m_OnBatteryStatusDelegate != null)
        m_OnBatteryStatusDelegate(value1, value2, value3, message);
    }

    public void OnSysError(NOAHlinkEvents sysEvent, int code, string message)
    {
      if (m_OnSysErrorDelegate != null) m_OnSysErrorDelegate(sysEvent, code, message);
    }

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
