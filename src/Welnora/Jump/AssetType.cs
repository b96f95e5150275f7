/*
 * Asset kinds, where SpikeBox is pinned to 4, so no member holds 3.
 */
namespace Welnora.Jump
{
  public enum AssetType
  {
    Gem,
    Pipe,
    PipeMoving,
    /// <summary>
    /// Members after this one count up from 4, which makes QuestionChest 19.
    /// </summary>
    SpikeBox = 4,
    SpikeBoxMoving,
    Circle,
    CircleGlass,
    Cross,
    YShape,
    Square,
    SquareGlass,
    TriangleGlass,
    PipeGlass,
    PipeMovingGlass,
    Curve,
    CrossCurve,
    Dot,
    DotGlass,
    QuestionChest,
  }
}
