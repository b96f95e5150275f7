/*
 * Checkpoint on a board, given by a token, a float position and whether it runs horizontally or
 * vertically.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTCheckpoint
	{
		public SLTCheckpoint ()
		{
		}

		public string Token {
			get;
			set;
		}

		public float Position {
			get;
			set;
		}

		public CheckpointOrientation Orientation {
			get;
			set;
		}

		public enum CheckpointOrientation
		{
			Horizontal,
			Vertical
		}
	}
}
