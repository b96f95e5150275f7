using UnityEngine;
using Welnora.Core.UI;

/// <summary>
/// A popup that ShowHide toggles between shown and hidden, starting with show; QuitGame exits the
/// application.
/// </summary>
public class QuitPopup : Popup {

    private bool show = true;

    public void QuitGame () {
        Application.Quit ();
    }

    public void ShowHide () {

        if (show) {
            this.Show();
        }
        else {
            this.Hide("close");
        }

        show = !show;
    }
}
