/*
 * Caches objects loaded from Resources by name and swaps them per scene. Each scene first
 * registers its list of resource names. Load(scene) then releases names that only the old scene
 * used and asks Unity to unload unused assets. Once that finishes, it loads names that only the
 * new scene uses, one per frame, and then raises LoadComplete. A single instance lives in a static
 * field, together with a GameObject kept across scene loads that runs the coroutines.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

namespace Welnora.Core
{

	public class ResourceManager
	{   

        public static ResourceManager instance = new ResourceManager();

        public event System.Action LoadComplete = () => {};

        private Dictionary<string, Object> _resources;
        private Dictionary<string, List<string>> _resourceNamesPerLevel;


        private MonoBehaviour _monoBehaviour;

        private ResourceManager() 
        {
			_resources = new Dictionary<string, Object>();
			_resourceNamesPerLevel = new Dictionary<string, List<string>>();
            CreateGameObject();
        }

        public string CurrentScene { get; private set; }

		private void CreateGameObject() 
        {
			var gameObject = new GameObject("[ResourceManager]");
            Object.DontDestroyOnLoad(gameObject);
            _monoBehaviour = gameObject.AddComponent<MonoScript>();
        }

        public void RegisterResources(string scene, List<string> resourceNames) 
        {
			// Each scene can register only once, and its list is stored as given, not copied.
			if(_resourceNamesPerLevel.ContainsKey(scene)) 
			{
				throw new UnityException(formatMessage("Resources already registered for scene " + scene));
			} else 
			{
				_resourceNamesPerLevel[scene] = resourceNames;
			}
        }

		private List<string> GetResourceNames(string scene) 
		{
			// A null scene, which is what CurrentScene holds before the first Load, yields an
			// empty list, so nothing is released.
			if(scene == null) {
				return new List<string>();
			}

			List<string> resourceNames;
			if(_resourceNamesPerLevel.TryGetValue(scene, out resourceNames)) {
				return resourceNames;
			} else
			{
                throw new UnityException(formatMessage("No resources registered for scene " + scene));
            }
		}

        public void Load(string scene) 
		{
			var oldResources = GetResourceNames(CurrentScene);
			var newResources = GetResourceNames(scene);

			// With old [a, b] and new [b, c], a is released and c is loaded, while b stays cached.
			var toRelease = oldResources.Except(newResources).ToList();
			var toLoad = newResources.Except(oldResources).ToList();

			// This is set before anything loads, so CurrentScene already names the target scene
			// while loading is still under way.
			CurrentScene = scene;

			Release(toRelease);

			var unloadOperation = Resources.UnloadUnusedAssets();

			_monoBehaviour.StartCoroutine(SceneChangeCoroutine(unloadOperation, toLoad));
        }

		private IEnumerator SceneChangeCoroutine(AsyncOperation unloadOperation, List<string> toLoad)
		{
            yield return unloadOperation; 
            Load(toLoad);
		}

        public void Load(List<string> names)
        {
            _monoBehaviour.StartCoroutine(LoadAsync(names));
        }

		public Object LoadResource(string name) 
		{
			if(!_resources.ContainsKey(name))
			{
				var resource = Resources.Load(name);
				if(resource == null) 
				{
                    throw new UnityException(formatMessage(name + "' is not present in Resources"));
				} else 
				{
					_resources[name] = resource;
				}
			}
			
			return _resources[name];

		}
        private IEnumerator LoadAsync(List<string> names)
        {
			foreach(var name in names)
			{
				// The loop waits a frame before each load to spread the work over frames. If
				// LoadResource throws, the coroutine ends before LoadComplete is raised.
				yield return null;
				LoadResource(name);
			}
            LoadComplete();
        }

        public void Release(List<string> names) 
        {
            names.ForEach(
				name => {
					ReleaseResource(name);
				}
			);
        }

		public void Release(string scene)
		{
			Release(GetResourceNames(scene));
		}

		public void ReleaseResource(string name) 
		{
			Object res;
			// This only drops the cache entry; the memory is freed by a later UnloadUnusedAssets.
			// Unknown names are ignored.
			if(_resources.TryGetValue(name, out res)) 
			{
				_resources.Remove(name);
			}
		}

		public override string ToString() 
		{
			var allObjects = Resources.FindObjectsOfTypeAll<Object>();
			return formatMessage("\n Object Count: " + allObjects.Count() + " \n Resource Count: " + _resources.Count + " \n");
		}

		public string formatMessage(string message) 
		{
			return "[ResourceManager] " + message;
		}
	}
}
