/*
 * Holds two integer lists read as JSON array text from the keys RateUsStripeShowFrequency and
 * RateUsPopupShowFrequency. The getters call InitIfNotReady before returning the lists Init built.
 */
using System.Collections.Generic;
using  Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class FeatureRateUs : Feature
{
    public const string Token = "RATEUS";
    
    private const string StripeFrequencyToken = "RateUsStripeShowFrequency";
    private const string PopupFrequencyToken = "RateUsPopupShowFrequency";
    
    private List<int> _stripeFrequency;
    private List<int> _popupFrequency;
    
    public List<int> StripeFrequency
    {
        get
        {
	        InitIfNotReady();
	        return _stripeFrequency;
        }
    }
    
    public List<int> PopupFrequency
    {
        get
        {
	        InitIfNotReady();
	        return _popupFrequency;
        }
    }
    
    public static bool Validate (Dictionary<string,object> dict)
    {
        bool valid = true;
        try
        {
            JArray.Parse(dict[StripeFrequencyToken].ToString());
            JArray.Parse(dict[PopupFrequencyToken].ToString());
        }
	    catch
		{
	        valid = false;
	    }
		
	    NotifyBugsnagIfInvalid("RateUsValidationFailed", valid);
	    return valid;
    }
	
    protected override void Init()
    {
        // For example "[3,10]" becomes a list holding 3 then 10, in the array's order.
        JArray stripe = JArray.Parse(_data[StripeFrequencyToken].ToString());
        _stripeFrequency = stripe.ToObject<List<int>>();
        
        JArray popup = JArray.Parse(_data[PopupFrequencyToken].ToString());
        _popupFrequency = popup.ToObject<List<int>>();
    }
		
}
