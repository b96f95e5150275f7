/*
 * Callback that receives the tracker and a target and returns nothing.
 */
namespace PathologicalGames
{
  public delegate void OnNotDetectedDelegate(TargetTracker source, Target target);
}
