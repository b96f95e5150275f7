/// <summary>
/// Something FadeEventHandler fades: in to fadeTo, or out to transparent.
/// </summary>
public interface IFadeTarget
{
    void Fade(bool isFadeIn, float fadeTo, float duration);
    void MakeTransparent();
}
