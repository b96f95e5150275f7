/*
 * Non-generic list contract that also exposes the object held in UnderlyingList.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedList : IList, ICollection, IEnumerable
  {
    object UnderlyingList { get; }
  }
}
