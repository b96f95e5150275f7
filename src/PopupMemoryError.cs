/*
 * A popup with one OK button, wired up in Awake, that hides it with the exit code "close".
 */
using UnityEngine;
using Welnora.Core.UI;

public class PopupMemoryError : Popup
{
    public UnityEngine.UI.Button btnOk;

    public override void Awake()
    {
        base.Awake();

        btnOk.onClick.AddListener(OnOkClick);
    }

    private void OnOkClick()
    {
        Hide("close");
    }
}
