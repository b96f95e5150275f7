using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scenes the game loads by name. Each builder creates only the objects, names, tags and
    /// components that the scripts look up or that carry a script.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Menu", BuildMenu);
        }

        private static void BuildMenu()
        {
            var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        }
    }
}
