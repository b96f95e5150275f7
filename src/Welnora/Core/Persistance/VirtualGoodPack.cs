/*
 * A VirtualItem naming a good by goodId with a pack size.
 */
namespace Welnora.Core.Persistance
{
    public class VirtualGoodPack : VirtualItem
    {
        protected string goodId;
        protected int packSize;
    }
}
