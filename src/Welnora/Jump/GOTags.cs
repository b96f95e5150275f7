/*
 * String constants used as tags, where each value equals its member name.
 */
namespace Welnora.Jump
{
  public static class GOTags
  {
    /// <summary>
    /// These values are const, so compiled callers hold copies of them and must be rebuilt when a
    /// value changes.
    /// </summary>
    public const string Obstacle = "Obstacle";
    public const string Glass = "Glass";
    public const string LeftWall = "LeftWall";
    public const string RightWall = "RightWall";
    public const string BottomObstacle = "BottomObstacle";
    public const string ObstacleCheckLine = "ObstacleCheckLine";
    public const string Ball = "Ball";
    public const string Spike = "Spike";
    public const string Line = "Line";
    public const string Gem = "Gem";
    public const string Chest = "Chest";
  }
}
