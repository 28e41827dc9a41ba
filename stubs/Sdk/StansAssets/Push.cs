// Stand-in for Stan's Assets push registration (GoogleCloudMessageService, UM_NotificationController, UM_PushRegistrationResult): registration prints "[push] ..." and answers at once with a device token derived from this machine (stable across runs).
using System;
using System.Security.Cryptography;
using System.Text;

public class UM_PushRegistrationResult
{
	public bool IsSucceeded;

	public string deviceId = string.Empty;

	public bool IsFailed
	{
		get
		{
			return !IsSucceeded;
		}
	}
}

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
	public string registrationId = string.Empty;

	public void InitPushNotifications()
	{
		registrationId = PushDeviceToken.Get();
		Console.WriteLine("[push] register for push notifications: token " + registrationId);
	}
}

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
	public static event Action<UM_PushRegistrationResult> OnPushIdLoadResult;

	public void RetrieveDevicePushId()
	{
		UM_PushRegistrationResult result = new UM_PushRegistrationResult();
		result.IsSucceeded = true;
		result.deviceId = PushDeviceToken.Get();
		Console.WriteLine("[push] device push id: " + result.deviceId);
		Action<UM_PushRegistrationResult> handler = OnPushIdLoadResult;
		if (handler != null)
		{
			handler(result);
		}
	}
}

internal static class PushDeviceToken
{
	private static string _token;

	// SHA-1 of the machine and user names, as hex: the same on every run on this machine.
	internal static string Get()
	{
		if (_token == null)
		{
			using (SHA1 sha = SHA1.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes("push:" + Environment.MachineName + "/" + Environment.UserName));
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < hash.Length; i++)
				{
					sb.Append(hash[i].ToString("x2"));
				}
				_token = sb.ToString();
			}
		}
		return _token;
	}
}
