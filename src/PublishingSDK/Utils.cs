/*
 * Holds the native library name that every DllImport in PublishingSDK binds to.
 */
namespace PublishingSDK
{
	class Utils
	{
		internal const string dllname = "PublishingSDK";
	}
}
