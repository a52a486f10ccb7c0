/*
 * Creates the device's app id once and stores it in local settings under "AppId". The id is built
 * from the device info with a fixed prefix and suffix.
 */
using Plugin.DeviceInfo.Abstractions;
using PriviMex.SettingsService;
using System;

namespace PriviMex.Util
{
	public class SAppId
	{
		private ILocalSettingsService _localSettingsService;
		private IDeviceInfo _deviceInfo;

		private const string Prefix = "DRAVOFEN";
		private const string Suffix = "QUIZAPP";

		public SAppId(ILocalSettingsService localSettingsService, IDeviceInfo deviceInfo)
        {
			_localSettingsService = localSettingsService;
			_deviceInfo = deviceInfo;
		}

		public void NewAppId()
        {
			// Generates an id only while the stored value is the empty string, so once an id is
			// saved, later calls keep it.
			if(_localSettingsService.GetString("AppId").Equals(string.Empty))
            {
				string _appId = _deviceInfo.GenerateAppId(false, Prefix, Suffix);

				_localSettingsService.SetString("AppId", _appId);
			}
		}
	}
}
