/*
 * Exposes the feature's raw data dictionary as Range: it returns the same dictionary last passed
 * to Update, and Init parses nothing.
 */
using System.Collections.Generic;

namespace Ball.Saltr
{
    public class FeatureBoardRandomization : Feature
    {
        public const string Token = "BoardRandomization";

        protected override void Init()
        {
        }

        public Dictionary<string, object> Range
        {
            get { return _data; }
        }
    }
}
