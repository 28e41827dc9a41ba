/*
 * Draws one dinner-slot icon: random fill picks ids that have a loaded sprite and avoids the empty
 * id 10, SetIcon shows a sprite by id, and FallBack pushes the icon back to depth 95.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents a drawer for icons
/// </summary>
public class DinnerIconDrawer : IconDrawerBase
{
    public override void SetRandomIcon()
    {
        // The int Range excludes 13, giving 1 to 12; if that sprite is missing, it retries within
        // 1 to 9, and a result of 10 becomes 3.
        int num = UnityEngine.Random.Range(1, 13);
        
		if (GraphicsDrawerBase.Instance.IconSprites[num] == null)
        {
			num = UnityEngine.Random.Range(1, 10);
		}
	
        if (num == 10)//skip single "empty" sprite
        {
            num = 3;
        }
        SetIcon(num);
    }

    public override void SetIcon(int number)
    {
        IconId = number;

        SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[number];
        this.transform.localScale = new Vector3(1, 1, this.transform.localScale.z);
    }

    public void FallBack()
    {
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 95);
    }

}
