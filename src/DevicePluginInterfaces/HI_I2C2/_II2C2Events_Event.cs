/*
 * Declares the five events of the COM event interface _II2C2Events as .NET events. The
 * ComEventInterface attribute names _II2C2Events_EventProvider as the class that carries them out.
 */
namespace Privevex.NOAHlink.Interop.HI_I2C2
{
    using System.Runtime.InteropServices;

    /// <summary>
  /// Events of _II2C2Events, added through _II2C2Events_EventProvider.
  /// </summary>
  [ComEventInterface(typeof(_II2C2Events), typeof(_II2C2Events_EventProvider)),
  TypeLibType(TypeLibTypeFlags.FHidden),
  ComVisible(false)]
  public interface _II2C2Events_Event
  {
    event _II2C2Events_OnSysErrorEventHandler OnSysError;

    event _II2C2Events_OnBatteryStatusEventHandler OnBatteryStatus;

    event _II2C2Events_OnPowerOffEventHandler OnPowerOff;

    event _II2C2Events_OnUserEventEventHandler OnUserEvent;

    event _II2C2Events_OnChannelErrorEventHandler OnChannelError;
  }
}
