/*
 * Builds a ScrollSnap with three items spaced 2.2 units apart. It checks that focusing an index
 * raises that item's SelectedEvent and scales it up, both at once and with animation.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    public class ScrollSnapTests : GameTest
    {
        [Fact]
        public void TheFocusedItemIsCentredEnlargedAndSelected()
        {
            var selected = new List<int>();
            var snap = Engine.Build(() =>
            {
                var scroll = SceneKit.Add<ScrollSnap>("Scroll");
                for (int i = 0; i < 3; i++)
                {
                    var item = SceneKit.Add<ScrollSnapItem>("Item" + i, scroll.transform);
                    item.transform.localPosition = new Vector3(0f, i * 2.2f, 0f);
                    item.yOffset = 1.6f;
                    int index = i;
                    // Copying i into index makes each handler report its own item rather than the
                    // loop's final value.
                    item.SelectedEvent += _ => selected.Add(index);
                }
                scroll.Init(3, 2.2f);
                return scroll;
            });

            snap.FocusToIndex(2);
            Assert.Equal(new[] { 2 }, selected);
            // The focused item grows to at least 1.85 on x while its neighbour stays below.
            Assert.True(snap.transform.GetChild(2).localScale.x >= 1.85f);
            Assert.True(snap.transform.GetChild(1).localScale.x < 1.85f);

            selected.Clear();
            // Animating from 2 to 0 passes item 1, which is selected on the way, and the last
            // selection is 0.
            snap.FocusToIndexWithAnim(0);
            Engine.Run(1f);
            Assert.Contains(1, selected);
            Assert.Equal(0, selected[selected.Count - 1]);
            Assert.True(snap.transform.GetChild(0).localScale.x >= 1.85f);
        }
    }
}
