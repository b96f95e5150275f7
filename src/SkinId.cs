/// <summary>
/// Hero ids: the names are the HEROORDER ids, the "Skins" pool prefabs and the
/// Prefabs/GameplayHeroes prefabs. 0 is the default hero; Burger, the boss, comes last.
/// </summary>
public enum SkinId
{
    Watermelon,
    Donut,
    Rugby,
    Pumpkin,
    Lemon,
    Soldier,
    Doctor,
    Panda,
    Burger,
}
