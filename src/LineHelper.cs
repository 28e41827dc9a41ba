/*
 * On Awake, sorts the child transforms by local y and restacks them evenly upward from the lowest
 * one. For example, children at y 0, 1 and 6 get a spacing of 3 and end at 0, 3 and 6.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LineHelper : MonoBehaviour
{
	private void Awake()
	{
		var children = new List<Transform>();

		for (var i = 0; i < gameObject.transform.childCount; i++)
		{
			children.Add(gameObject.transform.GetChild(i));
		}

		children = children.OrderBy(p => p.transform.localPosition.y).ToList();

		var space = (children.Max(p => p.transform.localPosition.y) - children.Min(p => p.transform.localPosition.y)) / (children.Count - 1);

		for (var i = 1; i < children.Count; i++)
		{
			children[i].transform.localPosition = children[0].transform.localPosition + new Vector3(0, space * i);
		}
	}
}
