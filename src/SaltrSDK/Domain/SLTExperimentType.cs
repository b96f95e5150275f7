/*
 * Experiment kinds, where Feature is zero and Level is one.
 */
namespace SaltrSDK.Domain
{
  public enum SLTExperimentType
  {
    Feature,
    Level
  }
}
