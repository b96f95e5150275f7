namespace Spine.Unity
{
  public interface ISkeletonComponent
  {
    /// <summary>
    /// Exposes both the data asset and the live Skeleton, each read-only.
    /// </summary>
    SkeletonDataAsset SkeletonDataAsset { get; }

    Skeleton Skeleton { get; }
  }
}
