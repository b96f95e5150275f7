/*
 * Holds typed key-value state in four separate dictionaries, one per value type, so the same key
 * can hold an int and a bool independently. Getters return the supplied default when a key is
 * absent, and setters add or overwrite. The object is serializable so it can be saved and loaded
 * as one unit under its persistance id.
 */
using System;
using System.Collections.Generic;
using Welnora.Core.Profile;

namespace Welnora.Core.Persistance
{
	[Serializable]
	public class CommonStatesData
	{
		/// <summary>
		/// Key under which UserProfile registers, loads and saves this object.
		/// </summary>
		public static string persistanceId = "common_states";

		Dictionary<string, int> _intValues;
		Dictionary<string, float> _floatValues;
		Dictionary<string, string> _stringValues;
		Dictionary<string, bool> _boolValues;

		/// <summary>
		/// The dictionaries are created here because the getters and setters index them with no
		/// null checks.
		/// </summary>
		public CommonStatesData()
		{
			_intValues = new Dictionary<string, int>();
			_floatValues = new Dictionary<string, float>();
			_stringValues = new Dictionary<string, string>();
			_boolValues = new Dictionary<string, bool>();
		}

		public bool GetBool(string key, bool defaultValue)
		{
			return _boolValues.ContainsKey(key) ? _boolValues[key] : defaultValue;
		}

		public void SetBool(string key, bool value)
		{
			_boolValues[key] = value;
		}

		public int GetInt(string key, int defaultValue)
		{
			return _intValues.ContainsKey(key) ? _intValues[key] : defaultValue;
		}

		public void SetInt(string key, int value)
		{
			_intValues[key] = value;
		}

		public float GetFloat(string key, float defaultValue)
		{
			return _floatValues.ContainsKey(key) ? _floatValues[key] : defaultValue;
		}

		public void SetFloat(string key, float value)
		{
			_floatValues[key] = value;
		}

		public string GetString(string key, string defaultValue)
		{
			return _stringValues.ContainsKey(key) ? _stringValues[key] : defaultValue;
		}

		public void SetString(string key, string value)
		{
			_stringValues[key] = value;
		}
	}
}
