/*
 * Keeps one in-memory object per registered type and saves each with BinaryFormatter to its own
 * .dat file in the persistent data folder. LoadProfile must run first: it builds the type-to-id
 * and id-to-object maps and registers each type, reading its file or creating a new instance.
 * Callers fetch an object by type, change it, then call SavePersistable to write it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Welnora.Core.Persistance;
using UnityEngine;

namespace Welnora.Core.Profile
{
    public class UserProfile
    {
        Dictionary<string, object> _persistables;
		Dictionary<Type, string> _typeToPersistanceId;

        public void LoadProfile()
        {
            _persistables = new Dictionary<string, object>();
			_typeToPersistanceId = new Dictionary<Type, string>();
            SetupPersistables();
        }

        protected virtual void SetupPersistables()
        {
            AddPersistable<InventoryData>(InventoryData.persistanceId);
            AddPersistable<CommonStatesData>(CommonStatesData.persistanceId);
        }

        protected void AddPersistable<T>(string persistanceId) where T : class, new()
        {
			// Dictionary.Add throws if a type or id is registered twice, so each type needs its
			// own id.
			_typeToPersistanceId.Add(typeof(T), persistanceId);
            // Load returns null when no file exists, so a new instance takes its place.
            _persistables.Add(persistanceId, Load<T>(persistanceId) ?? new T());
        }

		public T GetPersitable<T>() where T : class
        {
			var persistanceId = _typeToPersistanceId[typeof(T)];
			return _persistables[persistanceId] as T;
        }

		public void SavePersistable<T>() where T : class
        {
			var persistanceId = _typeToPersistanceId[typeof(T)];
			Save(GetPersitable<T>(), persistanceId);
        }

		void Save(object data, string fileName)
        {
			string destination = Application.persistentDataPath + "/" + fileName + ".dat";
			FileStream file;

			if (File.Exists(destination))
				file = File.Open(destination, FileMode.OpenOrCreate);
			else
				file = File.Create(destination);

			BinaryFormatter bf = new BinaryFormatter();
			try
			{
				bf.Serialize(file, data);
			}
			finally
			{
				// Closing in finally releases the file even when serialization throws.
				file.Close();
			}
        }

		T Load<T>(string fileName)
        {
			T data = default(T);
			string destination = Application.persistentDataPath + "/" + fileName + ".dat";
			if (File.Exists(destination))
			{
				FileStream file;
				file = File.Open(destination, FileMode.OpenOrCreate);

				BinaryFormatter bf = new BinaryFormatter();
				try
				{
					data = (T)bf.Deserialize(file);
				}
				finally
				{
					file.Close();
				}
			}

			return data;
        }
    }
}
