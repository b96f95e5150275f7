/*
 * Every _interval seconds, a coroutine started in Awake hides each direct UI child whose four
 * world corners all lie outside the screen grown by _screenMargin. The rectangle is rebuilt when
 * ScreenObserver reports an orientation change. Util adds enum parsing, prefab instantiation and a
 * comparer by world x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Welnora.Utils;

namespace Welnora.Core.Utils
{
	public class UIChildClipper : MonoBehaviour
	{

		[SerializeField]
		Vector2 _screenMargin;

		Rect _screenRect;

		[SerializeField]
		float _interval = 0.1f;


		void Awake()
		{
			SetScreenRect();
			ScreenObserver.OrientationChanged += OnOrientationChanged;
			StartCoroutine(Clip());
		}

		void OnDestroy()
		{
			ScreenObserver.OrientationChanged -= OnOrientationChanged;
		}

		void OnOrientationChanged(Orientation orientation)
		{
			SetScreenRect();
		}

		void SetScreenRect()
		{
			// The margin is added on every side: (50, 20) on a 1080x1920 screen gives a rectangle
			// from (-50, -20) sized 1180x1960.
			_screenRect = new Rect(
			-_screenMargin.x,
			-_screenMargin.y,

			Screen.width + _screenMargin.x * 2,
			Screen.height + _screenMargin.y * 2
			);
		}

		IEnumerator Clip()
		{

			var corners = new Vector3[4];
			while (true)
			{
				yield return new WaitForSeconds(_interval);

				// Inactive children are still iterated, so a child hidden earlier comes back once
				// a corner re-enters the rectangle; each direct child needs a RectTransform.
				foreach (Transform child in transform)
				{
					child.GetComponent<RectTransform>().GetWorldCorners(corners);

					bool inScreen = false;
					foreach (var corner in corners)
					{
						inScreen |= _screenRect.Contains(corner);
					}
					child.gameObject.SetActive(inScreen);
				}
			}
		}
	}

	public static class Util
	{
		public static bool TryParseEnum<T>(this string enumStringValue, out T t)
		{
			var enumType = typeof(T);

			// IsDefined with a string matches names exactly, so a numeric string such as "1"
			// returns false; it throws when T is not an enum.
			if (!System.Enum.IsDefined(enumType, enumStringValue))
			{
				t = default(T);
				return false;
			}
			else
			{
				t = (T)System.Enum.Parse(typeof(T), enumStringValue, true);
				return true;
			}
		}



		public static Element Create<Element>(string prefabName, string name = null) where Element : Component
		{
			return Create(prefabName, name).GetComponent<Element>();
		}

		public static GameObject Create(string prefabName, string name = null)
		{
			var go = Object.Instantiate(ResourceManager.instance.LoadResource(prefabName)) as GameObject;
			if (go == null) throw new UnityException("The resource '" + prefabName + "' is not a GameObject");
			go.name = name != null ? name : prefabName;

			return go;
		}

		public class CompareX : IComparer<GameObject>
		{
			//компаратор для сравнения координаты x
			public int Compare(GameObject one, GameObject two)
			{
				if (one.transform.position.x > two.transform.position.x) return 1;
				if (one.transform.position.x == two.transform.position.x) return 0;
				if (one.transform.position.x < two.transform.position.x) return -1;
				// Reached only when a coordinate is NaN, so none of the comparisons above holds.
				return 0;
			}
		} //compare
	}
}
