using UnityEngine;

/// <summary>
/// The build's settings, read once from the AppConfig text asset in Resources.
/// </summary>
public static class AppConfigController {
	private static AppConfig _currentAppConfig;
	
	public static AppConfig GetCurrentAppConfig() {
		if(_currentAppConfig == null) {
			_currentAppConfig = ESXMLSerializer.DeserializeText<AppConfig>((Resources.Load("AppConfig") as TextAsset).text);
		}
		return _currentAppConfig;
	}
}
