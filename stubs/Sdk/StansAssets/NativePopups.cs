// Stand-in for Stan's Assets native popups (IOSNativePopUpManager, IOSMessage, MobileNativeRateUs, MNDialogResult): each prints "[popup] <title>: <message>". The rate-us dialog answers at once with REMIND (its "Later" button), so nothing is rated and no store page opens.
using System;

public enum MNDialogResult
{
	RATED,
	REMIND,
	DECLINED
}

public static class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		NativePopupPrinter.Show(title, message);
	}
}

public class IOSMessage
{
	public string Title;

	public string Message;

	public static IOSMessage Create(string title, string message)
	{
		IOSMessage popup = new IOSMessage();
		popup.Title = title;
		popup.Message = message;
		NativePopupPrinter.Show(title, message);
		return popup;
	}
}

public class MobileNativeRateUs
{
	public string Title;

	public string Message;

	public string AppleId;

	public string AndroidAppUrl;

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeRateUs(string title, string message)
	{
		Title = title;
		Message = message;
	}

	public void SetAppleId(string appleId)
	{
		AppleId = appleId;
	}

	public void SetAndroidAppUrl(string url)
	{
		AndroidAppUrl = url;
	}

	// Shows the dialog; the fixed answer is the "Later" button (REMIND).
	public void Start()
	{
		NativePopupPrinter.Show(Title, Message);
		Action<MNDialogResult> handler = OnComplete;
		if (handler != null)
		{
			handler(MNDialogResult.REMIND);
		}
	}
}

public static class UM_ShareUtility
{
	// The share sheet is shown and left; no post result is raised.
	public static void TwitterShare(string status)
	{
		NativePopupPrinter.Show("Twitter", status);
	}
}

internal static class NativePopupPrinter
{
	internal static void Show(string title, string message)
	{
		Console.WriteLine("[popup] " + title + ": " + message);
	}
}
