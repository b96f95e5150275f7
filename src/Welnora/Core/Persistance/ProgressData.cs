/*
 * Serializable list of per-level results; Levels stays null until the first AddLevelData call, and
 * duplicates are appended unchanged.
 */
using System;
using System.Collections.Generic;

namespace Welnora.Core.Persistance
{
    [Serializable]
    public class ProgressData
	{
        public static string persistanceId = "progress";

		List<LevelData> _levels;

		public List<LevelData> Levels
		{
			get
			{
				return _levels;
			}
		}

		public void AddLevelData(LevelData ld)
		{
			if(_levels == null)
			{
				_levels = new List<LevelData>();
			}

			_levels.Add(ld);
		}
    }
}
