namespace Welnora.Core.Persistance
{
    public class VirtualGood : VirtualItem
    {
        protected int count;
    }
}
