/*
 * Delegate signature for handlers that receive the raising sender and an AddingNewEventArgs.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
