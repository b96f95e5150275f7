/*
 * Holds the outcome of one download: text, raw bytes, a texture, an audio clip or an asset bundle,
 * plus an error message and a state object from the caller.
 */
using UnityEngine;
using System;

namespace Welnora.Core.Network
{
	public class DownloadResult 
	{
		public DownloadResult(string error)
		{
			Error = error;
			Text = String.Empty;
		}

		public string Text { get; set; }

		public byte[] Bytes { get; set; }

		public Texture2D Texture { get; set; }

		public AudioClip AudioClip { get; set; }

		public AssetBundle AssetBundle { get; set; }

		public string Error { get; set; }
		public object StateObject { get; set; }
	}
}
