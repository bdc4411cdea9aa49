using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Privevex.NOAHlink.Interop.HI_I2C2;
using Privevex.NOAHlink.Stubs;
using Xunit;

public class LinkTests
{
    // The stand-in is handed in where the drivers would give `new I2C2()`.
    private readonly NOAHlinkStandIn device = new();
    private I2C2 link => device;

    private byte Login()
    {
        int startAddress = 0, entryPointOffset = 0;
        byte handle = 0;
        link.Login(MPEG_Options.MPEG_None, 0, 0, SIDE.LEFT_SIDE, 0, ref startAddress, ref entryPointOffset, ref handle);
        return handle;
    }

    private byte PoweredInstrument()
    {
        byte handle = Login();
        link.EnableBattVoltage(handle, 1);
        link.SetupI2C(handle, 1, 1, 0x50);
        link.AllocateInputBuffer(handle, 16);
        return handle;
    }

    private void Send(byte handle, params byte[] data) => link.SendData(handle, 0, data.Length * 8, ref data);

    private void Receive(byte handle, byte register, int count)
    {
        Send(handle, register);
        link.ReceiveData(handle, 0, count * 8, 0);
    }

    private byte[] Read(byte handle, byte register, int count)
    {
        Receive(handle, register, count);
        link.GetInputBuffer(handle, out byte[] data);
        return data;
    }

    [Fact]
    public void WrittenBytesReadBackUntilLogout()
    {
        byte handle = PoweredInstrument();
        Send(handle, 0x10, 0x12, 0x34, 0x56);
        Assert.Equal(new byte[] { 0x12, 0x34, 0x56 }, Read(handle, 0x10, 3));
        link.Logout(handle);
        Assert.Throws<COMException>(() => link.SetupI2C(handle, 1, 1, 0x50));
    }

    [Fact]
    public void EventsReachHandlersUntilRemoved()
    {
        var got = new List<string>();
        void SysError(NOAHlinkEvents e, int location, string text) => got.Add($"SysError {e} {location} {text}");
        void Battery(int low, int minutes, int box, string message) => got.Add($"Battery {low} {minutes} {box} {message}");
        void PowerOff(PowerOffSource source) => got.Add($"PowerOff {source}");
        void User(byte sender, int p1, int p2, int p3, int p4) => got.Add($"User {sender} {p1} {p2} {p3} {p4}");
        void Channel(int hr, string message) => got.Add($"Channel {hr:X8} {message}");
        link.OnSysError += SysError;
        link.OnBatteryStatus += Battery;
        link.OnPowerOff += PowerOff;
        link.OnUserEvent += User;
        link.OnUserEvent += (sender, p1, p2, p3, p4) => got.Add($"other User {sender}");
        link.OnChannelError += Channel;
        byte handle = Login();
        void RaiseAll()
        {
            Assert.Throws<COMException>(() => link.AllocateMemory(handle, MemoryType.Y_MEMORY, 0, 0, 9000));
            device.BatteryStatus(1, 5, "low");
            device.PowerOff(PowerOffSource.ByPowerKeyPressed);
            link.SendUserEvent(7);
            device.ChannelError(NOAHlinkStandIn.E_NO_ACKNOWLEDGE);
        }

        RaiseAll();
        Assert.Equal(new[]
        {
            "SysError NOAHlink_SysError_OutOfMemory 0 Out of memory", "Battery 1 5 0 low", "PowerOff ByPowerKeyPressed",
            "User 7 0 0 0 0", "other User 7", "Channel 80040203 The instrument gave no acknowledge",
        }, got);

        got.Clear();
        link.OnSysError -= SysError;
        link.OnBatteryStatus -= Battery;
        link.OnPowerOff -= PowerOff;
        link.OnUserEvent -= User;
        link.OnChannelError -= Channel;
        link.OnPowerOff -= source => got.Add("never added");
        RaiseAll();
        Assert.Equal(new[] { "other User 7" }, got);
    }
}
