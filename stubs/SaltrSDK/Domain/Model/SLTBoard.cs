// Stand-in for the Saltr SDK's board (written from its callers): a board of a level, by name.
namespace SaltrSDK.Domain.Model
{
    public class SLTBoard
    {
        public string Token { get; set; }
    }
}
