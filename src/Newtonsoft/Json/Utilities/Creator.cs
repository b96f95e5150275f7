/*
 * Parameterless delegate that produces a value of type T for its caller.
 */
namespace Newtonsoft.Json.Utilities
{
  internal delegate T Creator<T>();
}
