// Stand-in for TextMeshPro's font asset type (TMPro.TextMeshProFont, the older name of TMP_FontAsset): a blank asset.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProFont : ScriptableObject
	{
	}
}
