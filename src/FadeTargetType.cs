/// <summary>
/// The renderer FadeEventHandler fades; AutoDetect picks the one the object has.
/// </summary>
public enum FadeTargetType
{
    SpriteRenderer,
    MeshRenderer,
    UIImage,
    AutoDetect,
}
