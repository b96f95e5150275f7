/*
 * Runs the license acceptance popup. Awake wires the four buttons and the Android back button, and
 * the three link buttons open web pages. Accepting records that the license was shown, then loads
 * either the intro scene or the level scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LicensePopup : MonoBehaviour {

	public Button btnAccept;
	public Button btnPrivacy;
	public Button btnTerms;
	public Button btnLicense;
	public QuitPopup quitPopup;

	void Awake() 
	{
		InitListners ();
	}

	void InitListners()
	{
		AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
		btnAccept.onClick.AddListener (OnBtnAcceptClick);
		btnLicense.onClick.AddListener (OnBtnLicenseClick);
		btnPrivacy.onClick.AddListener (OnBtnPrivacyClick);
		btnTerms.onClick.AddListener (OnBtnTermsClick);
	}

	void OnDestroy()
	{
		// Without this, the dispatcher would keep invoking the handler after the popup is
		// destroyed.
		AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
	}

	void OnAndroidBackButtonClick()
	{
		if (quitPopup)
			quitPopup.ShowHide ();
	}

	void OnBtnPrivacyClick()
	{
		Application.OpenURL ("https://www.publisher.example/en/pp/");
	}

	void OnBtnTermsClick()
	{
		Application.OpenURL ("https://www.publisher.example/en/tos/");

	}

	void OnBtnLicenseClick()
	{

		Application.OpenURL ("https://www.publisher.example/en/eula/");
	}
	

	void OnBtnAcceptClick()
	{
		// Detached before the scene change so the back button stops toggling the quit popup;
		// removing it again in OnDestroy does nothing.
		AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;

		// Disables input on the popup so no button reacts before the new scene replaces it.
		GetComponent<CanvasGroup> ().interactable = false;

		PlayerPrefsUtils.SetLicenseShowed ();
		// A player who has not seen the intro goes to InitScene; everyone else goes straight to
		// Level.
		if (!PlayerPrefsUtils.GetIsIntroDisplayed ()) {
			SceneManager.LoadScene ("InitScene");
		}
		else
		{
			SceneManager.LoadScene ("Level");
		}
	}
}
