/*
 * Callback that receives the tracker and a newly found target and returns a bool to its caller.
 */
namespace PathologicalGames
{
  public delegate bool OnNewDetectedDelegate(TargetTracker source, Target target);
}
