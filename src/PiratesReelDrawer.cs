/*
 * Reel drawer that removes icons flagged as animated and refills the reel from a queue of icon
 * ids. GetDestroyedIcons must run first: it starts each flagged icon's destruction and sets
 * DestroyCounter. DestroyIcons checks that counter, compacts the survivors and spawns new icons
 * one at a time until FallComplete is set.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

public class PiratesReelDrawer : ReelDrawerSpinType3
{
    public List<int> IconsToFall;
    public int DestroyCounter = 0;
    public bool FallComplete = false;

    public void DestroyIcons()
    {
        if (DestroyCounter > 0)
        {
            // Survivors keep their order and move to indices 0 upward, so SpawnNumber ends as the
            // survivor count, the first free slot.
            List<PiratesIconDrawer> fallIcons = new List<PiratesIconDrawer>(IconDrawers.Cast<PiratesIconDrawer>().Where(icon => !icon.GetComponent<PiratesIconDrawer>().IsAnimated));

            SpawnNumber = 0;
            foreach (var icon in fallIcons)
            {
                icon.Number = SpawnNumber;
                IconDrawers[SpawnNumber] = icon;
                SpawnNumber++;
            }

            PiratesGraphicsDrawer gd = GraphicsDrawerBase.Instance.gameObject.GetComponent(typeof(PiratesGraphicsDrawer)) as PiratesGraphicsDrawer;

            gd.AudioSource.PlayOneShot(gd.FallIcons);

            SpawnNewIcon();
        }
    }

    public void SpawnNewIcon()
    {
        GameObject icObject = Spawner.SpawnObject(gameObject, new Vector3(1f, 1f, 1f));
        IconDrawerBase icd = icObject.GetComponent<IconDrawerBase>();
        icd.Number = SpawnNumber;
        IconDrawers[SpawnNumber] = icd;
        icd.ReelDrawer = this;
        icd.SetIcon(IconsToFall[0]);
        IconsToFall.RemoveAt(0);
        // Spawning stops after index 2, and each spawn consumes the front of IconsToFall. If one
        // icon was destroyed, two survivors fill 0 and 1, and one new icon is spawned at 2.
        if (SpawnNumber < 2)
        {
            SpawnNumber++;
            Invoke("SpawnNewIcon", TimeBetweenSpawns);
        }
        else
        {
            Invoke("SetFallComplete", 1.7f);
        }
    }

    public int GetDestroyedIcons()
    {
        DestroyCounter = 0;
        foreach (IconDrawerBase item in IconDrawers)
        {
            if (item.GetComponent<PiratesIconDrawer>().IsAnimated)
            {
                item.GetComponent<PiratesIconDrawer>().DestroyIcon();
                DestroyCounter++;
            }
        }
        return DestroyCounter;
    }

    public void SetFallComplete()
    {
        FallComplete = true;
    }
}
