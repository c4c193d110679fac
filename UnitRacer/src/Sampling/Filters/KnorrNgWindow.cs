/*
 * Walks an indexed sequence one position at a time and counts how many values lie within Radius of
 * the current one. The current value is flagged as an outlier when that count is below Treshold.
 * Both bounds only ever move forward, so with values in ascending order the whole walk costs
 * linear work.
 */
using System;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Sampling.Filters
{
  internal class KnorrNgWindow
  {
    /* Could be modified externally. */
    private readonly IIndexable<ulong> _data;
    private readonly ulong _radius;
    private readonly uint _treshold;

    private int _index = 0;
    private int _lowIndex = 0;
    private int _highIndex = 0;

    public ulong Current
    {
      get
      {
        ulong result = _data[_index];
        return result;
      }
    }

    public bool IsCurrentValueOutlier
    {
      // Counts the half-open range [_lowIndex, _highIndex), which includes the current value
      // itself. Example: with data 1,2,3,10, radius 2 and treshold 2, the value 10 ends up with
      // the range [3,4), a count of 1, and is flagged as an outlier.
      get
      {
        UpdateBounds();
        int count = _highIndex - _lowIndex;
        bool isOutlier = (count < Treshold);
        return isOutlier;
      }
    }

    public ulong Radius
    {
      get { return _radius; }
    }

    public uint Treshold
    {
      get { return _treshold; }
    }

    public KnorrNgWindow(IIndexable<ulong> data, ulong radius, uint treshold)
    {
      if (data == null) throw new ArgumentNullException("data");
      if (data.IsEmpty()) throw new ArgumentException("Data cannot be empty.", "data");
      _data = data;
      _radius = radius;
      _treshold = treshold;
    }

    public bool MoveNext()
    {
      if (_index < _data.Count - 1)
      {
        _index++;
        return true;
      }
      return false;
    }

    public void UpdateBounds()
    {
      // Slide low bound to a bigger value
      while (_data[_index] - _data[_lowIndex] > Radius)
      {
        _lowIndex++;
      }

      // Slide high bound to a bigger value (if possible)
      while (_highIndex < _data.Count && _data[_highIndex] - _data[_index] <= Radius)
      {
        _highIndex++;
      }
    }
  }
}
