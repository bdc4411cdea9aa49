/*
 * Declares the managed view of a COM automation component. It has a dual interface of commands,
 * the enums their parameters use, a dispatch-only event interface, and one delegate per event for
 * subscribing. Login writes back a byte of the same type that most later commands take as their
 * first argument, so a caller gets it once and passes it along. Data crosses the boundary as byte
 * arrays, BSTR strings, and enum values that travel as plain integers.
 */
namespace Privevex.NOAHlink.Interop.HI_I2C2
{

    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FDual lets clients bind late through DispId or early through the vtable. For an imported
    /// interface the vtable slots follow the declaration order, so reordering, inserting or
    /// removing members would call the wrong native method even with unchanged DispIds. The Guid
    /// must equal the component's interface identifier for the cast to succeed.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("34028fc2-dc32-4c30-b018-7374efeca0f1")]
    [ComImport()]
    public interface II2C2
    {
        /// <summary>
        /// The three ref parameters are both sent and written back, so callers must pass
        /// initialised variables. The byte written to hNOAHlink is the type that Logout and the
        /// other commands expect.
        /// </summary>
        [DispId(1)]
        void Login([In()] MPEG_Options Option, [In()] int Resampling, [In()] int Override, [In()] SIDE SIDE, [In()] int ReuseCodeSegment, [In(), Out()] ref int P_StartAddress, [In(), Out()] ref int EntryPointOffset, [In(), Out()] ref byte hNOAHlink);
        [DispId(2)]
        void Logout([In()] byte hNOAHlink);
        [DispId(3)]
        void SetupI2C([In()] byte hNOAHlink, [In()] byte Start, [In()] byte LastRead, [In()] byte Address);
        /// <summary>
        /// Data is in/out, so the array variable may refer to a new array after the call; callers
        /// should reread it rather than keep the original reference.
        /// </summary>
        [DispId(4)]
        void SendData([In()] byte hNOAHlink, [In()] byte EventID, [In()] int NoOfBits, [In(), Out()] ref byte[] Data);
        [DispId(5)]
        void ReceiveData([In()] byte hNOAHlink, [In()] byte EventID, [In()] int NoOfBits, [In()] byte AppendBuffer);
        [DispId(6)]
        void EnableProgVoltage([In()] byte hNOAHlink, [In()] int EnablePVol);
        [DispId(7)]
        void SetBattVoltage([In()] byte hNOAHlink, [In()] VBATT Voltage);
        [DispId(8)]
        void EnableBattVoltage([In()] byte hNOAHlink, [In()] int EnableVBatt);
        [DispId(9)]
        void SetOutputVoltage([In()] byte hNOAHlink, [In()] byte VOutput);
        [DispId(10)]
        void SetProgVoltage([In()] byte hNOAHlink, [In()] byte ProgVoltage);
        [DispId(11)]
        void SetIOSpecification([In()] byte hNOAHlink, [In()] IOState State, [In()] LevelSelect LSelect, [In()] Pull PSelect);
        [DispId(12)]
        void SetClockSpecification([In()] byte hNOAHlink, [In()] PIN PIN, [In()] CLOCK_TYPE Trans, [In()] CLOCK_TERMINATION Termination);
        [DispId(13)]
        void GetInputDataLines([In()] byte hNOAHlink, out byte PIN3, out byte PIN4);
        [DispId(14)]
        void SetOutputDataLines([In()] byte hNOAHlink, [In()] PIN PIN, [In()] LEVEL LEVEL);
        [DispId(15)]
        void EnableIO([In()] byte hNOAHlink, [In()] int EnableIO);
        [DispId(16)]
        void AllocateInputBuffer([In()] byte hNOAHlink, [In()] int NoOfWords);
        /// <summary>
        /// Arrays in these signatures carry no MarshalAs, so COM interop marshals them as
        /// SAFEARRAYs by default. Out arrays are created on the component side and handed back as
        /// new managed arrays, so no buffer is preallocated.
        /// </summary>
        [DispId(17)]
        void GetInputBuffer([In()] byte hNOAHlink, out byte[] psaData);
        [DispId(18)]
        void SetTiming([In()] byte hNOAHlink, [In()] int TransTimeUnit, [In()] int InitTransTimeOut, [In()] int TransmitTimeout, [In()] int RecieveTimeUnit, [In()] int RecieveInitTimeOut, [In()] int RecieveTimeout);
        [DispId(19)]
        void ExecuteMultiCmd([In()] byte hNOAHlink, [In()] byte MultiCmdID, out byte[] psaData);
        [DispId(20)]
        void Delay([In()] int millisec);
        [DispId(21)]
        void SendUserEvent([In()] byte EventID);
        [DispId(22)]
        void BeginMultiCmd([In()] int MultiCmdID);
        [DispId(23)]
        void EndMultiCmd([In()] byte hNOAHlink, [In()] int ExecuteAtOnce, out byte[] psaData);
        /// <summary>
        /// The return value crosses as a BSTR and arrives as a managed string; hr is its only input
        /// and no handle is passed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(24)]
        string GetErrorString([In()] int hr);
        /// <summary>
        /// Besides the in/out packet, three out parameters come back, so one call yields a
        /// PLAYER_STATE value and two counts together.
        /// </summary>
        [DispId(25)]
        void SendPlayerPackage([In()] byte hNOAHlink, [In(), Out()] ref byte[] psaData, out PLAYER_STATE CurrentState, out int BufferFreeWords, out int BytesDecoded);
        [DispId(26)]
        void SetPlayerProperties([In()] byte hNOAHlink, [In()] int VolumeLeft, [In()] PLAYER_INPUT InputLeft, [In()] PLAYER_OUTPUT OutputLeft, [In()] int VolumeRight, [In()] PLAYER_INPUT InputRight, [In()] PLAYER_OUTPUT OutputRight, [In()] PLAYER_STATE NewState, [In()] int Mute);
        [DispId(27)]
        void SendDataPointer([In()] byte hNOAHlink, [In()] byte EventID, [In()] int NoOfBits, [In()] int XMemPointer);
        [DispId(28)]
        void DownloadAndExecuteMultiCmd([In()] byte hNOAHlink, [In()] byte MultiCmdID, [In()] int MemBlockPointer, [In()] int SizeOfMemBlock, [In(), Out()] ref byte[] Data, out byte[] ReplyData);
        /// <summary>
        /// Apart from GetErrorString, this is the only member that returns a value directly instead
        /// of through an out parameter.
        /// </summary>
        [DispId(29)]
        int AllocateMemory([In()] byte hNOAHlink, [In()] MemoryType MemType, [In()] int Circular, [In()] int DMA_Access, [In()] int Size);
        [DispId(30)]
        void WriteToLog([In()] [MarshalAs(UnmanagedType.BStr)] string bstr);
        [DispId(31)]
        void SetI2CTiming([In()] byte hNOAHlink, [In()] byte Pp_Transmit, [In()] byte Pt_Transmit, [In()] int TransmitTimeout, [In()] byte Pp_Receive, [In()] byte Pt_Receive, [In()] int ReceiveTimeOut, [In()] int InitTimeOut);
        [DispId(32)]
        void DownloadMemory([In()] byte hNOAHlink, [In()] MemoryType MemType, [In()] int Address, [In(), Out()] ref byte[] psaData);
        [DispId(33)]
        void GetFreeMem(out int Free32WordBlocks, out int Free128WordBlocks, out int Free512WordBlocks, out int Free2048WordBlocks, out int LargestFreeXBlock, out int LargestFreeYBlock, out int LargestFreePBlock);
    }

    /// <summary>
    /// Uses three values per pin: 0 to 2 describe pin 3 and 3 to 5 describe pin 4, in the same low,
    /// high, data-input order. For example, 4 is pin 4 at high level.
    /// </summary>
    public enum IOState
    {
        Pin3LowLevel = 0,
        Pin3HighLevel = 1,
        Pin3DataInput = 2,
        Pin4LowLevel = 3,
        Pin4HighLevel = 4,
        Pin4DataInput = 5,
    }

    public enum LEVEL
    {
        LOW_LEVEL = 0,
        HIGH_LEVEL = 1,
    }

    public enum LevelSelect
    {
        OutputVoltage = 0,
        GND = 1,
        PullUpDownResistor = 2,
        AnalogAudio = 3,
    }

    public enum MPEG_Options
    {
        MPEG_None = 0,
        MPEG_Layer2 = 1,
        MPEG_Layer3 = 2,
    }

    public enum MemoryType
    {
        P_MEMORY = 0,
        X_MEMORY = 1,
        Y_MEMORY = 2,
        Flash_MEMORY = 3,
    }

    /// <summary>
    /// Splits the 0 to 255 byte range into bands marked by First and Last members: system errors
    /// 0–63, user errors 64–127, system events 128–159, user events 160–239, self-test errors
    /// 240–254, and 255 ending the list. For example, 200 falls between UserEvent_First 160 and
    /// UserEvent_Last 239.
    /// </summary>
    public enum NOAHlinkEvents
    {
        NOAHlink_SysError_First = 0,
        NOAHlink_SysError_OutOfMemory = 1,
        NOAHlink_SysError_IllegalInstr = 2,
        NOAHlink_SysError_StackErr = 3,
        NOAHlink_SysError_RTOSErr = 4,
        NOAHlink_SysError_InternalErr = 5,
        NOAHlink_SysError_RangeErr = 6,
        NOAHlink_SysError_Last = 63,
        NOAHlink_UserError_First = 64,
        NOAHlink_UserError_Last = 127,
        /// <summary>
        /// SysEvent_First and SysEvent_Reset share 128, as do the two 240 members. ToString on such
        /// a value may give either name, and a switch cannot list both as separate case labels.
        /// </summary>
        NOAHlink_SysEvent_First = 128,
        NOAHlink_SysEvent_Reset = 128,
        NOAHlink_SysEvent_Login = 129,
        NOAHlink_SysEvent_Logout = 130,
        NOAHlink_SysEvent_Last = 159,
        NOAHlink_UserEvent_First = 160,
        NOAHlink_UserEvent_Last = 239,
        NOAHlink_SelfTestError_First = 240,
        NOAHlink_SelfTestError_RamErr = 240,
        NOAHlink_SelfTestError_FlashErr = 241,
        NOAHlink_SelfTestError_Last = 254,
        NOAHlink_Event_EndOflist = 255,
    }

    public enum PIN
    {
        PIN3 = 0,
        PIN4 = 1,
    }

    public enum PLAYER_INPUT
    {
        PLAYER_INPUT_MPEG = 0,
        PLAYER_INPUT_AUX = 1,
    }

    public enum PLAYER_OUTPUT
    {
        PLAYER_OUTPUT_ANALOG = 0,
        PLAYER_OUTPUT_DIGITAL = 1,
    }

    public enum PLAYER_STATE
    {
        PLAYER_STATE_STOP = 0,
        PLAYER_STATE_INIT = 1,
        PLAYER_STATE_PAUSE = 2,
        PLAYER_STATE_RUN = 3,
        PLAYER_STATE_STOP_WHEN_FINISHED = 4,
        PLAYER_STATE_UNDERRUN = 5,
        PLAYER_STATE_FLUSH = 6,
    }

    public enum PowerOffSource
    {
        ByPowerKeyPressed = 0,
        ByIdleTimeElapsed = 1,
        BySystemPowerOffCalled = 2,
        ByInsertedInCharger = 3,
    }

    public enum Pull
    {
        PullUpVo500 = 0,
        PullUpVo1k = 1,
        PullUpVo3k = 2,
        PullUpVo10k = 3,
        PullDownGND500 = 4,
        PullDownGND10k = 5,
        PullDownGND20 = 6,
        HighImpedance = 7,
    }

    public enum SIDE
    {
        LEFT_SIDE = 0,
        RIGHT_SIDE = 1,
    }

    public enum VBATT
    {
        VBATT_1_35 = 0,
        VBATT_2_40 = 1,
    }

    /// <summary>
    /// InterfaceIsIDispatch means the component raises each event through IDispatch::Invoke with
    /// the DispId shown. A managed sink is matched by those numbers, not by method name or order.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("55a0550e-1b4b-4da2-8bc7-34cf013046d0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
    public interface _II2C2Events
    {
        /// <summary>
        /// The enum parameter arrives as an integer, so a value outside the declared members still
        /// reaches the handler; the First/Last bands place it.
        /// </summary>
        [DispId(1)]
        void OnSysError([In()] NOAHlinkEvents NOAHlinkEvent, [In()] int Location, [In()] [MarshalAs(UnmanagedType.BStr)] string EventString);
        [DispId(2)]
        void OnBatteryStatus([In()] int BatteryLow, [In()] int ReminderMinutes, [In()] int ShowMessageBox, [In()] [MarshalAs(UnmanagedType.BStr)] string Message);
        [DispId(3)]
        void OnPowerOff([In()] PowerOffSource Source);
        [DispId(4)]
        void OnUserEvent([In()] byte SenderTask, [In()] int Param1, [In()] int Param2, [In()] int Param3, [In()] int Param4);
        [DispId(5)]
        void OnChannelError([In()] int hr, [In()] [MarshalAs(UnmanagedType.BStr)] string Message);
    }
    /// <summary>
    /// Each delegate repeats the matching event's parameters and marshalling. ComVisible(false)
    /// keeps these delegate types out of what is exported to COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void _II2C2Events_OnSysErrorEventHandler([In()] NOAHlinkEvents NOAHlinkEvent, [In()] int Location, [In()] [MarshalAs(UnmanagedType.BStr)] string EventString);
    
    [ComVisible(false)]
    public delegate void _II2C2Events_OnBatteryStatusEventHandler([In()] int BatteryLow, [In()] int ReminderMinutes, [In()] int ShowMessageBox, [In()] [MarshalAs(UnmanagedType.BStr)] string Message);
    
    [ComVisible(false)]
    public delegate void _II2C2Events_OnPowerOffEventHandler([In()] PowerOffSource Source);
    
    [ComVisible(false)]
    public delegate void _II2C2Events_OnUserEventEventHandler([In()] byte SenderTask, [In()] int Param1, [In()] int Param2, [In()] int Param3, [In()] int Param4);
    
    /// <summary>
    /// The message is marshalled as a BSTR, like the other string parameters, and this signature
    /// must stay in step with DispId 5 of the event interface.
    /// </summary>
    [ComVisible(false)]
    public delegate void _II2C2Events_OnChannelErrorEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.BStr)] string Message);
}
