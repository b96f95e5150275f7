/*
 * Checks PopupController's sequence navigation with three plain popups. Popups registers their
 * IDs, and Sequences adds an "intro" sequence that maps exit codes to the next popup. The next
 * helper lets the shown popup finish appearing, hides it with an exit code and waits for the hide.
 * It then reports which popups are active as letters.
 */
using System;
using Host;
using UnityEngine;
using Welnora.Core.UI;
using Xunit;

namespace Game.Tests.Core
{
    public class PopupSequenceTests : GameTest
    {
        private class Popups : PopupManager
        {
            protected override void RegisterPopups()
            {
                RegisterPopup("PopupA");
                RegisterPopup("PopupB");
                RegisterPopup("PopupC");
            }
        }

        private class Sequences : PopupController
        {
            protected override void InitPopupSequences()
            {
                // The base is called first so its own sequences remain, and the intro sequence is
                // stored under its key in the shared _sequences table.
                base.InitPopupSequences();
                var sequence = new PopupSequence();
                // Start opens A, Submit leads to B, and the custom code "more" leads to C.
                sequence.AddEntry(new SequenceEntry(ExitCodeStart, "PopupA"));
                sequence.AddEntry(new SequenceEntry(ExitCodeSubmit, "PopupB"));
                sequence.AddEntry(new SequenceEntry("more", "PopupC"));
                _sequences["intro"] = sequence;
            }
        }

        [Fact]
        public void SequenceGoesToTheEntryOfTheExitCodeBackToThePreviousPopupAndEndsOnClose()
        {
            var controller = Engine.Build(() =>
            {
                var ui = SceneKit.Ui("UI", null, typeof(Popups));
                SceneKit.Popup<Popup>("PopupA", ui.transform);
                SceneKit.Popup<Popup>("PopupB", ui.transform);
                SceneKit.Popup<Popup>("PopupC", ui.transform);
                return ui.AddComponent<Sequences>();
            });
            Engine.Step();
            var popups = controller.GetComponent<PopupManager>();
            var a = popups.GetPopupById("PopupA");
            var b = popups.GetPopupById("PopupB");
            var c = popups.GetPopupById("PopupC");
            Func<Popup, string, string> next = (shown, exitCode) =>
            {
                Engine.Run(SceneKit.ShowLength + 0.05f);
                shown.Hide(exitCode);
                Engine.Run(SceneKit.HideLength + 0.05f);
                // A result of "" means no popup is active, which is how the end of the sequence
                // shows.
                return (a.gameObject.activeSelf ? "A" : "") + (b.gameObject.activeSelf ? "B" : "") + (c.gameObject.activeSelf ? "C" : "");
            };

            controller.StartPopupSequence("intro");
            Assert.True(a.gameObject.activeSelf);
            // Starting a sequence while it is already running throws.
            Assert.Throws<Exception>(() => controller.StartPopupSequence("intro"));
            Assert.Equal("B", next(a, PopupController.ExitCodeSubmit));
            // Back returns to the popup shown before, not to a fixed entry. Here B back gives A;
            // later, C back gives B and B back gives A again.
            Assert.Equal("A", next(b, PopupController.ExitCodeBack));
            Assert.Equal("", next(a, PopupController.ExitCodeClose));

            // An unknown sequence key throws. After the close, "intro" can be started again.
            Assert.Throws<Exception>(() => controller.StartPopupSequence("outro"));
            controller.StartPopupSequence("intro");
            Assert.Equal("B", next(a, PopupController.ExitCodeSubmit));
            Assert.Equal("C", next(b, "more"));
            Assert.Equal("B", next(c, PopupController.ExitCodeBack));
            Assert.Equal("A", next(b, PopupController.ExitCodeBack));
            Assert.Empty(Engine.Errors);
        }
    }
}
