/*
 * Builds the ball prefab and the pooled board items in code and registers each as a factory rather
 * than as a built object: the ball with the engine under its path, the items with the "Default"
 * SpawnPool through one lambda per key. Every pool item starts from Item, which puts a Poolable of
 * the requested kind on a new root. Collider then gives an object its tag, its layer and a 2D
 * collider. AddGlass, BuildObstacle and BuildPipe combine these two helpers into the shapes the
 * keys share.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Welnora.Jump;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The play part's prefabs: the ball (Resources) and the board items of the "Default" pool,
    /// with the tags and colliders the ball's contact handling reads.
    /// </summary>
    public static partial class Scenes
    {
        static partial void RegisterPlayPrefabs()
        {
            // BuildWrappedBall is passed as a method group and is not called here.
            Engine.RegisterPrefab("Prefabs/GameplayHeroes/WrappedBall", BuildWrappedBall);
        }

        /// <summary>The ball: BallArchetype carries it, BallView/BallMesh holds the hero's mesh.</summary>
        private static GameObject BuildWrappedBall()
        {
            var root = Obj("WrappedBall");
            // The physics body and the circle collider sit on BallArchetype, not on the root, so
            // the tag and layer set next belong to the object that touches the board items.
            var archetype = Obj("BallArchetype", root.transform, typeof(Rigidbody2D), typeof(CircleCollider2D));
            archetype.tag = GOTags.Ball;
            archetype.layer = 9;
            // Clip calls chain onto one controller; the values after a clip's length pair a time
            // with an event name, so FadeOut lasts 0.5 s and raises FadeOutBallMaterials_ANIMATOR
            // at 0.1 s and AnimationEnded_ANIMATOR at 0.5 s, its end.
            archetype.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Ball")
                .Clip("Initial", BallManager.BallIdleStateDuration).Clip("Idle", 1f).Clip("Exit", 0.3f)
                .Clip("FadeOut", 0.5f, 0.1f, "FadeOutBallMaterials_ANIMATOR", 0.5f, "AnimationEnded_ANIMATOR");
            Obj("BallMesh", Obj("BallView", archetype.transform).transform);
            Obj("DieParticle", archetype.transform, typeof(ParticleSystem));
            archetype.AddComponent<BallFader>();
            archetype.AddComponent<BallFadeEventHandler>();
            archetype.AddComponent<BallSkin>();
            archetype.AddComponent<Welnora.Jump.Ball>();
            // The prefab's top is the plain WrappedBall wrapper, with the archetype one level
            // below it.
            return root;
        }

        static partial void AddPlayPoolPrefabs(SpawnPool defaultPool, SpawnPool levelPool)
        {
            // Each key gets a lambda, so every call builds a fresh object and no instance is
            // shared between keys.
            defaultPool.AddPrefab("Board", () => Item<Board>("Board").gameObject);
            defaultPool.AddPrefab("GemCollecting", BuildGemCollecting);
            defaultPool.AddPrefab("GlassCrackParticle", () => Item<Poolable>("GlassCrackParticle", typeof(ParticleSystem), typeof(GlassCrack)).gameObject);
            // Gems and pass checkpoints are triggers the ball goes through; their tags are what
            // tell them apart.
            defaultPool.AddPrefab("Gem", () => Collider<BoxCollider2D>(Item<Poolable>("Gem").gameObject, GOTags.Gem, true));
            defaultPool.AddPrefab("PassCheckpoint", () => Collider<EdgeCollider2D>(Item<Poolable>("PassCheckpoint").gameObject, GOTags.ObstacleCheckLine, true));
            // Pipe and GlassPipe differ only in the glass flag handed to BuildPipe.
            defaultPool.AddPrefab("Pipe", () => BuildPipe("Pipe", false));
            defaultPool.AddPrefab("GlassPipe", () => BuildPipe("GlassPipe", true));
            // Dots use a circle collider and curves a polygon one; the true flag sends the glass
            // variants through AddGlass.
            defaultPool.AddPrefab("DotObtacle", () => BuildObstacle<CircleCollider2D>("DotObtacle", false));
            defaultPool.AddPrefab("GlassDotObtacle", () => BuildObstacle<CircleCollider2D>("GlassDotObtacle", true));
            defaultPool.AddPrefab("Curve_Pipe_small", () => BuildObstacle<PolygonCollider2D>("Curve_Pipe_small", false));
            defaultPool.AddPrefab("Curve_Glass_small", () => BuildObstacle<PolygonCollider2D>("Curve_Glass_small", true));
            defaultPool.AddPrefab("SpikeBox", () =>
            {
                var spikeBox = Item<ResetablePoolable>("SpikeBox");
                // The spike collider sits on View/Body, two levels under the pool root.
                var body = Collider<PolygonCollider2D>(Obj("Body", Obj("View", spikeBox.transform).transform), GOTags.Spike, false);
                // A kinematic body is not pushed by forces, so the spike moves only where scripts
                // place it.
                body.AddComponent<Rigidbody2D>().isKinematic = true;
                body.AddComponent<SpriteRenderer>();
                body.AddComponent<SpriteRendererColorChanger>().SetType(ChangableObjects.SpikeBody);
                return spikeBox.gameObject;
            });
            // Rotating obstacles: "Big" + the asset token; the glass ones hold a breakable glass part.
            foreach (var shape in new[] { "Circle", "Cross", "YShape", "Square", "CrossCurve", "CircleGlass", "SquareGlass", "TriangleGlass" })
            {
                // Since C# 5, each foreach pass has its own shape variable, so each lambda keeps
                // its own name, such as "BigCross" or "BigTriangleGlass".
                defaultPool.AddPrefab("Big" + shape, () =>
                {
                    var obstacle = Item<ResetablePoolable>("Big" + shape);
                    var view = Collider<PolygonCollider2D>(Obj("View", obstacle.transform), GOTags.Obstacle, false);
                    view.AddComponent<Rigidbody2D>().isKinematic = true;
                    // Only CircleGlass, SquareGlass and TriangleGlass end in "Glass", so three of
                    // the eight shapes get a Glass child; "CrossCurve" does not.
                    if (shape.EndsWith("Glass")) AddGlass<PolygonCollider2D>(Obj("Glass", view.transform));
                    return obstacle.gameObject;
                });
            }
        }

        /// <summary>A pool item's root: its Poolable names the "Default" pool it goes back to.</summary>
        private static T Item<T>(string name, params System.Type[] components) where T : Poolable
        {
            // A null parent makes the item a scene root.
            var item = Obj(name, null, components).AddComponent<T>();
            item.PoolType = PoolType.Default;
            return item;
        }

        private static GameObject Collider<T>(GameObject go, string tag, bool trigger) where T : Collider2D
        {
            go.tag = tag;
            // Glass, gem and checkpoint objects keep the layer Obj gave them; only obstacles and
            // spikes move to ObstacleLayer.
            if (tag == GOTags.Obstacle || tag == GOTags.Spike) go.layer = ObstacleLayer;
            go.AddComponent<T>().isTrigger = trigger;
            return go;
        }

        /// <summary>A breakable glass part: a trigger the ball smashes, with one crack particle.</summary>
        private static void AddGlass<T>(GameObject go) where T : Collider2D
        {
            go.AddComponent<SpriteRenderer>();
            // Glass is always a trigger with the Glass tag, whatever collider type it uses.
            Collider<T>(go, GOTags.Glass, true);
            var glass = go.AddComponent<Glass>();
            glass.childRenderers = new List<SpriteRenderer>();
            // A single position at local zero gives the glass one crack particle at its own
            // origin.
            glass.particlePostions = new List<Vector3> { Vector3.zero };
        }

        /// <summary>A dot or curve: the View (moved by its mover) is an obstacle or a glass.</summary>
        private static GameObject BuildObstacle<T>(string name, bool glass) where T : Collider2D
        {
            var obstacle = Item<ResetablePoolable>(name);
            var view = Obj("View", obstacle.transform);
            // A glass view gets only the glass trigger, not a solid obstacle collider as well.
            if (glass) AddGlass<T>(view);
            else Collider<T>(view, GOTags.Obstacle, false);
            return obstacle.gameObject;
        }

        /// <summary>
        /// A pipe: PipeScaler sizes View/Body and the View's collider and turns on the root's
        /// ColliderManager, which enables the collider while the pipe is near the camera.
        /// </summary>
        private static GameObject BuildPipe(string name, bool glass)
        {
            var pipe = Item<ResetablePoolable>(name);
            // ColliderManager starts disabled, so it manages nothing until PipeScaler turns it on.
            pipe.gameObject.AddComponent<ColliderManager>().enabled = false;
            // The trigger flag follows glass: a glass pipe is a Glass trigger, and a plain pipe is
            // a solid Obstacle.
            var view = Collider<BoxCollider2D>(Obj("View", pipe.transform), glass ? GOTags.Glass : GOTags.Obstacle, glass);
            Obj("Body", view.transform, typeof(SpriteRenderer));
            view.AddComponent<ColliderEnabler>();
            if (glass) view.AddComponent<GlassPipe>();
            return pipe.gameObject;
        }

        private static GameObject BuildGemCollecting()
        {
            var gemCollecting = Item<Poolable>("GemCollecting").gameObject.AddComponent<GemCollecting>();
            gemCollecting._particleRenderers = new List<SpriteRenderer>();
            // Gem1 to Gem3 are made inactive and listed in that order in _particleRenderers.
            for (int i = 1; i <= 3; i++)
            {
                var particle = Add<SpriteRenderer>("Gem" + i, gemCollecting.transform);
                particle.gameObject.SetActive(false);
                gemCollecting._particleRenderers.Add(particle);
            }
            return gemCollecting.gameObject;
        }
    }
}
