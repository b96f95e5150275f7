/*
 * Three ways to handle an undefined schema id, with None as the default zero value.
 */
namespace Newtonsoft.Json.Schema
{
  public enum UndefinedSchemaIdHandling
  {
    None,
    UseTypeName,
    UseAssemblyQualifiedName
  }
}
