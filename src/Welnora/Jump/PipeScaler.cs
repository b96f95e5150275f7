/*
 * Resizes a pipe's body sprite, its optional highlight sprite and its box collider by width and
 * height factors applied to a fixed pipe asset size converted into units. It then enables the
 * ColliderManager on the pipe's parent.
 */
using UnityEngine;

namespace Welnora.Jump
{
    public class PipeScaler
    {
        private const int PipeSaltrAssetWidthInPixels = 100;
        private const int PipeSaltrAssetHeightInPixels = 17;
        private const float HighlightScaleOffset = 0.3f;

        public static float PipeSaltrAssetWidthInUnits
        {
            get { return BallSaltr.ConvertWidthInSaltrPixelsToUnits(PipeSaltrAssetWidthInPixels); }
        }

        public static float PipeSaltrAssetHeightInUnits
        {
            get { return BallSaltr.ConvertWidthInSaltrPixelsToUnits(PipeSaltrAssetHeightInPixels); }
        }

        public static void Scale(Transform pipeViewTransform, float scaleFactorWidth, float scaleFactorHeight)
        {
            var pipeBody        = pipeViewTransform.Find("Body");
            var pipeHighlight   = pipeViewTransform.Find("Highlight");
            var collider        = pipeViewTransform.GetComponent<BoxCollider2D>();
            var spriteRenderer  = pipeBody.GetComponent<SpriteRenderer>();

            if (pipeHighlight != null)
            {
                var highlightSpriteRenderer = pipeHighlight.GetComponent<SpriteRenderer>();
                var highlightSpriteRendererSize = highlightSpriteRenderer.size;
                // The highlight uses a factor 0.3 smaller than the body; for example, a width
                // factor of 2 gives 1.7 times the asset width.
                highlightSpriteRendererSize.x = PipeSaltrAssetWidthInUnits * (scaleFactorWidth - HighlightScaleOffset);
                highlightSpriteRenderer.size = highlightSpriteRendererSize;
            }
            
            var sizeNew = spriteRenderer.size;

            sizeNew.x = PipeSaltrAssetWidthInUnits * scaleFactorWidth;
            sizeNew.y = PipeSaltrAssetHeightInUnits * scaleFactorHeight;

            spriteRenderer.size = sizeNew;
            // The collider takes the body's new size with a zero offset, so it stays centred on
            // the pipe transform.
            collider.size       = new Vector2(sizeNew.x, sizeNew.y);
            collider.offset     = Vector2.zero;
            
            // Requires the pipe's parent to carry a ColliderManager; this call throws if it is
            // missing.
            pipeViewTransform.parent.GetComponent<ColliderManager>().enabled = true;
        }
    }
}
