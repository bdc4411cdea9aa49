/*
 * Runs one session through the HI_I2C2 interface: it prints all five events, logs in on the left
 * side and keeps the handle that Login fills. With that handle it enables battery voltage, sets up
 * I2C for address 0x50, writes three bytes to register 0x10 and reads them back, then raises a
 * user event and logs out.
 */
using System;
using Privevex.NOAHlink.Interop.HI_I2C2;
using Privevex.NOAHlink.Stubs;

// On Windows with the NOAHlink drivers this is `I2C2 link = new I2C2();`; here the stand-in is handed in instead.
I2C2 link = new NOAHlinkStandIn();
link.OnSysError += (e, location, text) => Console.WriteLine($"OnSysError: {e} at {location}: {text}");
link.OnBatteryStatus += (low, minutes, box, message) => Console.WriteLine($"OnBatteryStatus: {low} {minutes} {message}");
link.OnPowerOff += source => Console.WriteLine($"OnPowerOff: {source}");
link.OnUserEvent += (sender, p1, p2, p3, p4) => Console.WriteLine($"OnUserEvent: {sender} {p1} {p2} {p3} {p4}");
link.OnChannelError += (hr, message) => Console.WriteLine($"OnChannelError: 0x{hr:X8} {message}");

int startAddress = 0, entryPointOffset = 0;
byte handle = 0;
link.Login(MPEG_Options.MPEG_None, 0, 0, SIDE.LEFT_SIDE, 0, ref startAddress, ref entryPointOffset, ref handle);
link.SetBattVoltage(handle, VBATT.VBATT_1_35);
link.EnableBattVoltage(handle, 1);
link.SetupI2C(handle, 1, 1, 0x50);

const byte register = 0x10;
byte[] written = { register, 0x12, 0x34, 0x56 };
// The first byte is the register and the rest are its data, so the bit count is 4 × 8 = 32.
link.SendData(handle, 0, written.Length * 8, ref written);
Console.WriteLine($"Wrote to register 0x{register:X2}: {BitConverter.ToString(written, 1)}");

byte[] pointer = { register };
link.SendData(handle, 0, 8, ref pointer);
link.AllocateInputBuffer(handle, 16);
// (4 − 1) × 8 = 24 bits, which is the three data bytes written, without the register byte.
link.ReceiveData(handle, 0, (written.Length - 1) * 8, 0);
link.GetInputBuffer(handle, out byte[] read);
Console.WriteLine($"Read from register 0x{register:X2}: {BitConverter.ToString(read)}");

link.SendUserEvent(7);
link.Logout(handle);
