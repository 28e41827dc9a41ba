/*
 * Spins a reel by letting icons fall in rather than scroll. StartRotate opens the bottom border
 * for DownBorderDeactivatedTime and schedules the first spawn after SpawnStartDelay and a fall
 * sound after 1 s. Each SpawnIcon creates one icon, stores it in IconDrawers under SpawnNumber and
 * gives it the next queued id. It then schedules the next spawn until the queue is empty, and
 * after the last one it stops rotation 1.3 s later.
 */
using UnityEngine;

/// <summary>
/// Reel drawer for rotation type 3 - icons are falling down
/// </summary>
public class ReelDrawerSpinType3 : ReelDrawerBase 
{
	public ObjectSpawner Spawner;

	public GameObject DownBorder;

	public int SpawnNumber;

	public float DownBorderDeactivatedTime;

	public float SpawnStartDelay;

	public float TimeBetweenSpawns;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

	public override void StartRotate()
	{
		base.StartRotate();
		DeactivateDownBorder(DownBorderDeactivatedTime);
		Timer timer = Timer.CreateTimer("Timer");
		timer.AddAction(SpawnIcon, SpawnStartDelay);
		timer.StartTimer();
		Timer timer1 = Timer.CreateTimer("Timer");
		timer1.AddAction(PlayFallSound, 1.0f);
		timer1.StartTimer();
        // SpawnNumber is reset here and read by SpawnIcon when its timer fires.
        SpawnNumber = 0;
	}

	public override void StopRotate()
	{
		CanRotate = false;
		IsRotating = false;
		
	}

	/// <summary>
	/// The default of -1 leaves the border off; any time of 0 or more schedules it to come back on.
	/// </summary>
	public void DeactivateDownBorder(float time = -1f)
	{
		DownBorder.gameObject.SetActive(false);
		if (time >= 0)
		{
			Timer timer = Timer.CreateTimer("Timer");
			timer.AddAction(ActivateDownBorder, time);
			timer.StartTimer();
		}
	}

	public void ActivateDownBorder()
	{
		DownBorder.gameObject.SetActive(true);
	}

	public virtual void SpawnIcon()
	{
		var spawnObject = Spawner.SpawnObject(gameObject, new Vector3(1, 1, 1));
		IconDrawerBase iconDrawerBase = spawnObject.GetComponent<IconDrawerBase>();
		iconDrawerBase.Number = SpawnNumber;
		// Spawn order fills IconDrawers from index 0 up, so with three queued ids the icons land
		// at 0, 1 and 2; more queued ids than drawer slots would index past the array.
		IconDrawers[SpawnNumber] = iconDrawerBase;
		iconDrawerBase.ReelDrawer = this;
		// Dequeue throws on an empty queue, so at least one id must be loaded before the first
		// spawn fires.
		iconDrawerBase.SetIcon(IconsToLoad.Dequeue());
		if (IconsToLoad.Count > 0)
		{
			SpawnNumber++;
			Timer timer = Timer.CreateTimer("Timer");
			timer.AddAction(SpawnIcon, TimeBetweenSpawns);
			timer.StartTimer();
		}
		else
		{
			Timer timer1 = Timer.CreateTimer("Timer");
			timer1.AddAction(StopRotate, 1.3f);
			timer1.StartTimer();
		}
		
	}

	public override void LoadIcons(int top, int middle, int bottom)
	{
		// Queue order is top, middle, bottom, so the top icon is spawned first and gets index 0.
		IconsToLoad.Enqueue(top);
		IconsToLoad.Enqueue(middle);
		IconsToLoad.Enqueue(bottom);
	}

    public void PlayFallSound()
    {
        // Requires a PiratesGraphicsDrawer component on the shared graphics drawer object.
        PiratesGraphicsDrawer gd = GraphicsDrawerBase.Instance.gameObject.GetComponent<PiratesGraphicsDrawer>();
        gd.AudioSource.PlayOneShot(gd.FallIcons);
    }
}
