/*
 * Holds one bonus wheel's sector labels, images and glows. On start it gives each sector an angle
 * of 85 + 24 * i degrees, wrapped past 360, and turns the wheel to a random sector's angle, kept
 * as StartAngle. DailyBonusController matches win amounts to these labels and angles, and dims the
 * other sectors through HighlightSector.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Wheel : MonoBehaviour {
    public TextMeshProUGUI[] WheelWinPositions;
    public string[] NormalStringPositions;
    public Image[] Sectors;
    public GameObject[] Glows;

    public float[] SectorAngles;
    public float StartAngle;

    public Button SpinButton;
    public GameObject Strip;
    public GameObject SpinGlow;

    // Use this for initialization
    void Start () {
        NormalStringPositions = new string[WheelWinPositions.Length];
        SectorAngles = new float[WheelWinPositions.Length];
        for (int i = 0; i < WheelWinPositions.Length; i++) {
            NormalStringPositions[i] = WheelWinPositions[i].text;
            // With 24 degree steps, 15 sectors make a full turn; for example, i = 12 gives 373,
            // which wraps to 13.
            SectorAngles[i] = 85 + i * 24;
            if (SectorAngles[i] > 360)
                SectorAngles[i] -= 360;
        }

        var currentAngle = gameObject.transform.eulerAngles;

        // The int overload of Random.Range excludes the upper bound, so the result is always a
        // valid sector index.
        StartAngle = SectorAngles[Random.Range(0, WheelWinPositions.Length)];
        currentAngle.z = StartAngle;

        gameObject.transform.eulerAngles = currentAngle;
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Greys every sector except the chosen one; CanselHighlight sets them all back to white.
    /// </summary>
    public void HighlightSector (int sector) {
        for (int i = 0; i < Sectors.Length; i++) {
            if (i != sector) {
                Sectors[i].color = Color.gray;
            }
        }
    }

    public void CanselHighlight () {
        foreach (var element in Sectors) {
            element.color = Color.white;
        }
    }
}
