/*
 * Runs WWW downloads as coroutines hosted on one GameObject, which the static constructor creates
 * and keeps across scene loads.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Welnora.Core.Network
{
	public class UrlDownloader
	{
	    private static MonoBehaviour _monoBehaviour; 

	    static UrlDownloader() {
	        GameObject go = new GameObject("[UrlDownloader]");
	        UnityEngine.Object.DontDestroyOnLoad(go);
	        _monoBehaviour = go.AddComponent<MonoScript>();
	    }

	    public static void Download(string url, Action<WWW> callback) 
	    {
		    _monoBehaviour.StartCoroutine(DownloadCoroutine(url, callback));
	    }

	    static IEnumerator DownloadCoroutine(string url, Action<WWW> callback) {
	        WWW www = new WWW(url);
	        yield return www;
	        callback(www);
	        // The request is disposed as soon as the callback returns, so a callback must copy any
	        // data it wants to keep.
	        www.Dispose();
	    }

	}
}
