/*
 * Shows the first child frame only on icons with id 11, 12 or 0. SetIcon turns the frame on or
 * off, and Update hides it if the id changes some other way.
 */
using System.Linq;
using UnityEngine;

public class CamelotIconDrawer : IconDrawerBase
{
  public GameObject ParticleRoot;
  public ParticleSystem[] Particles;
  private Transform _frame;
  private readonly int[] _bonusIconIds = { 11, 12, 0 };

  public override void Update()
  {
    base.Update();

    if (_frame.gameObject.activeSelf && _bonusIconIds.ToList().IndexOf(IconId) == -1)
    {
      _frame.gameObject.SetActive(false);
    }
  }

  public override void Awake()
  {
    base.Awake();
    _frame = transform.GetChild(0);
  }

  public override void SetIcon(int rndIndex)
  {
    base.SetIcon(rndIndex);
    _frame.gameObject.SetActive(_bonusIconIds.ToList().IndexOf(rndIndex) != -1);
  }
}
