// Stand-in for the Saltr SDK's Unity client (remote configuration; written from its callers and
// the SDK files in src/SaltrSDK): it holds the app data (features and experiments), refreshes it
// with getAppData calls and loads level content, all through SLTDownloadManager.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using SaltrSDK.ApiCall;
using SaltrSDK.Domain;
using SaltrSDK.Domain.InternalModel;
using SaltrSDK.Domain.Model;
using SaltrSDK.Network;
using UnityEngine;

namespace SaltrSDK
{
    public class SaltrUnity : MonoBehaviour
    {
        private const string ClientKey = "ball-jump";
        private const string AppDataFile = "getAppData.json";
        private const string LevelsToken = "levels";

        private List<SLTInternalFeature> _features = new List<SLTInternalFeature>();

        public event Action<SLTLevel> LoadLevelContentSuccess = level => { };

        public static SaltrUnity Instance { get; private set; }

        public static List<SLTExperiment> Experiments = new List<SLTExperiment>();

        public string ApplicationVersion
        {
            get { return Application.version; }
        }

        /// <summary>
        /// Starts from the app data the app ships with (the server's own file here), as from a
        /// cache, so features can be read before the first call returns.
        /// </summary>
        protected virtual void Awake()
        {
            Instance = this;
            ReadAppData(SLTDownloadManager.DataFiles[AppDataFile]);
        }

        public void GetAppData(SLTBasicProperties basicProperties, Dictionary<string, object> customProperties)
        {
            var call = new SLTApiCallGetAppData(ClientKey, SystemInfo.deviceUniqueIdentifier, null, basicProperties, customProperties);
            call.Execute(result => ReadAppData(result.Text));
        }

        /// <summary>The levels of a level-collection feature, listed in its "levels" property.</summary>
        public List<SLTLevel> GetGameFeatureLevels(string featureToken)
        {
            var levels = (JArray)GetFeatureProperties(featureToken, null)[LevelsToken];
            return levels.Select(level => new SLTLevel((string)level["Url"])).ToList();
        }

        /// <summary>The content always comes from the server: nothing is cached here.</summary>
        public void LoadLevelContent(string featureToken, SLTLevel level, bool useCache)
        {
            SLTDownloadManager.Instance.AddDownload(level.Url, result =>
            {
                level.Content = new SLTLevelContent(SLTInternalLevelContent.Deserialize(result.Text));
                LoadLevelContentSuccess(level);
            }, 0, SLTDownloadResultType.Text);
        }

        /// <summary>
        /// A feature's properties, null if the app data lacks it. Properties the validator rejects
        /// throw, so the caller keeps what it had.
        /// </summary>
        public Dictionary<string, object> GetFeatureProperties(string featureToken, Func<Dictionary<string, object>, bool> validator)
        {
            var feature = _features.FirstOrDefault(f => f.Token == featureToken);
            var properties = feature == null ? null : feature.Properties;
            if (validator != null && !validator(properties))
            {
                throw new Exception("Feature " + featureToken + " failed validation");
            }
            return properties;
        }

        private void ReadAppData(string json)
        {
            var response = JObject.Parse(json)["Response"][0];
            _features = response.ToObject<SLTZipResponse>().Features;
            // Kept in the same list, so holders of it see the new experiments.
            Experiments.Clear();
            Experiments.AddRange(response["Experiments"].ToObject<List<SLTExperiment>>());
        }
    }
}
