/*
 * Callback that receives the tracker and a TargetList, meant for use after sorting.
 */
namespace PathologicalGames
{
  public delegate void OnPostSortDelegate(TargetTracker source, TargetList targets);
}
