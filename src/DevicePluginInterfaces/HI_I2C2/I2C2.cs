/*
 * Declares the managed view of a COM component that drives a NOAHlink device. The I2C2 interface
 * carries a CoClass attribute, so new I2C2() creates an I2C2Class. The class's extern members have
 * no managed bodies; the runtime sends each call to the COM object. Login hands back a byte handle
 * through its ref parameter, and that same byte is the first argument of Logout and of most device
 * calls. Events come from the _II2C2Events source interface named in ComSourceInterfaces, and
 * managed code subscribes to them through _II2C2Events_Event.
 */
namespace Privevex.NOAHlink.Interop.HI_I2C2
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
  /// CoClass interface for I2C2Class: new I2C2() creates an I2C2Class.
  /// </summary>
  [ComImport,
  Guid("34028FC2-DC32-4C30-B018-7374EFECA0F1"),
  CoClass(typeof(I2C2Class))]
  public interface I2C2 : II2C2, _II2C2Events_Event
  {
  }

    /// <summary>
  /// CoClass for II2C2.
  /// </summary>
  [ComImport,
  ClassInterface(ClassInterfaceType.None),
  TypeLibType(TypeLibTypeFlags.FCanCreate),
  Guid("6B7A8712-ABC9-4935-9FFD-85B8F16C0E06"),
  ComSourceInterfaces(typeof(_II2C2Events))]
  public class I2C2Class : II2C2, I2C2, _II2C2Events_Event
  {
    /// <summary>
    /// Each extern event has no managed body; the COM interop layer handles subscribing and
    /// unsubscribing for the source interface named in ComSourceInterfaces.
    /// </summary>
    public virtual extern event _II2C2Events_OnSysErrorEventHandler OnSysError;

    public virtual extern event _II2C2Events_OnBatteryStatusEventHandler OnBatteryStatus;

    public virtual extern event _II2C2Events_OnPowerOffEventHandler OnPowerOff;

    public virtual extern event _II2C2Events_OnUserEventEventHandler OnUserEvent;

    public virtual extern event _II2C2Events_OnChannelErrorEventHandler OnChannelError;

    /// <summary>
    /// DispId values 1 through 33 fix each method's dispatch identifier, so changing one breaks the
    /// match with the COM type. Login's three ref parameters are in/out, so callers must pass
    /// initialized variables and read back P_StartAddress, EntryPointOffset and the handle after
    /// the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern void Login([In]
    MPEG_Options Option, [In]
    int Resampling, [In]
    int Override, [In]
    SIDE SIDE, [In]
    int ReuseCodeSegment, [In, Out]
    ref int P_StartAddress, [In, Out]
    ref int EntryPointOffset, [In, Out]
    ref byte hNOAHlink);

    /// <summary>
    /// Takes the handle byte by value, the same one Login returned through its ref parameter.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    public virtual extern void Logout([In]
    byte hNOAHlink);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    public virtual extern void SetupI2C([In]
    byte hNOAHlink, [In]
    byte Start, [In]
    byte LastRead, [In]
    byte Address);

    /// <summary>
    /// Data is passed by ref as an in/out array, so the COM side may replace it; callers should
    /// read Data again after the call rather than keep the old reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    public virtual extern void SendData([In]
    byte hNOAHlink, [In]
    byte EventID, [In]
    int NoOfBits, [In, Out]
    ref byte[] Data);

    /// <summary>
    /// Unlike SendData, no array is passed or returned here, only the bit count and the
    /// AppendBuffer byte.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    public virtual extern void ReceiveData([In]
    byte hNOAHlink, [In]
    byte EventID, [In]
    int NoOfBits, [In]
    byte AppendBuffer);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(6)]
    public virtual extern void EnableProgVoltage([In]
    byte hNOAHlink, [In]
    int EnablePVol);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(7)]
    public virtual extern void SetBattVoltage([In]
    byte hNOAHlink, [In]
    VBATT Voltage);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(8)]
    public virtual extern void EnableBattVoltage([In]
    byte hNOAHlink, [In]
    int EnableVBatt);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(9)]
    public virtual extern void SetOutputVoltage([In]
    byte hNOAHlink, [In]
    byte VOutput);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(10)]
    public virtual extern void SetProgVoltage([In]
    byte hNOAHlink, [In]
    byte ProgVoltage);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(11)]
    public virtual extern void SetIOSpecification([In]
    byte hNOAHlink, [In]
    IOState State, [In]
    LevelSelect LSelect, [In]
    Pull PSelect);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(12)]
    public virtual extern void SetClockSpecification([In]
    byte hNOAHlink, [In]
    PIN PIN, [In]
    CLOCK_TYPE Trans, [In]
    CLOCK_TERMINATION Termination);

    /// <summary>
    /// Both pin values come back through out parameters, so callers need not initialize them.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(13)]
    public virtual extern void GetInputDataLines([In]
    byte hNOAHlink, out byte PIN3, out byte PIN4);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(14)]
    public virtual extern void SetOutputDataLines([In]
    byte hNOAHlink, [In]
    PIN PIN, [In]
    LEVEL LEVEL);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void EnableIO([In]
    byte hNOAHlink, [In]
    int EnableIO);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void AllocateInputBuffer([In]
    byte hNOAHlink, [In]
    int NoOfWords);

    /// <summary>
    /// psaData is out only: the COM side supplies the array and the caller's variable is
    /// overwritten.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void GetInputBuffer([In]
    byte hNOAHlink, out byte[] psaData);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(18)]
    public virtual extern void SetTiming([In]
    byte hNOAHlink, [In]
    int TransTimeUnit, [In]
    int InitTransTimeOut, [In]
    int TransmitTimeout, [In]
    int RecieveTimeUnit, [In]
    int RecieveInitTimeOut, [In]
    int RecieveTimeout);

    /// <summary>
    /// ExecuteMultiCmd takes the command id as a byte while BeginMultiCmd takes an int, so an id
    /// above 255 fits only the latter.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(19)]
    public virtual extern void ExecuteMultiCmd([In]
    byte hNOAHlink, [In]
    byte MultiCmdID, out byte[] psaData);

    /// <summary>
    /// Delay, SendUserEvent, BeginMultiCmd, WriteToLog, GetErrorString and GetFreeMem take no
    /// device handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(20)]
    public virtual extern void Delay([In]
    int millisec);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(21)]
    public virtual extern void SendUserEvent([In]
    byte EventID);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(22)]
    public virtual extern void BeginMultiCmd([In]
    int MultiCmdID);

    /// <summary>
    /// Unlike BeginMultiCmd, EndMultiCmd needs the handle and returns reply bytes through an out
    /// array.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(23)]
    public virtual extern void EndMultiCmd([In]
    byte hNOAHlink, [In]
    int ExecuteAtOnce, out byte[] psaData);

    /// <summary>
    /// The result is marshaled from a BSTR into a managed string; hr is an int, so a COMException's
    /// HResult can be passed directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(24)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetErrorString([In]
    int hr);

    /// <summary>
    /// psaData goes in by ref, while the player state, free buffer words and decoded byte count
    /// come back through out parameters in the same call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(25)]
    public virtual extern void SendPlayerPackage([In]
    byte hNOAHlink, [In, Out]
    ref byte[] psaData, out PLAYER_STATE CurrentState, out int BufferFreeWords, out int BytesDecoded);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(26)]
    public virtual extern void SetPlayerProperties([In]
    byte hNOAHlink, [In]
    int VolumeLeft, [In]
    PLAYER_INPUT InputLeft, [In]
    PLAYER_OUTPUT OutputLeft, [In]
    int VolumeRight, [In]
    PLAYER_INPUT InputRight, [In]
    PLAYER_OUTPUT OutputRight, [In]
    PLAYER_STATE NewState, [In]
    int Mute);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(27)]
    public virtual extern void SendDataPointer([In]
    byte hNOAHlink, [In]
    byte EventID, [In]
    int NoOfBits, [In]
    int XMemPointer);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(28)]
    public virtual extern void DownloadAndExecuteMultiCmd([In]
    byte hNOAHlink, [In]
    byte MultiCmdID, [In]
    int MemBlockPointer, [In]
    int SizeOfMemBlock, [In, Out]
    ref byte[] Data, out byte[] ReplyData);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(29)]
    public virtual extern int AllocateMemory([In]
    byte hNOAHlink, [In]
    MemoryType MemType, [In]
    int Circular, [In]
    int DMA_Access, [In]
    int Size);

    /// <summary>
    /// The managed string is marshaled to the COM side as a BSTR.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(30)]
    public virtual extern void WriteToLog([In, MarshalAs(UnmanagedType.BStr)]
    string bstr);

    /// <summary>
    /// Transmit and receive each get their own pair of byte settings and an int timeout, plus one
    /// shared InitTimeOut.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(31)]
    public virtual extern void SetI2CTiming([In]
    byte hNOAHlink, [In]
    byte Pp_Transmit, [In]
    byte Pt_Transmit, [In]
    int TransmitTimeout, [In]
    byte Pp_Receive, [In]
    byte Pt_Receive, [In]
    int ReceiveTimeOut, [In]
    int InitTimeOut);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(32)]
    public virtual extern void DownloadMemory([In]
    byte hNOAHlink, [In]
    MemoryType MemType, [In]
    int Address, [In, Out]
    ref byte[] psaData);

    /// <summary>
    /// All seven results are out parameters, and no handle is passed.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(33)]
    public virtual extern void GetFreeMem(out int Free32WordBlocks, out int Free128WordBlocks, out int Free512WordBlocks, out int Free2048WordBlocks, out int LargestFreeXBlock, out int LargestFreeYBlock, out int LargestFreePBlock);
  }
}
