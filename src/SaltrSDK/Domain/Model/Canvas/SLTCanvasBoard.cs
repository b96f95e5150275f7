/*
 * Canvas board for the game to use: its size, and its assets listed per layer twice, once keyed by
 * layer token and once by layer index, through the two aliases that follow.
 */
using System.Collections.Generic;
using SaltrSDK.Domain.InternalModel;

namespace SaltrSDK.Domain.Model.Canvas
{
	using AssetsByLayerTokenDictionary = Dictionary<string, List<SLTCanvasAsset>>;
	using AssetsByLayerIndexDictionary = Dictionary<int, List<SLTCanvasAsset>>;
	
	public class SLTCanvasBoard : SLTBoard
	{
		public SLTCanvasBoard()
		{
		}

        public float Width { get; set; }
        public float Height { get; set; }

        public AssetsByLayerTokenDictionary AssetsByLayerToken { get; set; }
        public AssetsByLayerIndexDictionary AssetsByLayerIndex { get; set; }
	}
}
