/*
 * Public delegate that takes no parameters and returns an object.
 */
namespace Newtonsoft.Json.Utilities
{
  public delegate object D1();
}
