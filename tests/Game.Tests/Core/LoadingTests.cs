/*
 * Builds a bare Loading overlay with a CanvasGroup and an inactive Loader child and checks its
 * timing. Show blocks input and turns the loader on at once, then fades alpha in over a quarter
 * second. Hide clears everything immediately.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests.Core
{
    public class LoadingTests : GameTest
    {
        [Fact]
        public void ShowBlocksInputAtOnceAndFadesInOverAQuarterSecondHideIsInstant()
        {
            var loading = Engine.Build(() =>
            {
                var go = SceneKit.Ui("Loading", null, typeof(CanvasGroup));
                SceneKit.Ui("Loader", go.transform).SetActive(false);
                return go.AddComponent<Loading>();
            });
            var group = loading.GetComponent<CanvasGroup>();
            var loader = loading.transform.Find("Loader").gameObject;
            // Starts fully transparent and not blocking, with one step so the component has
            // started before Show.
            group.alpha = 0;
            group.blocksRaycasts = false;
            Engine.Step();

            loading.Show();
            Assert.True(group.blocksRaycasts);
            Assert.True(loader.activeSelf);
            // One frame short of 0.25 s, the alpha is past half but still below 1; the next step
            // brings it to exactly 1.
            Engine.Run(0.25f - 1 / Engine.FrameRate);
            Assert.InRange(group.alpha, 0.5f, 0.999f);
            Engine.Step();
            Assert.Equal(1f, group.alpha);

            loading.Hide();
            Assert.Equal(0f, group.alpha);
            Assert.False(group.blocksRaycasts);
            Assert.False(loader.activeSelf);
            Engine.Step();
            Assert.Equal(0f, group.alpha);

            // A Hide one step after Show stops the fade, so a further quarter second leaves the
            // alpha at 0.
            loading.Show();
            Engine.Step();
            loading.Hide();
            Engine.Run(0.25f);
            Assert.Equal(0f, group.alpha);
            Assert.Empty(Engine.Errors);
        }
    }
}
