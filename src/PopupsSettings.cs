/*
 * Holds fixed scale vectors for popup close buttons and for popups on iPad and iPhone layouts.
 */
using UnityEngine;

public static class PopupsSettings
{
	public static Vector3 CloseButtonScale = new Vector3(1.6f, 1.6f, 1.6f);
	public static Vector3 PopupIPadScale = new Vector3(1.0f, 1.0f, 1.0f);
	public static Vector3 PopupIPhoneScale = new Vector3(1.3f, 1.3f, 1.3f);
}
