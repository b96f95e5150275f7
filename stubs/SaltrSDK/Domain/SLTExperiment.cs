// Stand-in for the Saltr SDK's experiment (written from its callers): an A/B test the app data
// puts this device in, and the partition it got.
namespace SaltrSDK.Domain
{
    public class SLTExperiment
    {
        public string Token { get; set; }
        public string Partition { get; set; }
    }
}
