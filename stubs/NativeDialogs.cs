// Stand-in for the native rate dialog, toast and share sheet: prints them; the open rate dialog
// waits for Answer, which example/'s "answer" command or a test gives.
using System;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs {
	public static MobileNativeRateUs open;
	public event Action<MNDialogResult> OnComplete;
	string title, message, appleId, androidUrl;

	public MobileNativeRateUs(string title, string message) {
		this.title = title;
		this.message = message;
	}

	public void SetAppleId(string id) { appleId = id; }
	public void SetAndroidAppUrl(string url) { androidUrl = url; }

	public void Start() {
		open = this;
		Host.OnReset(() => open = null);
		Host.Log("dialog: " + title + " " + message + " [RATED, REMIND, DECLINED]");
	}

	/// <summary>RATED opens the store page, as the native dialog does.</summary>
	public void Answer(MNDialogResult result) {
		open = null;
		Host.Log("dialog: answered " + result);
		if(result == MNDialogResult.RATED) {
			Application.OpenURL(Application.platform == RuntimePlatform.Android ? androidUrl : "https://itunes.apple.com/app/id" + appleId);
		}
		OnComplete?.Invoke(result);
	}
}

public static class AndroidToast {
	public static void ShowToastNotification(string text) => Host.Log("toast: " + text);
}

public static class UM_ShareUtility {
	public static void ShareMedia(string caption, string message, Texture2D texture) => Host.Log("share: " + caption + ": " + message);
}
