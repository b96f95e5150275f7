using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test runs on a fresh data folder and a freshly reset engine and game, as a new start of
    /// the program would; Restart keeps the data folder, as a second start does.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ball-game-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Engine.Output = null;
            Restart(boot: false);
        }

        /// <summary>A new start of the program on the same data: statics and engine start over.</summary>
        protected void Restart(bool boot = true)
        {
            Engine.Reset();
            ResetStatics(typeof(Engine).Assembly);
            ResetStatics(typeof(GameHost).Assembly);
            Engine.Output = null;
            Engine.DataPath = DataFolder;
            UnityEngine.Random.InitState(7);
            if (boot) GameHost.Boot();
        }

        /// <summary>A first start of the program played through the licence and the intro, up to
        /// the Level scene's title screen.</summary>
        protected void StartAtTitleScreen()
        {
            GameHost.Boot();
            Run("wait 1", "click Canvas/LicensePopup/BtnAccept", "click Canvas/BtnSkip", "wait 1.6");
        }

        protected void Run(params string[] commands)
        {
            foreach (var command in commands) GameHost.Execute(command);
        }

        protected static GameObject Find(string path) { return GameHost.Find(path); }

        protected static string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }

        protected static bool Printed(string text) { return Engine.Printed.Any(line => line.Contains(text)); }

        /// <summary>Static fields go back to their initial values, as in a new process. The engine's
        /// own state is reset by Engine.Reset.</summary>
        private static void ResetStatics(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.ContainsGenericParameters || (type.Namespace ?? "").StartsWith("UnityEngine")) continue;
                var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                 .Where(f => !f.IsLiteral).ToList();
                if (fields.Count == 0) continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var field in fields.Where(f => !f.IsInitOnly)) field.SetValue(null, null);
                if (type.TypeInitializer != null) RerunTypeInitializer(type);
            }
        }

        /// <summary>The runtime runs a type initializer once; a call emitted here runs it again.</summary>
        private static void RerunTypeInitializer(Type type)
        {
            var method = new DynamicMethod("Rerun" + type.Name, null, Type.EmptyTypes, type.Module, true);
            var il = method.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)method.CreateDelegate(typeof(Action)))();
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
