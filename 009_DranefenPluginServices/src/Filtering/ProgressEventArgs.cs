using System;

namespace Dranefen.PluginServices.Filtering
{
  /// <summary>
  /// Arguments class for information accumulation progress
  /// </summary>
  public class ProgressEventArgs : EventArgs
  {
    /// <summary>
    /// Variable contains bytes count, that has been already computed
    /// </summary>
    private Int64 _currentByte;
    /// <summary>
    /// Variable contains total bytes count, that need to be computed
    /// </summary>
    private Int64 _totalBytes;

    /// <summary>
    /// Constructor. Set fields.
    /// </summary>
    /// <param name="currentByte">Bytes count, that has been already computed</param>
    /// <param name="totalBytes">Total bytes count, that need to be computed</param>
    public ProgressEventArgs(Int64 currentByte, Int64 totalBytes)
    {
      // No range check is made here, so a current value above the total or a negative value passes
      // straight through to the percentage.
      _currentByte = currentByte;
      _totalBytes = totalBytes;
    }

    /// <summary>
    /// Function returns computing progress percents
    /// </summary>
    public float ProgressPercents
    {
      get
      {
        // Multiplying before the cast stays in Int64, so a current value above Int64.MaxValue /
        // 100 wraps around. With a zero total the float division yields NaN or Infinity rather
        // than throwing. Example: 512 of 2048 bytes gives 25.
        return (float)(_currentByte * 100) / _totalBytes;
      }
    }

    /// <summary>
    /// Property gets/sets number of bytes that need to be computed.
    /// </summary>
    public Int64 TotalBytes
    {
      get
      {
        return _totalBytes;
      }
      set
      {
        // Changing the total later alters ProgressPercents for the same current byte.
        _totalBytes = value;
      }
    }

    /// <summary>
    /// Property gets/sets current byte, that has been already computed.
    /// </summary>
    public Int64 CurrentByte
    {
      get
      {
        return _currentByte;
      }
      set
      {
        _currentByte = value;
      }
    }
  }
}
