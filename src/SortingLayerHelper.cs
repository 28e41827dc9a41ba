/*
 * On Awake, each component puts its renderer on the Default sorting layer at a fixed order.
 */
using UnityEngine;

public class SortingLayerHelper9 : MonoBehaviour
{
    void Awake()
	{
		Renderer render = GetComponent<Renderer>();
		render.sortingLayerName = "Default";
		render.sortingOrder = 9;
	}
}

public class SortingLayerHelper11 : MonoBehaviour
{
    void Awake()
	{
		Renderer render = GetComponent<Renderer>();
		render.sortingLayerName = "Default";
		// Order 11 draws above order 9 on the same layer.
		render.sortingOrder = 11;
	}
}
