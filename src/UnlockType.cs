/// <summary>
/// How a hero is unlocked: with gems, by liking or following a page, or free from the start.
/// </summary>
public enum UnlockType
{
    Buy,
    Like,
    Follow,
    Free,
}
