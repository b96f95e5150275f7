/*
 * Keeps the hero data dictionary keyed by hero name, each value being a nested dictionary of that
 * hero's fields such as Price, Like, Follow or Name. Init takes _data as it is, and heroesInfo
 * calls InitIfNotReady before returning it.
 */
using System.Collections.Generic;

public class FeatureHeroInfo : Feature
{
    public const string Token = "HEROINFO";
    public const string LikeToken = "Like";
    public const string FollowToken = "Follow";
    public const string NameToken = "Name";
    
    private Dictionary<string, object> _heroesInfo;
    /// <summary>
    /// A name that is not present, or a hero without a Price, yields a price of 0.
    /// </summary>
    public int GetHeroPrice (string name)
    {
        // Goes through heroesInfo so initialisation happens before _heroesInfo is read below; for
        // example {"Price": "250"} gives 250.
        if (heroesInfo.ContainsKey(name))
        {
            Dictionary<string, object> heroDict = (Dictionary<string, object>)_heroesInfo[name];
            return heroDict.ContainsKey("Price") ? int.Parse(heroDict["Price"].ToString()) : 0;
        }
        
        return 0;
    }	
       
    public Dictionary<string, object> heroesInfo
    {
        get
        {
            InitIfNotReady();
            return _heroesInfo;
        }
    }
	
    protected override void Init()
    {
        _heroesInfo = _data;
    }
	
    public static bool Validate (Dictionary<string, object> heroes)
    {
        bool valid = true;
	    try
	    {
	        // An empty dictionary fails, and a null one throws on Keys and fails through the
	        // catch.
	        if(heroes.Keys.Count == 0)
	        {
	            valid = false;
	        }
	    }
	    catch
		{
	        valid = false;
	    }
		
	    NotifyBugsnagIfInvalid("HeroesSettingsValidationFailed", valid);
	        return valid;
    }
}
