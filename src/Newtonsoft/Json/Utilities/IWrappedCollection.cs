/*
 * Non-generic list contract that also exposes the object held in UnderlyingCollection.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedCollection : IList, ICollection, IEnumerable
  {
    object UnderlyingCollection { get; }
  }
}
