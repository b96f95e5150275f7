/*
 * A serializable VirtualItem adding a protected count; InventoryData keeps lists of these.
 */
namespace Welnora.Core.Persistance
{
    [System.Serializable]
    public class VirtualGood : VirtualItem
    {
        protected int count;
    }
}
