using UnityEngine;

namespace Welnora.Core
{
	/// <summary>
	/// An empty behaviour that hidden objects carry to run coroutines.
	/// </summary>
	public class MonoScript : MonoBehaviour
	{
	}
}
