/*
 * Swaps the ball's visible mesh for a prefab named after the skin id. The new mesh is created
 * under Prefabs/GameplayHeroes/<skinId>, is given sorting order 1 on the Default layer and, for
 * three skins, is turned −90° about y; the old BallMesh under BallView/BallMesh is then removed
 * and the new one put in its place.
 */
using Welnora.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump
{
    public class BallSkin : MonoBehaviour
    {
        public void SetBallSkin(SkinId skinId)
        {
            var newSkin = CreateNewSkin(skinId);
            var ballView = transform.Find("BallView/BallMesh");
            // The old mesh is removed before the new one is parented, since both use the name
            // BallMesh and the lookup would otherwise find either.
            RemoveOldSkin(ballView);
            // Passing false keeps the prefab's local position, rotation and scale relative to its
            // new parent.
            newSkin.transform.SetParent(ballView, false);
        }

        public GameObject CreateNewSkin(SkinId skinId)
        {
            var prefabInstance = Util.Create($"Prefabs/GameplayHeroes/{skinId}", "BallMesh");
            MeshRenderer mr = prefabInstance.GetComponent<MeshRenderer>();
            mr.sortingLayerName = "Default";
            mr.sortingOrder = 1;
            switch (skinId)
            {
                case SkinId.Watermelon:
                case SkinId.Rugby:
                case SkinId.Pumpkin:
                    prefabInstance.transform.localEulerAngles = new Vector3(0, -90);
                    break;
                default:
                    break;
            }
            return prefabInstance;
        }

        void RemoveOldSkin(Transform ballView)
        {
            var oldSkin = ballView.gameObject.GetChild("BallMesh");
            if (oldSkin != null)
            {
                // The old skin is detached first because Destroy only takes effect at the end of
                // the frame, and until then it would still show up among the children.
                oldSkin.transform.parent = null;
                Object.Destroy(oldSkin.gameObject);
            }
        }
    }
}
