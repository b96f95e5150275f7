namespace Spine
{
  /// <summary>
  /// Contract for objects that offer a single parameterless Update method.
  /// </summary>
  public interface IUpdatable
  {
    void Update();
  }
}
