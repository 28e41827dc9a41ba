/*
 * Hides the assigned shine object as soon as the component wakes.
 */
using DG.Tweening;
using UnityEngine;

public class CamelotSwordAnimatorController : MonoBehaviour
{
	private void Awake()
	{
		shine.SetActive(false);
	}
	public GameObject shine;
}
