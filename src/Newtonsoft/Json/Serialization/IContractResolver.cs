/*
 * Contract that maps a CLR Type to the JsonContract the serializer uses for that type.
 */
using System;
using Newtonsoft.Json.Serialization;

namespace Newtonsoft.Json.Serialization
{
  public interface IContractResolver
  {
    JsonContract ResolveContract(Type type);
  }
}
