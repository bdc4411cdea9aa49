using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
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
    public void NewI2C2CreatesTheComClass()
    {
        Assert.Equal(typeof(I2C2Class), typeof(I2C2).GetCustomAttribute<CoClassAttribute>().CoClass);
        Assert.Equal(new Guid("6B7A8712-ABC9-4935-9FFD-85B8F16C0E06"), typeof(I2C2Class).GUID);
        // Creating the COM class needs COM activation, which .NET offers only on Windows.
        if (!OperatingSystem.IsWindows()) Assert.Throws<PlatformNotSupportedException>(() => new I2C2());
    }

    [Fact]
    public void WrittenBytesReadBackUntilLogout()
    {
        byte handle = PoweredInstrument();
        Send(handle, 0x10, 0x12, 0x34, 0x56);
        Assert.Equal(new byte[] { 0x12, 0x34, 0x56 }, Read(handle, 0x10, 3));
        link.Logout(handle);
        // After Logout the same handle is refused with a COMException.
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
        // This anonymous handler is never removed, so it still fires after the removals below.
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
        // A new lambda equals no handler that was added, so this removal finds nothing and does
        // nothing, without throwing.
        link.OnPowerOff -= source => got.Add("never added");
        RaiseAll();
        Assert.Equal(new[] { "other User 7" }, got);
    }

    [Fact]
    public void InstrumentAnswersOnlyWithBatteryVoltageOn()
    {
        byte handle = PoweredInstrument();
        link.EnableBattVoltage(handle, 0);
        Assert.Throws<COMException>(() => Send(handle, 0x10, 1));
        link.EnableBattVoltage(handle, 1);
        Send(handle, 0x10, 1);
    }

    [Fact]
    public void DataLinesDrivenWhileIOIsOnReadBack()
    {
        byte handle = Login();
        link.EnableIO(handle, 1);
        link.SetOutputDataLines(handle, PIN.PIN3, LEVEL.HIGH_LEVEL);
        link.SetIOSpecification(handle, IOState.Pin4HighLevel, LevelSelect.OutputVoltage, Pull.HighImpedance);
        link.SetIOSpecification(handle, IOState.Pin3DataInput, LevelSelect.OutputVoltage, Pull.HighImpedance);
        link.EnableIO(handle, 0);
        link.SetOutputDataLines(handle, PIN.PIN4, LEVEL.LOW_LEVEL);
        link.GetInputDataLines(handle, out byte pin3, out byte pin4);
        // PIN3 is driven high while IO is on, and Pin4HighLevel sets PIN4 high. Pin3DataInput
        // leaves PIN3 unchanged, and the PIN4 low level comes after IO is off, so it is ignored.
        // The result is (1, 1).
        Assert.Equal((1, 1), (pin3, pin4));
    }

    [Fact]
    public void MultiCommandsActOnlyWhenRun()
    {
        byte handle = PoweredInstrument();
        link.BeginMultiCmd(1);
        Send(handle, 0x20, 5, 6);
        Receive(handle, 0x20, 2);
        link.GetInputBuffer(handle, out byte[] before);
        // Calls between BeginMultiCmd and EndMultiCmd are only recorded. The buffer cleared by
        // AllocateInputBuffer therefore stays empty.
        Assert.Empty(before);
        // Running the recording writes 5, 6 at 0x20, points back to 0x20 and receives two bytes,
        // which gives { 5, 6 }.
        link.EndMultiCmd(handle, 1, out byte[] atOnce);
        link.ExecuteMultiCmd(handle, 1, out byte[] again);
        Assert.Equal(new byte[] { 5, 6 }, atOnce);
        Assert.Equal(atOnce, again);

        link.BeginMultiCmd(2);
        // The recorded SendDataPointer reads X memory at 100 only when it is run. It therefore
        // sends the bytes downloaded below: register 0x30, then 9 and 10.
        link.SendDataPointer(handle, 0, 24, 100);
        Receive(handle, 0x30, 2);
        link.EndMultiCmd(handle, 0, out _);
        byte[] download = { 0x30, 9, 10 };
        link.DownloadAndExecuteMultiCmd(handle, 2, 100, download.Length, ref download, out byte[] reply);
        Assert.Equal(new byte[] { 9, 10 }, reply);
        // Id 3 was never recorded, so it is an unknown multi command.
        Assert.Throws<COMException>(() => link.ExecuteMultiCmd(handle, 3, out _));
    }

    [Fact]
    public void MemoryIsAllocatedDownloadedAndSent()
    {
        byte handle = PoweredInstrument();
        link.GetFreeMem(out _, out _, out _, out _, out int freeBefore, out _, out _);
        int first = link.AllocateMemory(handle, MemoryType.X_MEMORY, 0, 0, 100);
        int second = link.AllocateMemory(handle, MemoryType.X_MEMORY, 0, 0, 50);
        link.GetFreeMem(out _, out _, out _, out _, out int freeAfter, out _, out _);
        Assert.NotEqual(first, second);
        // The two allocations take 100 + 50 = 150 words.
        Assert.Equal(freeBefore - 150, freeAfter);

        byte[] data = { 0x40, 1, 2 };
        link.DownloadMemory(handle, MemoryType.X_MEMORY, second, ref data);
        link.SendDataPointer(handle, 0, 24, second);
        Assert.Equal(new byte[] { 1, 2 }, Read(handle, 0x40, 2));
        // One word more than the free X memory is refused.
        Assert.Throws<COMException>(() => link.AllocateMemory(handle, MemoryType.X_MEMORY, 0, 0, freeAfter + 1));
    }

    [Fact]
    public void PlayerDecodesItsBufferOnlyWhileRunning()
    {
        byte handle = Login();
        void Play(PLAYER_STATE state) => link.SetPlayerProperties(handle, 50, PLAYER_INPUT.PLAYER_INPUT_MPEG,
            PLAYER_OUTPUT.PLAYER_OUTPUT_ANALOG, 50, PLAYER_INPUT.PLAYER_INPUT_MPEG, PLAYER_OUTPUT.PLAYER_OUTPUT_ANALOG, state, 0);
        byte[] package = new byte[100];
        Play(PLAYER_STATE.PLAYER_STATE_PAUSE);
        link.SendPlayerPackage(handle, ref package, out _, out int free, out int decoded);
        // While paused, the 100 bytes stay buffered: 4096 − 100 free and 0 decoded.
        Assert.Equal((4096 - 100, 0), (free, decoded));
        Play(PLAYER_STATE.PLAYER_STATE_RUN);
        link.SendPlayerPackage(handle, ref package, out PLAYER_STATE state, out free, out decoded);
        // Running adds 100 more and decodes all 200 that are buffered, which empties the buffer
        // back to 4096 free.
        Assert.Equal((PLAYER_STATE.PLAYER_STATE_RUN, 4096, 200), (state, free, decoded));
    }

    [Fact]
    public void UtilitiesReportErrorsLogAndWait()
    {
        // Handle 1 was never logged in, and the exception message is the error string for its
        // HRESULT.
        var failure = Assert.Throws<COMException>(() => link.Logout(1));
        Assert.Equal(link.GetErrorString(failure.HResult), failure.Message);

        var log = new StringWriter();
        TextWriter standardError = Console.Error;
        Console.SetError(log);
        try { link.WriteToLog("fitting started"); }
        finally { Console.SetError(standardError); }
        Assert.Equal("fitting started" + Environment.NewLine, log.ToString());

        var clock = Stopwatch.StartNew();
        link.Delay(50);
        // The check accepts 45 ms or more rather than the full 50, which leaves slack for timer
        // resolution.
        Assert.True(clock.ElapsedMilliseconds >= 45);
    }
}
