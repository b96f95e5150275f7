/// <summary>
/// Android runtime permissions, named as in android.Manifest.permission.
/// </summary>
public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE,
}
