/*
 * Read-only record of one level's id, score and star count, set only through the constructor and
 * serializable for saving.
 */
using System;

namespace Welnora.Core.Persistance
{
	[Serializable]
	public class LevelData
    {
		string _id;
		int _score;
		int _stars;

		public LevelData(string id, int score, int stars)
        {
			_id = id;
			_score = score;
			_stars = stars;
        }

		public string Id
		{
			get
			{
				return _id;
			}
		}

		public int Score
		{
			get
			{
				return _score;
			}
		}

		public int Stars
		{
			get
			{
				return _stars;
			}
		}
    }
}
