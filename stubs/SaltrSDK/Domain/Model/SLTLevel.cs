// Stand-in for the Saltr SDK's level (written from its callers): a level of a level-collection
// feature, the address of its content and, once loaded, the content's canvas boards.
using System.Collections.Generic;
using System.Linq;
using SaltrSDK.Domain.InternalModel;
using SaltrSDK.Domain.InternalModel.Canvas;
using SaltrSDK.Domain.Model.Canvas;

namespace SaltrSDK.Domain.Model
{
    public class SLTLevel
    {
        public SLTLevel(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
        public SLTLevelContent Content { get; set; }
    }

    public class SLTLevelContent
    {
        /// <summary>Each canvas board by name; each asset takes its token and states from its asset type.</summary>
        public SLTLevelContent(SLTInternalLevelContent content)
        {
            var assetTypes = content.AssetTypesContainer.Canvas2DAssetTypes;
            CanvasBoards = content.InternalBoardsContainer.CanvasBoards.ToDictionary(b => b.Key, b => CreateBoard(b.Key, b.Value, assetTypes));
        }

        public Dictionary<string, SLTCanvasBoard> CanvasBoards { get; private set; }

        private static SLTCanvasBoard CreateBoard(string token, SLTInternalCanvasBoard internalBoard, Dictionary<string, SLTCanvasAssetType> assetTypes)
        {
            var board = new SLTCanvasBoard
            {
                Token = token,
                Width = internalBoard.Width,
                Height = internalBoard.Height,
                AssetsByLayerToken = new Dictionary<string, List<SLTCanvasAsset>>(),
                AssetsByLayerIndex = new Dictionary<int, List<SLTCanvasAsset>>()
            };
            foreach (var layer in internalBoard.Layers)
            {
                var assets = layer.Value.AssetRules.Select(rule => CreateAsset(rule, assetTypes[rule.AssetId])).ToList();
                board.AssetsByLayerToken[layer.Key] = assets;
                board.AssetsByLayerIndex[layer.Value.Index] = assets;
            }
            return board;
        }

        private static SLTCanvasAsset CreateAsset(SLTCanvasAssetRule rule, SLTCanvasAssetType assetType)
        {
            return new SLTCanvasAsset
            {
                Token = assetType.Token,
                Tags = rule.Tags ?? new List<string>(),
                State = assetType.States[rule.StateId],
                X = rule.X,
                Y = rule.Y,
                ScaleX = rule.ScaleX,
                ScaleY = rule.ScaleY,
                Rotation = rule.Rotation,
                AltPositions = rule.AltPositions ?? new List<SLTCanvasAssetPlaceHolder>()
            };
        }
    }
}
