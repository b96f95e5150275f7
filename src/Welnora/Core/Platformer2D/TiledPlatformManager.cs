/*
 * Builds platform objects from a flat set of tiles. Init sorts the tiles with Util.CompareX,
 * groups them into rows by exact local y, and splits each row into runs of touching tiles, with
 * one PlatformCollider per run. It then places each collider and its tiles under a new Platform
 * object in the container. The steps depend on running in that order, and Init may run only once.
 */
using System.Collections.Generic;
using Welnora.Core.Utils;
using UnityEngine;

namespace Welnora.Core.Platformer2D
{
	public class TiledPlatformManager : MonoBehaviour 
	{

		[SerializeField]
		private GameObject _container;

		[SerializeField]
		private bool _initOnAwake;

		[SerializeField]
		private string _colliderTemplatePath = "Platforms/PlatformCollider";


		public List<GameObject> AllTiles { get; private set; }
		private Dictionary<float, List<GameObject>> _platformsByYCoordinate;

		public List<PlatformCollider> PlatformColliders { get; private set; } 

		private bool _initialized;

		public List<Primitive2D> Platforms { get; private set; }

		public void Init(List<GameObject> tiles = null, GameObject container = null) 
		{
			// A second call throws. The container is the argument if one is given, otherwise the
			// serialized field, otherwise this GameObject.
			if(_initialized) throw new UnityException("Can't initialize twise.");

			if(container) 
			{
				_container = container;
			}

			if(!_container) 
			{
				_container = gameObject;
			}

			InitTiles(tiles);
			UpdateColliders(); 
			GroupPlatforms();

			_initialized = true;
		}



        private void Awake() 
        {
			if(_initOnAwake) Init();
        }

		private void InitTiles(List<GameObject> tiles) 
		{
            if(tiles == null) 
			{
				tiles = new List<GameObject>();
				foreach(Transform tile in _container.transform) 
				{
					tiles.Add(tile.gameObject);
				}
			}

			AllTiles = tiles;
			// The list is sorted in place, so a list passed in by the caller is reordered too.
			AllTiles.Sort(new Util.CompareX());
		}


		private void UpdateColliders() 
		{
			CreatePlatforms(); 
			CreatePlatformColliders();
		}

		private void CreatePlatforms() 
		{
			_platformsByYCoordinate = new Dictionary<float, List<GameObject>>();

			foreach(GameObject tile in AllTiles) 
			{
				// Rows are keyed by exact float y, so tiles at slightly different heights form
				// separate rows.
				var y = tile.transform.localPosition.y;

				List<GameObject> platformParts;
				if(!_platformsByYCoordinate.TryGetValue(y, out platformParts)) 
				{
					platformParts = new List<GameObject>();
        			_platformsByYCoordinate[y] = platformParts;
				}

				platformParts.Add(tile);
			}
		}

		private PlatformCollider CreatePlatform() 
		{
			var platformCollider = Util.Create<PlatformCollider>(_colliderTemplatePath);
			_container.AddChild(platformCollider.gameObject);
			// PlatformColliders must already exist here; CreatePlatformColliders creates it before
			// the first call.
			PlatformColliders.Add(platformCollider);
			return platformCollider;
		}

		private void CreatePlatformColliders() 
		{
			PlatformColliders = new List<PlatformCollider>();
			foreach(var y in _platformsByYCoordinate.Keys) 
			{
				var platformCollider = CreatePlatform();
				_platformsByYCoordinate[y].ForEach( 
					platformPart => 
					{
						var success = platformCollider.AddPart(platformPart);
						if(!success)
						{
							// A rejected tile starts a new collider. With width 1, tiles at x 0, 1
							// and 3 give two colliders, because 3 is past 1 + 1 + 0.01.
							platformCollider = CreatePlatform();
							platformCollider.AddPart(platformPart);
						}
					}
				);
			}

		}

		private void GroupPlatforms() 
		{
			Platforms = new List<Primitive2D>();
			PlatformColliders.ForEach(
				collider => 
				{
					var platform = new GameObject("Platform").AddComponent<Primitive2D>();
					_container.AddChild(platform.gameObject);
					platform.position = collider.position;
					platform.addChild(collider, true);
					platform.addChildren(collider.Parts, true);
					Platforms.Add(platform);
				});
		}
	}
}
