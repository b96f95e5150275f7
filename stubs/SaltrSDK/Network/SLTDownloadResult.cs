// Stand-in for the Saltr SDK's download result (written from its callers): the answer's text.
namespace SaltrSDK.Network
{
    public class SLTDownloadResult
    {
        public SLTDownloadResult(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
