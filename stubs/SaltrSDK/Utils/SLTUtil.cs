// Stand-in for the Saltr SDK's utilities (written from their callers).
namespace SaltrSDK.Utils
{
    public static class SLTUtil
    {
        /// <summary>The host stands in for an Android phone, whose model name is already readable.</summary>
        public static string GetHumanReadableIOSDeviceModel(string deviceModel)
        {
            return deviceModel;
        }
    }
}
