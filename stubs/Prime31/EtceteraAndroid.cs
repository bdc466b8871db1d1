// Stand-in for Prime31's Etcetera plug-in for Android (EtceteraAndroid, EtceteraAndroidManager): the review prompt
// and the alert are the device's native dialogs, shown through the DialogManager stand-in; the player's choice in
// the review prompt is raised as the manager's event.
using System;

public static class EtceteraAndroid
{
	public static void askForReviewNow(string title, string message, bool useAlternateStore)
	{
		DialogManager.Instance.Show(title + "\n" + message, new[] { "Rate it now", "Remind me later", "No, thanks" }, button =>
		{
			if (button == 0) EtceteraAndroidManager.Raise(EtceteraAndroidManager.ReviewAnswer.OpenMarket);
			else if (button == 1) EtceteraAndroidManager.Raise(EtceteraAndroidManager.ReviewAnswer.RemindMeLater);
			else EtceteraAndroidManager.Raise(EtceteraAndroidManager.ReviewAnswer.DontAskAgain);
		});
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		DialogManager.Instance.Show(title + "\n" + message, new[] { positiveButton }, null);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action askForReviewDontAskAgainEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewWillOpenMarketEvent;

	internal enum ReviewAnswer { OpenMarket, RemindMeLater, DontAskAgain }

	internal static void Raise(ReviewAnswer answer)
	{
		Action handler = answer == ReviewAnswer.OpenMarket ? askForReviewWillOpenMarketEvent
			: answer == ReviewAnswer.RemindMeLater ? askForReviewRemindMeLaterEvent : askForReviewDontAskAgainEvent;
		if (handler != null) handler();
	}
}
