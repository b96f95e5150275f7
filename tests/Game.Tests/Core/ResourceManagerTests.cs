/*
 * Registers prefab factories whose child name marks a version, so each created instance shows
 * whether it came from a cached resource or a fresh load. The test then follows which resources a
 * scene switch keeps, releases and loads.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Welnora.Core;
using Welnora.Core.Network;
using Welnora.Core.Utils;
using Xunit;

namespace Game.Tests.Core
{
    public class ResourceManagerTests : GameTest
    {
        /// <summary>Registers the prefabs A, B and C, each with a child named after the version.</summary>
        private static void RegisterPrefabs(string version)
        {
            foreach (var name in new[] { "A", "B", "C" })
            {
                // The factory builds an object named after the prefab with a child named after the
                // version, and returns the parent; Version reads it back through the first child.
                Engine.RegisterPrefab("Prefabs/" + name, () => SceneKit.Obj(version, SceneKit.Obj(name).transform).transform.parent.gameObject);
            }
        }

        private static string Version(string path) { return Util.Create(path).transform.GetChild(0).name; }

        [Fact]
        public void SceneLoadKeepsSharedResourcesCachedReleasesTheRestAndLoadsTheNewOnes()
        {
            RegisterPrefabs("v1");
            var resources = ResourceManager.instance;
            resources.RegisterResources("Menu", new List<string> { "Prefabs/A", "Prefabs/B" });
            resources.RegisterResources("Level", new List<string> { "Prefabs/B", "Prefabs/C" });
            // Registering a scene name a second time throws.
            Assert.Throws<UnityException>(() => resources.RegisterResources("Menu", new List<string>()));
            int completed = 0;
            resources.LoadComplete += () => completed++;

            resources.Load("Menu");
            Engine.Run(0.05f);
            Assert.Equal(1, completed);
            Assert.Contains("Resource Count: 2", resources.ToString());
            // New factories do not change cached resources, so A still creates as v1.
            RegisterPrefabs("v2");
            Assert.Equal("v1", Version("Prefabs/A"));

            // Loading Level releases A, which Level does not list, keeps B because both scenes use
            // it, and loads C. So A and C now create as v2 and B as v1.
            resources.Load("Level");
            Engine.Run(0.05f);
            Assert.Equal(2, completed);
            Assert.Equal("v2", Version("Prefabs/A"));
            Assert.Equal("v1", Version("Prefabs/B"));
            Assert.Equal("v2", Version("Prefabs/C"));
            // The optional name argument renames the created instance, and a path with no prefab
            // throws.
            Assert.Equal("Hero", Util.Create("Prefabs/C", "Hero").name);
            Assert.Throws<UnityException>(() => Util.Create("Prefabs/D"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UrlDownloaderRunsTheDownloadOnItsHiddenObject()
        {
            WWW downloaded = null;
            // The callback receives a WWW within 0.05 s.
            UrlDownloader.Download("http://example.com/file", www => downloaded = www);
            Engine.Run(0.05f);
            Assert.NotNull(downloaded);
            Assert.Empty(Engine.Errors);
        }
    }
}
