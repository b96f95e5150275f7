/*
 * Kinds of collection change an event can report, numbered zero to four in the order declared.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public enum NotifyCollectionChangedAction
  {
    Add,
    Remove,
    Replace,
    Move,
    Reset,
  }
}
