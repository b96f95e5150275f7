/*
 * Sets up two spawn pools and checks that despawning a board hierarchy returns each pooled
 * descendant to the pool it came from, after a delay. BuildPools registers Board and Gem in
 * "Default" and Glow in "Level". Poolable builds each of them with its pool type and a View child.
 */
using Host;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace Game.Tests.Core
{
    public class PoolTests : GameTest
    {
        /// <summary>The pool objects of a scene: "Default" with a board and a gem, "Level" with a glow.</summary>
        private static void BuildPools()
        {
            Engine.Build(() =>
            {
                var pool = SceneKit.Add<SpawnPool>("Default");
                pool.AddPrefab("Board", () => Poolable("Board", PoolType.Default, typeof(Poolable)));
                pool.AddPrefab("Gem", () => Poolable("Gem", PoolType.Default, typeof(ResetablePoolable)));
                SceneKit.Add<SpawnPool>("Level").AddPrefab("Glow", () => Poolable("Glow", PoolType.Level, typeof(Poolable)));
                return pool;
            });
        }

        private static GameObject Poolable(string name, PoolType poolType, System.Type type)
        {
            var go = SceneKit.Obj(name);
            ((Poolable)go.AddComponent(type)).PoolType = poolType;
            SceneKit.Obj("View", go.transform);
            return go;
        }

        [Fact]
        public void BoardReturnsItsPooledChildrenToTheirPoolsAfterTheDelay()
        {
            BuildPools();
            var defaultPool = PoolManager.Pools["Default"];
            // The chain is board, then the gem under it, then a glow from the other pool under the
            // gem.
            var board = defaultPool.Spawn("Board");
            var gem = defaultPool.Spawn("Gem", board);
            var glow = PoolManager.Pools["Level"].Spawn("Glow", gem);

            board.AddToPoolRecursively();
            // At 0.05 s nothing has moved yet: the glow still hangs under the gem and is active.
            Engine.Run(0.05f);
            Assert.Same(gem, glow.parent);
            Assert.True(glow.gameObject.activeInHierarchy);

            // By 0.15 s in total, every object is back under its own pool's transform and
            // inactive. The board keeps its View child, and the next Board spawn hands back the
            // same instance.
            Engine.Run(0.1f);
            Assert.Same(PoolManager.Pools["Level"].transform, glow.parent);
            Assert.Same(defaultPool.transform, gem.parent);
            Assert.Same(defaultPool.transform, board.parent);
            Assert.False(board.gameObject.activeSelf || gem.gameObject.activeSelf || glow.gameObject.activeSelf);
            Assert.NotNull(board.Find("View"));
            Assert.Same(board, defaultPool.Spawn("Board"));
            Assert.Empty(Engine.Errors);
        }
    }
}
