/*
 * Reads three common settings from the feature data: a minimum revive score, a flag and a
 * release-stage string. Validate tries the same parses on a dictionary and reports a failure
 * through Bugsnag. Init parses the values into fields on the first property read after Update.
 */
using System.Collections.Generic;

namespace Ball.Saltr
{
    public class FeatureCommonSettings : Feature
    {
        public const string Token = "CommonSettings";

        public const string BugSnagDisabledToken = "BugSnagDisabled";
        public const string ReleaseStageToken = "BugSnagReleaseStage";
        public const string MinReviveScoreToken = "MinReviveScore";

        private bool _bugsnagDisabled;
        private string _bugsnagReleaseStage;
        private int _minReviveScore;

        /// <summary>
        /// Returns false if any of the three keys is missing or its value fails to parse, e.g. a
        /// MinReviveScore of "ten". The ToString on the release stage throws only when the value is
        /// null. The parsed results are discarded.
        /// </summary>
        public static bool Validate(Dictionary<string, object> commonSettings)
        {
            var isValid = true;
            try
            {
                int.Parse(commonSettings[MinReviveScoreToken].ToString());
                bool.Parse(commonSettings[BugSnagDisabledToken].ToString());
                commonSettings[ReleaseStageToken].ToString();
            }
            catch
            {
                isValid = false;
            }

            NotifyBugsnagIfInvalid("CommonSettingsValidationFailed", isValid);

            return isValid;
        }

        /// <summary>
        /// Runs lazily through InitIfNotReady with the same parsing as Validate, so data that fails
        /// Validate throws here instead.
        /// </summary>
        protected override void Init()
        {
            _bugsnagDisabled = bool.Parse(_data[BugSnagDisabledToken].ToString());
            _bugsnagReleaseStage = _data[ReleaseStageToken].ToString();
            _minReviveScore = int.Parse(_data[MinReviveScoreToken].ToString());
        }

        /// <summary>
        /// Each getter calls InitIfNotReady first, so it reflects the dictionary most recently
        /// passed to Update.
        /// </summary>
        public int MinReviveScore
        {
            get
            {
                InitIfNotReady();
                return _minReviveScore;
            }
        }

        public string BugsnagReleaseStage
        {
            get
            {
                InitIfNotReady();
                return _bugsnagReleaseStage;
            }
        }

        public bool BugSnagDisabled
        {
            get
            {
                InitIfNotReady();
                return _bugsnagDisabled;
            }
        }
    }
}
