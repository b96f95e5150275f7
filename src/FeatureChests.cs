/*
 * Picks a chest type at random by appear rates and rolls a gem reward for a given chest, reading
 * nested per-chest dictionaries from the feature data. Init lays the large, rare and superRare
 * appear rates end to end as ranges. The ChestTokenBasedOnAppearRate getter maps a random draw
 * onto those ranges.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class FeatureChests : Feature
{
  public const string Token = "CHESTS";
  public const string CommonChestToken = "common";
  public const string LargeChestToken = "large";
  public const string RareChestToken = "rare";
  public const string SuperRareChestToken = "superRare";
  public const string GemRangeStartToken = "gemRangeStart";
  public const string GemRangeEndToken = "gemRangeEnd";
  public const string AppearRateToken = "appearRate";
  private Dictionary<string, Vector2> _chestTokenToAppearRate;

  public string ChestTokenBasedOnAppearRate
  {
    get
    {
      InitIfNotReady();
      // Integer Random.Range excludes its maximum, so this draws 1 to 99. With rates 20, 10 and 5
      // the ranges are (0,20], (20,30] and (30,35]. A draw of 25 returns rare, and a draw above 35
      // matches none and returns null. The ranges never overlap, so dictionary order does not
      // change the result.
      var randomNumber = Random.Range(1, 100);
      foreach (var chestTokenToAppearRate in _chestTokenToAppearRate)
      {
        var rate = chestTokenToAppearRate.Value;
        if (randomNumber > rate.x && randomNumber <= rate.y)
        {
          return chestTokenToAppearRate.Key;
        }
      }
      return null;
    }
  }

  public int GetRewardBasedOnRange(string chestToken)
  {
    var range = GetGemRange(chestToken);
    // The maximum is exclusive here too, so a range of 10 to 20 yields 10 to 19. This reads _data
    // directly and does not call InitIfNotReady.
    return Random.Range((int)range.x, (int)range.y);
  }

  private Vector2 GetGemRange(string chestToken)
  {
    var chestData = (Dictionary<string, object>)_data[chestToken];
    var startRange = int.Parse(chestData[GemRangeStartToken].ToString());
    var endRange = int.Parse(chestData[GemRangeEndToken].ToString());
    return new Vector2(startRange, endRange);
  }

  private int GetAppearRate(string chestToken)
  {
    var chestData = (Dictionary<string, object>)_data[chestToken];
    return int.Parse(chestData[AppearRateToken].ToString());
  }

  protected override void Init()
  {
    _chestTokenToAppearRate = new Dictionary<string, Vector2>();
    // Only these three chests get ranges, so the getter returns only one of these tokens or null.
    var chestTokens = new List<string>() { LargeChestToken, RareChestToken, SuperRareChestToken };
    var startRange = 0;
    foreach (var chestToken in chestTokens)
    {
      var rate = GetAppearRate(chestToken);
      _chestTokenToAppearRate.Add(chestToken, new Vector2(startRange, startRange + rate));
      startRange += rate;
    }
  }

  public static bool Validate(Dictionary<string, object> commonSettings)
  {
    var isValid = true;
    try
    {

    }
    catch
    {
      isValid = false;
    }

    NotifyBugsnagIfInvalid("FeatureChest", isValid);

    return isValid;
  }
}
