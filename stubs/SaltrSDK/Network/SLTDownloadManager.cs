// Stand-in for the Saltr SDK's download manager and, behind it, the Saltr server (not reachable
// here): it answers each download on the next frame from the data files kept beside this one (built
// into the assembly): an API call by its action ("getAppData" -> getAppData.json), any other address
// by its file name (a level's content, Level.json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace SaltrSDK.Network
{
    public class SLTDownloadManager : MonoBehaviour
    {
        private const string DataFilePrefix = "SaltrSDK.";

        private static SLTDownloadManager _instance;

        /// <summary>The files the server answers from, by name (a test may change what it serves).</summary>
        public static Dictionary<string, string> DataFiles = ReadDataFiles();

        public static SLTDownloadManager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = new GameObject("SLTDownloadManager").AddComponent<SLTDownloadManager>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public void AddDownload(string url, WWWForm form, Action<SLTDownloadResult> callback, float timeout, SLTDownloadResultType resultType)
        {
            var fields = Encoding.UTF8.GetString(form.data).Split('&').Select(field => field.Split('='))
                .ToDictionary(field => Uri.UnescapeDataString(field[0]), field => Uri.UnescapeDataString(field[1]));
            StartCoroutine(AnswerCo(JObject.Parse(fields["args"])["Action"] + ".json", callback));
        }

        public void AddDownload(string url, Action<SLTDownloadResult> callback, float timeout, SLTDownloadResultType resultType)
        {
            StartCoroutine(AnswerCo(new Uri(url).Segments.Last(), callback));
        }

        private IEnumerator AnswerCo(string fileName, Action<SLTDownloadResult> callback)
        {
            var text = DataFiles[fileName];
            yield return null;
            callback(new SLTDownloadResult(text));
        }

        private static Dictionary<string, string> ReadDataFiles()
        {
            var assembly = typeof(SLTDownloadManager).Assembly;
            return assembly.GetManifestResourceNames().Where(name => name.StartsWith(DataFilePrefix)).ToDictionary(
                name => name.Substring(DataFilePrefix.Length),
                name => new StreamReader(assembly.GetManifestResourceStream(name)).ReadToEnd());
        }
    }
}
