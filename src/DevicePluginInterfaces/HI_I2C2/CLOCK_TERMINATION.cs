namespace Privevex.NOAHlink.Interop.HI_I2C2
{
    /// <summary>
  /// Generated from 'HI_I2C2.CLOCK_TERMINATION'.
  /// </summary>
  public enum CLOCK_TERMINATION
  {
    /// <summary>
    /// These values cross the COM boundary as integers, so 0 and 1 must stay as they are.
    /// </summary>
    EVEN = 0,
    ODD = 1,
  }
}
