using UnityEngine;
using TMPro;

public class PatrickLocalizer : SlotLocalizer
{
    public TextMeshProUGUI[] Wilds;
    public TextMeshProUGUI WildDescr2X;
    public TextMeshProUGUI WildDescr3X;

    public override void Start()
    {
        base.Start();

        foreach (var text in Wilds)
        {
            text.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (WildDescr2X != null)
        {
            WildDescr2X.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (WildDescr3X != null)
        {
            WildDescr3X.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        // Labels are numbered by position starting at 1. Three entries read "1X W", "2X W" and "3X
        // W", where W is the Wild text. That word comes from PaytableLocalizer.Instance, which is
        // set only once that localizer has run Start.
        if (Wilds.Length > 0)
        {
            var i = 1;
            foreach (var text in Wilds)
            {
                text.text = i + "X " + (string)PaytableLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Wild"];
                i++;
            }
        }

        if (WildDescr2X != null)
        {
            WildDescr2X.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Wild2X"];
        }

        if (WildDescr3X != null)
        {
            WildDescr3X.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Wild3X"];
        }
    }
}
