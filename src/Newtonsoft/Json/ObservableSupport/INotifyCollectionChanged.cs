/*
 * Contract for types that raise a CollectionChanged event using the handler delegate declared
 * alongside.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public interface INotifyCollectionChanged
  {
    event NotifyCollectionChangedEventHandler CollectionChanged;
  }
}
