/*
 * Serializable base holding protected id, name and description for the item types derived from it.
 */
namespace Welnora.Core.Persistance
{
    [System.Serializable]
    public class VirtualItem
    {
        protected string id;
        protected string name;
        protected string description;
    }
}
