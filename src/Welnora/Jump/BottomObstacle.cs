/*
 * On iPads, moves the obstacle to y = -(orthographicSize - 0.75); a size of 5 gives y -4.25.
 */
using UnityEngine;

namespace Welnora.Jump
{
    public class BottomObstacle : MonoBehaviour
    {
        private void Start()
        {
            if (SystemInfo.deviceModel.Contains("iPad"))
            {
                transform.position = new Vector3(transform.position.x, (Camera.main.orthographicSize - 0.75f) * -1,
                    transform.position.z);
            }
        }
    }
}
