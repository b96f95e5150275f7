/*
 * Drives one popup with an OK button through its show and hide clips. It checks the status values,
 * when the button accepts input, and when HideEndEvent fires.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Welnora.Core.UI;
using Xunit;

namespace Game.Tests.Core
{
    public class PopupTests : GameTest
    {
        [Fact]
        public void PopupShowsAfterItsClipAndHidesWithItsExitCode()
        {
            var popup = Engine.Build(() =>
            {
                var canvas = SceneKit.Ui("UI", null);
                var p = SceneKit.Popup<Popup>("PopupTest", canvas.transform);
                SceneKit.Button("BtnOk", p.transform);
                return p;
            });
            var button = popup.transform.Find("BtnOk").GetComponent<UnityEngine.UI.Button>();
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal(Popup.StatusHidden, popup.Status);

            popup.Show();
            Engine.Run(SceneKit.ShowLength / 2);
            Assert.Equal(Popup.StatusShowing, popup.Status);
            // While the show clip plays, the status is Showing and the button does not respond; it
            // becomes interactable only once the status is Shown.
            Assert.False(button.IsInteractable());

            Engine.Run(SceneKit.ShowLength);
            Assert.Equal(Popup.StatusShown, popup.Status);
            Assert.True(button.IsInteractable());

            var exits = new List<string>();
            // Records whether the object is still active when the event fires. "start:active"
            // shows that the event is raised before the popup deactivates itself.
            popup.HideEndEvent += code => exits.Add(code + (popup.gameObject.activeSelf ? ":active" : ":inactive"));
            popup.Hide("start");
            Assert.False(button.IsInteractable());
            Engine.Run(SceneKit.HideLength + 0.1f);

            Assert.Equal(new[] { "start:active" }, exits);
            Assert.Equal(Popup.StatusHidden, popup.Status);
            Assert.False(popup.gameObject.activeSelf);

            // Calling Show from inside HideEndEvent brings the popup back: after the hide and a
            // full show, it is Shown and active again.
            popup.HideEndEvent += code => { if (code == "again") popup.Show(); };
            popup.Show();
            Engine.Run(SceneKit.ShowLength + 0.1f);
            popup.Hide("again");
            Engine.Run(SceneKit.HideLength + SceneKit.ShowLength + 0.2f);
            Assert.Equal(Popup.StatusShown, popup.Status);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }
    }
}
