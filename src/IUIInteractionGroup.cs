/// <summary>
/// A set of controls that a popup switches off while it animates and back on once it is shown.
/// </summary>
public interface IUIInteractionGroup
{
    void EnableInteractables();
    void DisableInteractables();
}
