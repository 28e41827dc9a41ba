// Stand-in for the DLAA anti-aliasing camera image effect (AA): keeps its mode; nothing is drawn.
using UnityEngine;

public class AA : MonoBehaviour
{
	public enum AAMode
	{
		FXAA,
		NFAA,
		SSAA,
		DLAA
	}

	public AAMode mode = AAMode.FXAA;
}
