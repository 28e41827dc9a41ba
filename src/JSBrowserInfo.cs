/*
 * Asks the hosting web page for its address and logs it, and also exposes Unity's absolute page
 * URL.
 */
using UnityEngine;

/// <summary>
/// Class that is gathering browser info.
/// </summary>
public class JSBrowserInfo : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// Runs script in the page that sends window.location.href to the SetRequestParameters
		// method on the GameObject named 'UI Root'.
		Application.ExternalEval(
            "UnityObject2.instances[0].getUnity().SendMessage('UI Root', 'SetRequestParameters', window.location.href);");
	}

	private void DeepLinkCallback(FBResult response)
	{
		if(response.Text != null)
		{
			Debug.LogError("DEEP LINK: " + response.Text);
		}
	}
	
	public void SetRequestParameters(string url)
	{
		Debug.LogError("JSURL:" + url);
	}

	public string GetAbsoluteURL()
	{
		return Application.absoluteURL;
	}
}
