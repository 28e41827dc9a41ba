using UnityEngine;
using TMPro;

public class PatrickStageLocalizer : BonusStageLocalizer
{
    public TextMeshProUGUI Multiplier;
    public TextMeshProUGUI Pick;
    public TextMeshProUGUI ChooseOne;

    public override void Start()
    {
        base.Start();

        // Without a FontsController instance the extra labels keep their existing font, but
        // SwitchLanguage still sets their text.
        if (FontsController.Instance == null)
        {
            return;
        }

        if (Multiplier != null)
        {
            Multiplier.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Pick != null)
        {
            Pick.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (ChooseOne != null)
        {
            ChooseOne.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }
    }

    public override void SwitchLanguage()
    {
        // The base text update runs first, so the shared bonus stage labels change together with
        // these.
        base.SwitchLanguage();


        if (Multiplier != null)
        {
            Multiplier.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Multiplier"];
        }

        if (Pick != null)
        {
            Pick.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Pick"];
        }

        if (ChooseOne != null)
        {
            ChooseOne.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["ChooseOne"];
        }
    }
}
