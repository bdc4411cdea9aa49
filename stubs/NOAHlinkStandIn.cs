// A stand-in for the NOAHlink device and its HI_I2C2 COM server, which run only on Windows with the NOAHlink
// drivers. It is handed in where `new I2C2()` would give the COM object: a plain model of the box (log-in per side,
// a hearing instrument of 256-byte register memories per I2C address, data lines, multi commands, memory, player)
// and of its COM connection point, so that every call and event runs through the interop's own types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using Privevex.NOAHlink.Interop.HI_I2C2;

namespace Privevex.NOAHlink.Stubs;

public class NOAHlinkStandIn : I2C2, IConnectionPointContainer, IConnectionPoint
{
    public const int E_NOT_LOGGED_IN = unchecked((int)0x80040201);
    public const int E_SIDE_IN_USE = unchecked((int)0x80040202);
    public const int E_NO_ACKNOWLEDGE = unchecked((int)0x80040203);
    public const int E_INPUT_BUFFER_FULL = unchecked((int)0x80040204);
    public const int E_UNKNOWN_MULTICMD = unchecked((int)0x80040205);
    public const int E_OUT_OF_MEMORY = unchecked((int)0x80040206);
    public const int E_BAD_ADDRESS = unchecked((int)0x80040207);
    public const int E_PLAYER_BUFFER_FULL = unchecked((int)0x80040208);

    private static readonly Dictionary<int, string> Errors = new()
    {
        [E_NOT_LOGGED_IN] = "The handle is not logged in",
        [E_SIDE_IN_USE] = "The side is logged in already",
        [E_NO_ACKNOWLEDGE] = "The instrument gave no acknowledge",
        [E_INPUT_BUFFER_FULL] = "The input buffer is full",
        [E_UNKNOWN_MULTICMD] = "Unknown multi command",
        [E_OUT_OF_MEMORY] = "Out of memory",
        [E_BAD_ADDRESS] = "Address outside the memory",
        [E_PLAYER_BUFFER_FULL] = "The player buffer is full",
    };

    private const int MemoryWords = 8192, PlayerWords = 4096;

    private class Side
    {
        public bool LoggedIn, Battery, IO;
        public byte Address, Pointer;
        public readonly Dictionary<byte, byte[]> Registers = new();
        public readonly List<byte> Input = new();
        public int InputWords;
        public readonly byte[] Lines = new byte[2];
        public byte[] Memory => Registers.TryGetValue(Address, out byte[] r) ? r : Registers[Address] = new byte[256];
    }

    private readonly Side[] sides = { new(), new() };
    private readonly byte[][] memory = Enumerable.Range(0, 4).Select(_ => new byte[MemoryWords]).ToArray();
    private readonly int[] memoryUsed = new int[4];
    private readonly Dictionary<int, List<Action>> multiCmds = new();
    private int? recording;
    private PLAYER_STATE playerState;
    private int playerBuffered, playerDecoded;
    private readonly Dictionary<int, _II2C2Events> sinks = new();
    private int lastCookie;
    private _II2C2Events_Event provider;

    // What the device reports by itself.
    public void PowerOff(PowerOffSource source) => Raise(s => s.OnPowerOff(source));
    public void BatteryStatus(int batteryLow, int reminderMinutes, string message) =>
        Raise(s => s.OnBatteryStatus(batteryLow, reminderMinutes, 0, message));
    public void ChannelError(int hr) => Raise(s => s.OnChannelError(hr, GetErrorString(hr)));

    public string GetErrorString(int hr) =>
        Errors.TryGetValue(hr, out string text) ? text : $"Unknown error 0x{hr:X8}";

    private void Fail(int hr) => throw new COMException(GetErrorString(hr), hr);

    private Side LoggedIn(byte hNOAHlink)
    {
        if (hNOAHlink < 1 || hNOAHlink > 2 || !sides[hNOAHlink - 1].LoggedIn) Fail(E_NOT_LOGGED_IN);
        return sides[hNOAHlink - 1];
    }

    private Side Instrument(byte hNOAHlink)
    {
        Side side = LoggedIn(hNOAHlink);
        if (!side.Battery) Fail(E_NO_ACKNOWLEDGE);
        return side;
    }

    private bool Record(Action call)
    {
        if (recording == null) return false;
        multiCmds[recording.Value].Add(call);
        return true;
    }

    public void Login(MPEG_Options Option, int Resampling, int Override, SIDE SIDE, int ReuseCodeSegment,
        ref int P_StartAddress, ref int EntryPointOffset, ref byte hNOAHlink)
    {
        Side side = sides[(int)SIDE];
        if (side.LoggedIn && Override == 0) Fail(E_SIDE_IN_USE);
        side.LoggedIn = true;
        hNOAHlink = (byte)((int)SIDE + 1);
    }

    public void Logout(byte hNOAHlink) => LoggedIn(hNOAHlink).LoggedIn = false;

    public void SetupI2C(byte hNOAHlink, byte Start, byte LastRead, byte Address)
    {
        if (Record(() => SetupI2C(hNOAHlink, Start, LastRead, Address))) return;
        LoggedIn(hNOAHlink).Address = Address;
    }

    public void SendData(byte hNOAHlink, byte EventID, int NoOfBits, ref byte[] Data)
    {
        byte[] data = (byte[])Data.Clone();
        if (Record(() => SendData(hNOAHlink, EventID, NoOfBits, ref data))) return;
        Side side = Instrument(hNOAHlink);
        if (NoOfBits >= 8) side.Pointer = data[0];
        for (int i = 1; i < NoOfBits / 8; i++) side.Memory[side.Pointer++] = data[i];
    }

    public void ReceiveData(byte hNOAHlink, byte EventID, int NoOfBits, byte AppendBuffer)
    {
        if (Record(() => ReceiveData(hNOAHlink, EventID, NoOfBits, AppendBuffer))) return;
        Side side = Instrument(hNOAHlink);
        if (AppendBuffer == 0) side.Input.Clear();
        for (int i = 0; i < NoOfBits / 8; i++)
        {
            if (side.Input.Count >= side.InputWords) Fail(E_INPUT_BUFFER_FULL);
            side.Input.Add(side.Memory[side.Pointer++]);
        }
    }

    public void EnableProgVoltage(byte hNOAHlink, int EnablePVol) => LoggedIn(hNOAHlink);
    public void SetBattVoltage(byte hNOAHlink, VBATT Voltage) => LoggedIn(hNOAHlink);
    public void SetOutputVoltage(byte hNOAHlink, byte VOutput) => LoggedIn(hNOAHlink);
    public void SetProgVoltage(byte hNOAHlink, byte ProgVoltage) => LoggedIn(hNOAHlink);
    public void SetClockSpecification(byte hNOAHlink, PIN PIN, CLOCK_TYPE Trans, CLOCK_TERMINATION Termination) =>
        LoggedIn(hNOAHlink);
    public void SetTiming(byte hNOAHlink, int TransTimeUnit, int InitTransTimeOut, int TransmitTimeout,
        int RecieveTimeUnit, int RecieveInitTimeOut, int RecieveTimeout) => LoggedIn(hNOAHlink);
    public void SetI2CTiming(byte hNOAHlink, byte Pp_Transmit, byte Pt_Transmit, int TransmitTimeout,
        byte Pp_Receive, byte Pt_Receive, int ReceiveTimeOut, int InitTimeOut) => LoggedIn(hNOAHlink);

    public void EnableBattVoltage(byte hNOAHlink, int EnableVBatt)
    {
        if (Record(() => EnableBattVoltage(hNOAHlink, EnableVBatt))) return;
        LoggedIn(hNOAHlink).Battery = EnableVBatt != 0;
    }

    public void EnableIO(byte hNOAHlink, int EnableIO)
    {
        if (Record(() => this.EnableIO(hNOAHlink, EnableIO))) return;
        LoggedIn(hNOAHlink).IO = EnableIO != 0;
    }

    public void SetOutputDataLines(byte hNOAHlink, PIN PIN, LEVEL LEVEL)
    {
        if (Record(() => SetOutputDataLines(hNOAHlink, PIN, LEVEL))) return;
        Side side = LoggedIn(hNOAHlink);
        if (side.IO) side.Lines[(int)PIN] = (byte)LEVEL;
    }

    public void SetIOSpecification(byte hNOAHlink, IOState State, LevelSelect LSelect, Pull PSelect)
    {
        Side side = LoggedIn(hNOAHlink);
        // PinNLowLevel, PinNHighLevel, PinNDataInput: three states a pin.
        if (side.IO && (int)State % 3 < 2) side.Lines[(int)State / 3] = (byte)((int)State % 3);
    }

    public void GetInputDataLines(byte hNOAHlink, out byte PIN3, out byte PIN4)
    {
        Side side = LoggedIn(hNOAHlink);
        PIN3 = side.Lines[0];
        PIN4 = side.Lines[1];
    }

    public void AllocateInputBuffer(byte hNOAHlink, int NoOfWords)
    {
        Side side = LoggedIn(hNOAHlink);
        side.InputWords = NoOfWords;
        side.Input.Clear();
    }

    public void GetInputBuffer(byte hNOAHlink, out byte[] psaData) => psaData = LoggedIn(hNOAHlink).Input.ToArray();

    public void BeginMultiCmd(int MultiCmdID)
    {
        recording = MultiCmdID;
        multiCmds[MultiCmdID] = new List<Action>();
    }

    public void EndMultiCmd(byte hNOAHlink, int ExecuteAtOnce, out byte[] psaData)
    {
        LoggedIn(hNOAHlink);
        int id = recording ?? -1;
        recording = null;
        psaData = ExecuteAtOnce != 0 ? Run(hNOAHlink, id) : Array.Empty<byte>();
    }

    public void ExecuteMultiCmd(byte hNOAHlink, byte MultiCmdID, out byte[] psaData) => psaData = Run(hNOAHlink, MultiCmdID);

    public void DownloadAndExecuteMultiCmd(byte hNOAHlink, byte MultiCmdID, int MemBlockPointer, int SizeOfMemBlock,
        ref byte[] Data, out byte[] ReplyData)
    {
        LoggedIn(hNOAHlink);
        Write(MemoryType.X_MEMORY, MemBlockPointer, Data, SizeOfMemBlock);
        ReplyData = Run(hNOAHlink, MultiCmdID);
    }

    private byte[] Run(byte hNOAHlink, int id)
    {
        Side side = LoggedIn(hNOAHlink);
        if (!multiCmds.TryGetValue(id, out List<Action> calls)) Fail(E_UNKNOWN_MULTICMD);
        side.Input.Clear();
        calls.ForEach(call => call());
        return side.Input.ToArray();
    }

    public int AllocateMemory(byte hNOAHlink, MemoryType MemType, int Circular, int DMA_Access, int Size)
    {
        LoggedIn(hNOAHlink);
        int address = memoryUsed[(int)MemType];
        if (address + Size > MemoryWords)
        {
            Raise(s => s.OnSysError(NOAHlinkEvents.NOAHlink_SysError_OutOfMemory, 0, GetErrorString(E_OUT_OF_MEMORY)));
            Fail(E_OUT_OF_MEMORY);
        }
        memoryUsed[(int)MemType] += Size;
        return address;
    }

    public void DownloadMemory(byte hNOAHlink, MemoryType MemType, int Address, ref byte[] psaData)
    {
        LoggedIn(hNOAHlink);
        Write(MemType, Address, psaData, psaData.Length);
    }

    private void InMemory(int address, int count)
    {
        if (address < 0 || address + count > MemoryWords) Fail(E_BAD_ADDRESS);
    }

    private void Write(MemoryType type, int address, byte[] data, int count)
    {
        InMemory(address, count);
        Array.Copy(data, 0, memory[(int)type], address, count);
    }

    public void SendDataPointer(byte hNOAHlink, byte EventID, int NoOfBits, int XMemPointer)
    {
        if (Record(() => SendDataPointer(hNOAHlink, EventID, NoOfBits, XMemPointer))) return;
        InMemory(XMemPointer, NoOfBits / 8);
        byte[] data = memory[(int)MemoryType.X_MEMORY][XMemPointer..(XMemPointer + NoOfBits / 8)];
        SendData(hNOAHlink, EventID, NoOfBits, ref data);
    }

    public void GetFreeMem(out int Free32WordBlocks, out int Free128WordBlocks, out int Free512WordBlocks,
        out int Free2048WordBlocks, out int LargestFreeXBlock, out int LargestFreeYBlock, out int LargestFreePBlock)
    {
        LargestFreeXBlock = MemoryWords - memoryUsed[(int)MemoryType.X_MEMORY];
        LargestFreeYBlock = MemoryWords - memoryUsed[(int)MemoryType.Y_MEMORY];
        LargestFreePBlock = MemoryWords - memoryUsed[(int)MemoryType.P_MEMORY];
        Free32WordBlocks = LargestFreeXBlock / 32;
        Free128WordBlocks = LargestFreeXBlock / 128;
        Free512WordBlocks = LargestFreeXBlock / 512;
        Free2048WordBlocks = LargestFreeXBlock / 2048;
    }

    public void SetPlayerProperties(byte hNOAHlink, int VolumeLeft, PLAYER_INPUT InputLeft, PLAYER_OUTPUT OutputLeft,
        int VolumeRight, PLAYER_INPUT InputRight, PLAYER_OUTPUT OutputRight, PLAYER_STATE NewState, int Mute)
    {
        LoggedIn(hNOAHlink);
        playerState = NewState;
        if (NewState == PLAYER_STATE.PLAYER_STATE_STOP || NewState == PLAYER_STATE.PLAYER_STATE_FLUSH) playerBuffered = 0;
    }

    public void SendPlayerPackage(byte hNOAHlink, ref byte[] psaData, out PLAYER_STATE CurrentState,
        out int BufferFreeWords, out int BytesDecoded)
    {
        LoggedIn(hNOAHlink);
        if (playerBuffered + psaData.Length > PlayerWords) Fail(E_PLAYER_BUFFER_FULL);
        playerBuffered += psaData.Length;
        if (playerState == PLAYER_STATE.PLAYER_STATE_RUN)
        {
            playerDecoded += playerBuffered;
            playerBuffered = 0;
        }
        CurrentState = playerState;
        BufferFreeWords = PlayerWords - playerBuffered;
        BytesDecoded = playerDecoded;
    }

    public void SendUserEvent(byte EventID) => Raise(s => s.OnUserEvent(EventID, 0, 0, 0, 0));
    public void Delay(int millisec) => Thread.Sleep(millisec);
    public void WriteToLog(string bstr) => Console.Error.WriteLine(bstr);

    // The runtime's part for a COM object: events go to the provider that _II2C2Events_Event names.
    private _II2C2Events_Event Provider => provider ??= (_II2C2Events_Event)Activator.CreateInstance(
        typeof(_II2C2Events_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider, this);

    public event _II2C2Events_OnSysErrorEventHandler OnSysError
    {
        add => Provider.OnSysError += value;
        remove => Provider.OnSysError -= value;
    }

    public event _II2C2Events_OnBatteryStatusEventHandler OnBatteryStatus
    {
        add => Provider.OnBatteryStatus += value;
        remove => Provider.OnBatteryStatus -= value;
    }

    public event _II2C2Events_OnPowerOffEventHandler OnPowerOff
    {
        add => Provider.OnPowerOff += value;
        remove => Provider.OnPowerOff -= value;
    }

    public event _II2C2Events_OnUserEventEventHandler OnUserEvent
    {
        add => Provider.OnUserEvent += value;
        remove => Provider.OnUserEvent -= value;
    }

    public event _II2C2Events_OnChannelErrorEventHandler OnChannelError
    {
        add => Provider.OnChannelError += value;
        remove => Provider.OnChannelError -= value;
    }

    private void Raise(Action<_II2C2Events> raise) => sinks.Values.ToList().ForEach(raise);

    /// <summary>
    /// In this stub an unknown interface id gives a null connection point. A COM container fails
    /// the call with CONNECT_E_NOCONNECTION instead, and .NET interop turns that into a
    /// COMException.
    /// </summary>
    public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) =>
        ppCP = riid == typeof(_II2C2Events).GUID ? this : null;

    /// <summary>
    /// A sink that lacks _II2C2Events makes this cast throw InvalidCastException. COM Advise fails
    /// such a sink with CONNECT_E_CANNOTCONNECT.
    /// </summary>
    public void Advise(object pUnkSink, out int pdwCookie) => sinks[pdwCookie = ++lastCookie] = (_II2C2Events)pUnkSink;
    public void Unadvise(int dwCookie) => sinks.Remove(dwCookie);
    public void GetConnectionInterface(out Guid pIID) => pIID = typeof(_II2C2Events).GUID;
    public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = this;
    /// <summary>
    /// This stub throws NotImplementedException here, where a COM connection point container
    /// returns an enumerator of its connection points.
    /// </summary>
    public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotImplementedException();
    public void EnumConnections(out IEnumConnections ppEnum) => throw new NotImplementedException();
}
