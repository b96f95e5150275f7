/*
 * Holds the hero order, parsed from the JSON array text stored under Order into a list of names,
 * so ["A","B"] becomes a two-item list. Validate runs the same parse and conversion, so data it
 * accepts passes these steps in Init.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class FeatureHeroOrder : Feature
{
    public const string Token = "HEROORDER";
    public const string ArrayToken = "Order";
    
    private List<string> _orderList;

    public List<string> OrderList
    {
        get
        {
            InitIfNotReady();
            return _orderList;
        }
    }
	
    public static bool Validate (Dictionary<string,object> heroOrderDict)
    {
        bool valid = true;
	    try
	    {
            JArray array = JArray.Parse(heroOrderDict[ArrayToken].ToString());
            array.ToObject<List<string>>();
	    }
	    catch
		{
	        valid = false;
	    }
		
	    NotifyBugsnagIfInvalid("HeroOrderValidationFailed", valid);
	    return valid;
    }
	
    protected override void Init()
    {
        JArray array = JArray.Parse(_data[ArrayToken].ToString());
        _orderList = array.ToObject<List<string>>();
    }
}
