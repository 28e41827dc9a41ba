using UnityEngine;
using TMPro;

public class MiamiStageLocalizer : BonusStageLocalizer
{
    public TextMeshProUGUI RiscTitle;
    public TextMeshProUGUI Question;
    public TextMeshProUGUI RiscButton;
    public TextMeshProUGUI TakeButton;

    public override void Start()
    {
        base.Start();

        if (RiscTitle != null)
        {
            RiscTitle.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Question != null)
        {
            Question.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (RiscButton != null)
        {
            RiscButton.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (TakeButton != null)
        {
            TakeButton.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (RiscTitle != null)
        {
            // Risc and Risk are separate keys: the title reads Risc and the button reads Risk, so
            // the texts must contain both.
            RiscTitle.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Risc"];
        }

        if (Question != null)
        {
            Question.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["RiscDescr"];
        }

        if (RiscButton != null)
        {
            RiscButton.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Risk"];
        }

        if (TakeButton != null)
        {
            TakeButton.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Take"];
        }
    }
}
