/*
 * Base for bonus stages. It holds the shared win labels, hint and clickable objects, resets the
 * total to 0 on start, and routes each object's click to the overridable OnClick.
 */
using UnityEngine;

public class BonusStage : MonoBehaviour 
{
    public ClickableObject[] ClickableObjects;
    public GameObject TotalWin;
    public GameObject Hint;
    public TMPro.TextMeshProUGUI TotalWinValue;
    public TMPro.TextMeshProUGUI[] WinValues;
    public AudioClip WinSound;
    
	public virtual void Start()
    {
        TotalWinValue.text = "0";

        foreach (var item in ClickableObjects)
        {
            item.MouseClick += OnClick;
        }
    }

	public virtual void Update() { }

    protected virtual void OnClick(ClickableObject clickableObject)
    {
    }
}
