/*
 * Callback that receives only the tracker whose targets changed.
 */
namespace PathologicalGames
{
  public delegate void OnTargetsChangedDelegate(TargetTracker source);
}
