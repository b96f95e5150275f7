/*
 * Request method for API calls, with Get as zero and Post as one.
 */
namespace SaltrSDK.ApiCall
{
  public enum ApiCallMethod
  {
    Get,
    Post
  }
}
