/*
 * Spins reel strips through UIPlayTween groups. Start records each icon's starting local y,
 * startNextTween moves a strip on to its next tween group, and resetTweenGroups puts the icons and
 * strip back and rewinds the group to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReelSpin : MonoBehaviour
{
  public List<GameObject> railsObjects = new List<GameObject>();
  bool stopping;
  private float[,] allIconsYpos = new float[5, 12];

  void Start()
  {
    saveStartYPos();
  }

  void saveStartYPos()
  {
    int i = 0;
    for (int j = 0; j < 5; j++)
    {
      foreach (Transform icon in railsObjects[j].transform)
      {
        // Up to 12 child positions are stored per rail, in child order.
        allIconsYpos[j, i] = icon.transform.localPosition.y;
        i++;
      }
      i = 0;
    }
  }

  public void startSpin()
  {
    foreach (GameObject i in railsObjects)
    {
      i.GetComponent<UIPlayTween>().Play(true);
    }
  }

  public void startNextTween(GameObject railobject)
  {
    railobject.GetComponent<UIPlayTween>().tweenGroup++;
    railobject.GetComponent<UIPlayTween>().Play(true);
  }

  public void resetTweenGroups(GameObject railobject)
  {
    int i = 0;
    // The rail number is the last character of the object name, counted from one, so "Rail3" reads
    // index 2. Only a single digit is parsed.
    int railnum = Convert.ToInt32(railobject.gameObject.name.Substring(railobject.gameObject.name.Length - 1, 1));
    foreach (Transform icon in railobject.transform)
    {
      icon.transform.localPosition = new Vector3(icon.transform.localPosition.x, allIconsYpos[railnum - 1, i], 0);
      i++;
    }
    railobject.transform.localPosition = new Vector3(railobject.transform.localPosition.x, -975, 0);
    railobject.GetComponent<UIPlayTween>().tweenGroup = 0;
  }
}
