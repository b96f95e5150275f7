/*
 * Collider covering a run of adjacent tiles. Each accepted part sets ScaleX to the part count and
 * moves the collider to the first part's local position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Welnora.Core.Utils;

namespace Welnora.Core.Platformer2D
{
	public class PlatformCollider : Primitive2D 
	{
		public List<GameObject> Parts { get; private set; }

		[SerializeField]
		private float _allowance = 0.01f;
		private float _partWidth;

		private void Awake() 
		{
			Parts = new List<GameObject>();
			_partWidth = this.size.x;
			UpdateGeometry();
		}

		public bool AddPart(GameObject part) 
		{
			if(ValidPart(part)) 
			{
				Parts.Add(part);
				UpdateGeometry();
				return true;
			} else 
			{
				return false;	
			}
		}

		private void UpdateGeometry() 
		{
			if(Parts.Any()) 
			{
				transform.localPosition = Parts.First().transform.localPosition;
			}
			this.ScaleX = Parts.Count;
		}

		private bool ValidPart(GameObject part) 
		{
			if(!Parts.Any()) return true;

			var lastPart = Parts.Last();
			// A part is accepted if it starts no further right than the last part's end plus the
			// allowance. With width 1, allowance 0.01 and the last part at x 2, parts up to x 3.01
			// are accepted.
			var previousX = lastPart.transform.localPosition.x + _partWidth + _allowance;
			var currentX = part.transform.localPosition.x;
			return previousX >= currentX;
		}


	}

}
