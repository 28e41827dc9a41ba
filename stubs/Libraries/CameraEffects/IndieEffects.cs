// Stand-in for the Indie Effects camera image-effects package (IndieEffects): keeps its switches; nothing is drawn.
using UnityEngine;

public class IndieEffects : MonoBehaviour
{
	public bool motionBlur;
}
