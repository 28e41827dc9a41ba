/*
 * Handles the server reply to a push-token upload, marking the token as sent unless the reply is
 * null.
 */
using UnityEngine;

public class SlotPushMessages : MonoBehaviour
{
	bool _tokenSent;

	void Start()
	{
	}


	void OnTokenReceived(IOSNotificationDeviceToken token)
	{
	}

	void PushTokenSentResult(SimpleJSON.JSONNode N)
	{
		if (N == null)
		{
			ExceptionsHandler.SlotPushMessage();
			return;
		}

		UserData.PushTokenSent = true;
		DebugConsole.Log(N);
	}
}
