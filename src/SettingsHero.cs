/*
 * Previews one hero skin on a settings slot that is labelled with heroIndex. Start sets the label
 * and caches the skin list, which Show needs. Show spawns that skin from the "Skins" pool, angles
 * it and fades it in. Hide fades it out and then despawns it.
 */
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using Soomla;
using UnityEngine;
using UnityEngine.UI;

public class SettingsHero : MonoBehaviour
{
	public int heroIndex;

	private Text _txtIndex;

	private Transform _heroMesh;
	private List<HeroSkin> _heroSkins;

	void Start()
	{
		InitComponents();
		UpdateValues();
	}

	private void InitComponents()
	{
		_txtIndex = transform.Find("Text").GetComponent<Text>();
		_heroSkins = PurchaseController.Instance.ProductsController.GetGoodsList<HeroSkin>();
	}

	void UpdateValues()
	{
		_txtIndex.text = heroIndex.ToString();
	}

	void InitHeroMesh()
	{
		// heroIndex is 1-based, so 1 picks the first skin; 0 or a value above the count throws.
		SkinId skinId = _heroSkins[heroIndex - 1].SkinId;
		string skineName = skinId.ToString();

		_heroMesh = PoolManager.Pools["Skins"].Spawn(skineName);
		_heroMesh.parent = transform;
		_heroMesh.localScale = new Vector3(110, 110, 110);
		_heroMesh.localPosition = Vector3.zero;

		switch (skinId)
		{
			case SkinId.Watermelon:
			case SkinId.Donut:
			case SkinId.Rugby:
			case SkinId.Pumpkin:
				_heroMesh.eulerAngles = new Vector3(20, -130, 20);
				break;
			default:
				_heroMesh.eulerAngles = new Vector3(-20, -40, 20);
				break;
		}

		foreach (Material m in _heroMesh.GetComponent<MeshRenderer>().materials)
		{
			m.color = new Color(m.color.r, m.color.g, m.color.b, 0);
			// The fade-in starts after a 0.2s delay.
			m.DOFade(1, 0.25f).SetDelay(0.2f);
		}
	}

	public void Show()
	{
		InitHeroMesh();
	}

	public void Hide()
	{
		Sequence seq = DOTween.Sequence();
		// The mesh is captured so that, if Show spawns a new one before the fade ends, the
		// callback despawns only the old mesh and keeps the field.
		Transform heroMesh = _heroMesh;

		foreach (Material m in _heroMesh.GetComponent<MeshRenderer>().materials)
		{
			seq.Insert(0, m.DOFade(0, 0.2f));
		}

		seq.OnComplete(() =>
		{
			PoolUtils.Despawn(heroMesh, "Skins");
			if (_heroMesh == heroMesh) _heroMesh = null;
		});

		seq.Play();
	}
}
