/*
 * Delegate that calls into a target of type T with params arguments and returns a TResult.
 */
namespace Newtonsoft.Json.Utilities
{
  internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
