/*
 * Sound identifiers with implicit values, from Crash at zero through CurrentHeroUnlock at 28.
 */
namespace Welnora.Jump
{
  public enum GameSound
  {
    Crash,
    InGameGemCounterCollect,
    ButtonClickPositive,
    GameOver,
    BackgroundMusic,
    Tap,
    WatchReward,
    Scroll,
    InGameGemCollect,
    ChestTransform,
    HeroUnlock,
    /// <summary>
    /// glass1 to glass6 take the values 11 to 16, and inserting a member earlier shifts every later
    /// value.
    /// </summary>
    glass1,
    glass2,
    glass3,
    glass4,
    glass5,
    glass6,
    ChestGemExplode,
    ChestOpening,
    Face1,
    Face2,
    Face3,
    Face4,
    GlassCage,
    MetalCage,
    Swoosh,
    LevelEndCounting,
    ChestRotationLong,
    CurrentHeroUnlock,
  }
}
