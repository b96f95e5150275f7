/*
 * Reads two integer settings from the feature data under the keys GemReward and PageFrequency; the
 * getters call InitIfNotReady before returning the values Init parsed.
 */
using System.Collections.Generic;

public class FeatureGiftSchedule : Feature
{
    public const string Token = "GemPrize";
    private const string RewardToken = "GemReward";
    private const string PageFrequencyToken = "PageFrequency";
    
    private int _reward;
    private int _pageFrequency;
    
    /// <summary>
    /// Runs the same int.Parse calls as Init, so a missing key or non-integer text makes the result
    /// false instead of letting Init throw later.
    /// </summary>
    public static bool Validate (Dictionary<string,object> dict)
    {
        bool valid = true;
	    try
	    {
	        int.Parse(dict[RewardToken].ToString());
	        int.Parse(dict[PageFrequencyToken].ToString());
	    }
	    catch
		{
	        valid = false;
	    }
		
	    NotifyBugsnagIfInvalid("GiftScheduleValidationFailed", valid);
	    return valid;
    }
	
    protected override void Init()
    {
	    _reward = int.Parse(_data[RewardToken].ToString());
        _pageFrequency = int.Parse(_data[PageFrequencyToken].ToString());
    }

    public int Reward 
    {
	    get
	    {
	        InitIfNotReady();
	        return _reward;
	    }
    }
    
    public int PageFrequency 
    {
	    get
	    {
	        InitIfNotReady();
	        return _pageFrequency;
	    }
    }
}
