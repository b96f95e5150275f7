/*
 * Choices for how DateTime values are handled on conversion, with implicit values zero to three.
 */
namespace Newtonsoft.Json.Converters
{
  public enum JsonDateTimeSerializationMode
  {
    Local,
    Utc,
    Unspecified,
    RoundtripKind,
  }
}
