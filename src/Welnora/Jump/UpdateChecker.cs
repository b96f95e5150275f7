using System;
using Welnora.Core.AppData;

namespace Welnora.Jump
{
	public class UpdateChecker
	{
		public event Action<bool> CheckComplete = delegate { };

		public string TrackUrl
		{
			get { return _appData.TrackUrl; }
		}

		private DistributedAppData _appData;

		public UpdateChecker()
		{
			_appData = CreateAppData();
			if (_appData != null)
			{
				_appData.AppDataLoadSucceed += OnAppDataLoadSucceed;
				_appData.AppDataLoadFailed += OnAppDataLoadFailed;
			}
		}

		public void Check()
		{
			if (_appData != null)
			{
				_appData.Load(); 
			}
			else
			{
				// Продолжить, если нету подходящего Market'a
				CheckComplete(false);
			}
		}

		void OnAppDataLoadSucceed()
		{
			int installedVersionNumber = Tools.ConvertVersionToNumber(UnityEngine.Application.version);
			int checkedVersionNumber = Tools.ConvertVersionToNumber(_appData.Version);
			bool hasUpdates = checkedVersionNumber > installedVersionNumber;
			CheckComplete(hasUpdates);
		}

		void OnAppDataLoadFailed()
		{
			CheckComplete(false);
		}

		DistributedAppData CreateAppData()
		{
			#if UNITY_ANDROID
			return new GooglePlayAppData(string.Empty);
			#else
			return null;
			#endif
		}
	}
}
