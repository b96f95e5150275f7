/*
 * Contract for types that expose a PropertyChanging event using the handler delegate declared
 * alongside.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public interface INotifyPropertyChanging 
  {
    event PropertyChangingEventHandler PropertyChanging;
  }
}
