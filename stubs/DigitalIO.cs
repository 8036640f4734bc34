// Stand-in for the digital I/O boards' library that the SIO interface box drives (cbDConfigPort,
// cbDOut). The boards are held in memory: each records its ports' direction and last output. A
// board number that isn't installed gives BADBOARD (1); s_digitalBoards lists the installed ones.
using System.Collections.Generic;

/// <summary>One board: each port's direction (1 out, 2 in) and the last value written to it.</summary>
internal sealed class DigitalBoard
{
  internal readonly Dictionary<int, int> Directions = new Dictionary<int, int>();
  internal readonly Dictionary<int, ushort> Outputs = new Dictionary<int, ushort>();
}

internal partial class Module1
{
  internal static readonly Dictionary<int, DigitalBoard> s_digitalBoards = new Dictionary<int, DigitalBoard> { [0] = new DigitalBoard() };

  /// <summary>cbDConfigPort: sets the port's direction; 0, or BADBOARD (1).</summary>
  internal static int cbDConfigPort(int BoardNum, int PortNum, int Direction)
  {
    lock (s_digitalBoards)
    {
      if (!s_digitalBoards.TryGetValue(BoardNum, out DigitalBoard board))
        return 1;
      board.Directions[PortNum] = Direction;
      return 0;
    }
  }

  /// <summary>cbDOut: writes the value to the port; 0, or BADBOARD (1).</summary>
  internal static int cbDOut(int BoardNum, int PortNum, ushort DataValue)
  {
    lock (s_digitalBoards)
    {
      if (!s_digitalBoards.TryGetValue(BoardNum, out DigitalBoard board))
        return 1;
      board.Outputs[PortNum] = DataValue;
      return 0;
    }
  }
}
