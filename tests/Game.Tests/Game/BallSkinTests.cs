using System.Collections.Generic;
using Host;
using UnityEngine;
using Welnora.Jump;
using Xunit;

namespace Game.Tests.Game
{
    public class BallSkinTests : GameTest
    {
        [Fact]
        public void ANewSkinReplacesTheBallsMesh()
        {
            var meshes = new List<GameObject>();
            foreach (var id in new[] { SkinId.Donut, SkinId.Lemon })
            {
                Engine.RegisterPrefab("Prefabs/GameplayHeroes/" + id, () =>
                {
                    var mesh = SceneKit.Obj(id.ToString(), null, typeof(MeshRenderer));
                    meshes.Add(mesh);
                    return mesh;
                });
            }
            var skin = Engine.Build(() =>
            {
                var ball = SceneKit.Add<BallSkin>("BallArchetype");
                SceneKit.Obj("BallMesh", SceneKit.Obj("BallView", ball.transform).transform);
                return ball;
            });

            skin.SetBallSkin(SkinId.Donut);
            skin.SetBallSkin(SkinId.Lemon);
            Engine.Step();

            var view = skin.transform.Find("BallView/BallMesh");
            Assert.Equal(1, view.childCount);
            Assert.Same(meshes[1], view.GetChild(0).gameObject);
            Assert.Equal("BallMesh", view.GetChild(0).name);
        }
    }
}
