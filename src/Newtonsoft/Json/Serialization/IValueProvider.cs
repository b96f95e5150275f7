/*
 * Contract for reading and writing one value on a target object that is supplied at each call.
 */
namespace Newtonsoft.Json.Serialization
{
  public interface IValueProvider
  {
    void SetValue(object target, object value);

    object GetValue(object target);
  }
}
