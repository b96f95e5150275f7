/*
 * Non-generic dictionary contract that also exposes the object held in UnderlyingDictionary.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
  {
    object UnderlyingDictionary { get; }
  }
}
