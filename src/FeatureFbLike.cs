/*
 * Reads a list of integers, stored as a JSON array string, and an integer reward from the feature
 * data. Both are parsed on the first access after Update. Validate tries the same parses and
 * reports a failure through Bugsnag.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class FeatureFbLike : Feature
{
  public const string Token = "FBLIKE";
  private const string StripeFrequencyToken = "FBLikeStripeShowFrequency";
  private const string StripeRewardToken = "FBLikeStripeReward";

  private List<int> _stripeFrequency;
  private int _stripeReward;

  public List<int> StripeFrequency
  {
    get
    {
      InitIfNotReady();
      return _stripeFrequency;
    }
  }

  public int StripeReward
  {
    get {
      InitIfNotReady();
      return _stripeReward;
    }
  }

  public static bool Validate(Dictionary<string, object> dict)
  {
    var isValid = true;
    try
    {
      // Fails if either key is missing, if the frequency value is not a JSON array or if the
      // reward is not an integer.
      JArray.Parse(dict[StripeFrequencyToken].ToString());
      int.Parse(dict[StripeRewardToken].ToString());
    }
    catch
    {
      isValid = false;
    }

    NotifyBugsnagIfInvalid("FBLikeValidationFailed", isValid);

    return isValid;
  }

  protected override void Init()
  {
    var frequencies = JArray.Parse(_data[StripeFrequencyToken].ToString());
    // ToObject converts each array element to int and throws on an element that cannot convert.
    _stripeFrequency = frequencies.ToObject<List<int>>();

    _stripeReward = int.Parse(_data[StripeRewardToken].ToString());
  }
}
