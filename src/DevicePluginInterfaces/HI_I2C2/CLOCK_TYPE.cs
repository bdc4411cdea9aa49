namespace Privevex.NOAHlink.Interop.HI_I2C2
{
    /// <summary>
  /// Generated from 'HI_I2C2.CLOCK_TYPE'.
  /// </summary>
  public enum CLOCK_TYPE
  {
    /// <summary>
    /// These values cross the COM boundary as integers, so 0 and 1 must stay as they are.
    /// </summary>
    CLK_LH_TRANS = 0,
    CLK_HL_TRANS = 1,
  }
}
