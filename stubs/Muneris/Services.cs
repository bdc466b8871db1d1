// Stand-in for the Muneris SDK's other services (namespaces Muneris.AppState, .AppVersionCheck, .CrashReport,
// .PushNotification): only the types the scripts' callback classes name. With no server, none of these
// services ever answers, so their callback interfaces declare nothing.
using UnityEngine;

namespace Muneris.AppState
{
	public class AppStateException : MunerisException
	{
		public AppStateException(string message) : base(message) { }
	}
	public class AppStateBackupException : AppStateException
	{
		public AppStateBackupException(string message) : base(message) { }
	}
	public class AppStateRestoreException : AppStateException
	{
		public AppStateRestoreException(string message) : base(message) { }
	}
	/// <summary>A saved state that differs from the server's copy.</summary>
	public class AppStateConflict { }
	public interface IAppStateCallback { }
}

namespace Muneris.AppVersionCheck
{
	public class NewAppVersion
	{
		readonly string _storeUrl;
		internal NewAppVersion(string storeUrl) { _storeUrl = storeUrl; }
		public void GoToAppStore() { Application.OpenURL(_storeUrl); }
	}
	public interface IAppVersionCheckCallback { }
}

namespace Muneris.CrashReport
{
	public interface ICrashReportCallback { }
}

namespace Muneris.PushNotification
{
	public class PushMessage : Message { }
	public class GooglePushRegistrationException : MunerisException
	{
		public GooglePushRegistrationException(string message) : base(message) { }
	}
	public class ApplePushRegistrationException : MunerisException
	{
		public ApplePushRegistrationException(string message) : base(message) { }
	}
	public interface IPushMessageCallback { }
	public interface IPushNotificationCallback { }
}
