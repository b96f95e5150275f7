/*
 * Delegate signature for PropertyChanging handlers, taking the sender and a
 * PropertyChangingEventArgs.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
