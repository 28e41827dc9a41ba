/*
 * Adds an extension method that puts text into a TextMeshPro label only when that text is not
 * String.Empty, so existing text stays.
 */
using UnityEngine;
using TMPro;
using System;

public static class GOUtils
{
	public static void texts(this TextMeshPro text, string txt)
	{
		if (txt != String.Empty) text.text = txt;
	}

	// Picks a random position in the list; the callers read and remove the element at that index.
	public static int GetRandomElement<T>(this System.Collections.Generic.List<T> list)
	{
		return UnityEngine.Random.Range(0, list.Count);
	}
}
