/*
 * Draws one NFL reel cell: it sets the cell's sprite from the shared icon sprites, picks random
 * filler icons and starts the cell's animation. A cleared cell (IconId -1) animates the reel's
 * wild icons instead of itself. Frame is the border object that NFLReelDrawer shows or hides.
 */
using UnityEngine;

using System;

using Random = UnityEngine.Random;

public class NFLIconDrawer : IconDrawerBase
{
    public GameObject Frame;
    
    public override void SetIcon(int number)
    {
        // IconId is assigned before the sprite lookup, so an out-of-range number still leaves
        // IconId set while only the number is logged.
        try
        {
            IconId = number;
            SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[number];
            transform.localScale = new Vector3(0.85f, 0.85f, transform.localScale.z);
        }
        catch (Exception)
        {
            DebugConsole.LogError(number);
        }
    }

    public override void SetRandomIcon()
    {
        // Draws 1 to 12, never the wild 0. If that sprite slot is empty it redraws once from 1 to
        // 8, without checking again.
        int number = Random.Range(1, 13);
        if (GraphicsDrawerBase.Instance.IconSprites[number] == null)
        {
            number = Random.Range(1, 9);
        }
        SetIcon(number);
    }

    public override void Animate(int framerate = 0)
    {
        if (IconId == -1)
        {
            // Each IconId 0 icon on the reel gets a fresh copy of the animation frames and a
            // framerate from GetFramerate on the frame count. The framerate argument is not used
            // on this path.
            foreach (IconDrawerBase iconDrawerBase in ReelDrawer.IconDrawers)
            {
                if (iconDrawerBase.IconId == 0)
                {
                    int length = GraphicsDrawerBase.Instance.SIconAnimations[iconDrawerBase.IconId].SIcon.Length;
                    iconDrawerBase.AnimationDrawer.frames = new Sprite[length];
                    for (int i = 0; i < length; i++)
                    {
                        iconDrawerBase.AnimationDrawer.frames[i] = GraphicsDrawerBase.Instance.SIconAnimations[iconDrawerBase.IconId].SIcon[i];
                    }
                    iconDrawerBase.AnimationDrawer.framerate = GetFramerate(GraphicsDrawerBase.Instance.SIconAnimations[iconDrawerBase.IconId].SIcon.Length);
                    iconDrawerBase.AnimationDrawer.mIndex = 0;
                    iconDrawerBase.AnimationDrawer.mUpdate = 0;
                    iconDrawerBase.IsAnimating = true;
                    iconDrawerBase.AnimationDrawer.Play();
                }
            }
        }
        else
        {

            int length = GraphicsDrawerBase.Instance.SIconAnimations[IconId].SIcon.Length;
            // This path assigns the shared frame array itself, and a framerate of 0 means it is
            // computed from the frame count.
            AnimationDrawer.frames = GraphicsDrawerBase.Instance.SIconAnimations[IconId].SIcon;

            if (framerate == 0)
            {
                AnimationDrawer.framerate = GetFramerate(GraphicsDrawerBase.Instance.SIconAnimations[IconId].SIcon.Length);
            }
            else
            {
                AnimationDrawer.framerate = framerate;
            }

            // mIndex and mUpdate are reset so playback starts from the first frame.
            AnimationDrawer.mIndex = 0;
            AnimationDrawer.mUpdate = 0;
            IsAnimating = true;
            AnimationDrawer.Play();

        }
    }
}
