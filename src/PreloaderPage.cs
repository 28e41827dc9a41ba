// Own helper (static) of the preloader bar: turns a download's progress into the bar value.
public static class PreloaderPage
{
	/// <summary>
	/// The bar starts at 0.15 when a download begins (LobbyLevelLoader.LoadBundle), so progress 0 to
	/// 1 fills it from 0.15 to 1.
	/// </summary>
	public static float TransformDownloadProgress(float progress)
	{
		return UnityEngine.Mathf.Lerp(0.15f, 1f, progress);
	}
}
