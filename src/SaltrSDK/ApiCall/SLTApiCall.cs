/*
 * Base class for requests to a remote API. The constructor fills the arguments every call shares,
 * and subclasses set _url and the action. Execute serializes the arguments to JSON, sends them
 * under the single key "args" through SLTDownloadManager as a POST form or a GET query string, and
 * marks the call in progress. When the download finishes, OnDownloadComplete clears IsInProgress
 * before the caller's callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SaltrSDK.Network;
using SaltrSDK.Domain;
using SaltrSDK.Utils.Json;

namespace SaltrSDK.ApiCall
{
    public abstract class SLTApiCall
    {
        public const string Client = "Unity";
        public const string ApiVersion = "1.9.0";

        protected string _url;
        protected SLTRequestArguments _arguments;
        protected SLTDownloadResultType _resultType;

        public SLTApiCall(string clientKey)
        {
            _arguments = new SLTRequestArguments();
            _arguments.Client = Client;
            _arguments.ApiVersion = ApiVersion;
            _arguments.ClientKey = clientKey;
            _resultType = SLTDownloadResultType.Text;

            // Timeout is passed unchanged to the download manager on each Execute.
            Timeout = 0;
            IsInProgress = false;
        }

        public float Timeout { get; set; }

        public bool IsInProgress { get; set; }

        /// <summary>
        /// The arguments are serialized at the moment of the call, so later changes to them only
        /// affect the next Execute.
        /// </summary>
        public virtual void Execute(Action<SLTDownloadResult> callback, ApiCallMethod method = ApiCallMethod.Post)
        {
            LogCall();

            // Wraps the caller's callback so IsInProgress is already false when that callback
            // runs.
            Action<SLTDownloadResult> downloadCompleteHandler =
                (SLTDownloadResult result) => {
                    OnDownloadComplete(result);
                    callback(result);
                };

            Dictionary<string, string> urlParams = new Dictionary<string, string>();
            urlParams["args"] = _arguments.JsonSerialize();

            switch (method) {
                case ApiCallMethod.Post:
                    SLTDownloadManager.Instance.AddDownload(_url,
                                                            ConstructPostRequestParameters(urlParams),
                                                            downloadCompleteHandler,
                                                            Timeout,
                                                            _resultType);
                    break;
                case ApiCallMethod.Get:
                    SLTDownloadManager.Instance.AddDownload(ConstructGetRequestParameters(_url, urlParams),
                                                            downloadCompleteHandler,
                                                            Timeout,
                                                            _resultType);
                    break;
            }

            IsInProgress = true;
        }

        protected void OnDownloadComplete(SLTDownloadResult result)
        {
            LogResult(result);
            IsInProgress = false;
        }

        protected void LogCall()
        {
        }

        protected void LogResult(SLTDownloadResult result)
        {
        }

        /// <summary>
        /// Each parameter becomes a UTF-8 encoded form field.
        /// </summary>
        protected static WWWForm ConstructPostRequestParameters(Dictionary<string, string> parameters)
        {
            WWWForm form = new WWWForm();
            foreach (string key in parameters.Keys) {
                form.AddField(key, parameters[key], System.Text.Encoding.UTF8);
            }

            return form;
        }

        /// <summary>
        /// Appends each entry in dictionary order as key=escaped value, with '?' before the first
        /// and '&amp;' before the rest. For example, entries a=1 and b=2 on "u" give
        /// "u?a=1&amp;b=2". A null dictionary returns the URL unchanged.
        /// </summary>
        protected static string ConstructGetRequestParameters(string url, Dictionary<string, string> parameters)
        {
            if (parameters != null) {
                char delimiter = '?';
                foreach (KeyValuePair<string, string> entry in parameters)  {
                    url += delimiter;
                    url = url + entry.Key + "=" + WWW.EscapeURL(entry.Value);
                    if (delimiter == '?') {
                        delimiter = '&';
                    }
                }
            }
            return url;
        }
    }
}
