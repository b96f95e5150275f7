/*
 * Debug levels ordered Off, Normal, High as zero, one and two, so numeric comparisons rank them.
 */
namespace PathologicalGames
{
  public enum DEBUG_LEVELS
  {
    Off,
    Normal,
    High,
  }
}
