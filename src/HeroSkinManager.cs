/*
 * Keeps the selected hero skin and answers questions about heroes and skins. The selected SkinId
 * is loaded from PlayerPrefs in Awake, saved on every change and broadcast through
 * SkinChangedEvent. Hero unlock queries walk the order list in BallSaltr.FeatureHeroOrder and read
 * owned balances from the Soomla StoreInventory. Skin queries scan the HeroSkin goods list from
 * PurchaseController on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public class HeroSkinManager : MonoBehaviour
{
    #region Constants

    public const string GOName = "HeroSkinManager";

    #endregion

    #region Keys

    const string CurrentHeroToken = "currentHero";

    #endregion

    #region Events
    public event Action<SkinId> SkinChangedEvent = delegate { };
    #endregion

    #region Variables
    private SkinId _currentSkinId;
    #endregion

    #region Singleton

    public static HeroSkinManager Instance { get; set; }

    #endregion

    #region SystemMethods

    /// <summary>
    /// Loads the saved skin before Instance is published, so code reading CurrentSkinId through the
    /// singleton sees the restored value. A later instance replaces the earlier one as Instance.
    /// </summary>
    private void Awake()
    {
        _currentSkinId = GetSavedSkin();
        Instance = this;
    }

    #endregion

    #region Publics
    public SkinId CurrentSkinId
    {
        get { return _currentSkinId; }
    }

    public int GetPriceOfNextHeroToUnlock()
    {
        string nextHero = GetNextToUnlockHeroId();
        // When every hero is owned, the id is null and that null is passed on to GetHeroPrice.
        return BallSaltr.FeatureHeroes.GetHeroPrice(nextHero);
    }

    public string GetNextToUnlockHeroId()
    {
        // Starts at 1, so the first entry of the order list is never offered. Returns the first
        // later hero whose balance is zero or less, or null when all of them are owned.
        for (var i = 1; i < BallSaltr.FeatureHeroOrder.OrderList.Count; i++)
        {
            var heroId = BallSaltr.FeatureHeroOrder.OrderList[i];
            if (StoreInventory.GetItemBalance(heroId) <= 0)
            {
                return heroId;
            }
        }

        return null;
    }

    public string GetLastHeroId()
    {
        // Reads the final entry of the order list. An empty list makes the index -1, which throws.
        var last = BallSaltr.FeatureHeroOrder.OrderList.Count;
        return BallSaltr.FeatureHeroOrder.OrderList[last - 1];
    }


    public string GetRandomHero()
    {
        // The integer Random.Range excludes its upper bound, so any entry can be drawn, including
        // the first.
        int randomIndex = UnityEngine.Random.Range(0, BallSaltr.FeatureHeroOrder.OrderList.Count);
        return BallSaltr.FeatureHeroOrder.OrderList[randomIndex];
    }

    public bool CanAffordNextHero()
    {
        return PurchaseController.Instance.GetCurrencyBalance(Soomla.Product.CurrencyType.Gem) >= GetPriceOfNextHeroToUnlock();
    }

    public void ChangeHeroSkin(SkinId heroId)
    {
        // Saves the skin and raises SkinChangedEvent even when the id equals the current one.
        _currentSkinId = heroId;
        SaveSkin();
        SkinChangedEvent(_currentSkinId);
    }

    #endregion

    #region Privates

    void SaveSkin()
    {
        PlayerPrefs.SetInt(CurrentHeroToken, (int)_currentSkinId);
    }

    SkinId GetSavedSkin()
    {
        // With nothing saved the value is 0. Enum.ToObject does not check that the stored int
        // names a defined SkinId.
        return (SkinId)Enum.ToObject(typeof(SkinId), PlayerPrefs.GetInt(CurrentHeroToken, 0));
    }

    public List<HeroSkin> GetUnlockedSkins()
    {
        List<HeroSkin> allSkins = PurchaseController.Instance.ProductsController.GetGoodsList<HeroSkin>();
        List<HeroSkin> unlockedSkins = new List<HeroSkin>();
        foreach (var heroSkin in allSkins)
        {
            if (heroSkin.IsUnlocked)
            {
                unlockedSkins.Add(heroSkin);
            }
        }
        return unlockedSkins;
    }

    public bool IsSkinUnlocked(HeroSkin skin)
    {
        List<HeroSkin> allSkins = PurchaseController.Instance.ProductsController.GetGoodsList<HeroSkin>();
        foreach (var heroSkin in allSkins)
        {
            // Matches by SkinId, so a different HeroSkin object with the same id also counts as
            // unlocked.
            if (heroSkin.IsUnlocked && heroSkin.SkinId == skin.SkinId)
            {
                return true;
            }
        }
        return false;
    }

    public string GetSkinName(SkinId id)
    {
        List<HeroSkin> allSkins = PurchaseController.Instance.ProductsController.GetGoodsList<HeroSkin>();
        foreach (var heroSkin in allSkins)
        {
            if (heroSkin.SkinId == id)
            {
                return heroSkin.SkinName;
            }
        }
        // An id with no matching good gives an empty string, not null.
        return string.Empty;
    }
    
    #endregion
}
