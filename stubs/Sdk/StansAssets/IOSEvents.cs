// Stand-in for Stan's Assets iOS event sources (IOSNativeAppEvents, IOSSocialManager) and IOSNotificationDeviceToken: the events exist for subscription but never fire here (the build targets Android).
using System;

public static class IOSNativeAppEvents
{
	public static event Action OnApplicationDidBecomeActive;

	public static event Action OnApplicationDidEnterBackground;
}

public static class IOSSocialManager
{
	public static event Action<ISN_Result> OnTwitterPostResult;
}

public class IOSNotificationDeviceToken
{
	public string tokenString = string.Empty;
}
