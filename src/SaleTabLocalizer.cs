/*
 * Sets fonts and the sale caption on a sale tab. Start calls base.Start instead of setting
 * TextsNode itself, restyles every TextMeshProUGUI under this object, then sets Sale from
 * "Common". SwitchLanguage reapplies both font and text for Sale only.
 */
using UnityEngine;
using TMPro;


public class SaleTabLocalizer : LocalizerBase
{
    public TextMeshProUGUI Sale;

    public override void Start()
    {
        base.Start();

        // GetComponentsInChildren also returns components on this object itself and, by default,
        // skips inactive children.
        TextMeshProUGUI[] texts = gameObject.GetComponentsInChildren<TextMeshProUGUI>();

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Sale != null)
        {
            Sale.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            // TextsNode is not set in this class, so this lookup relies on the value base.Start
            // leaves there.
            Sale.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Sale"];
        }
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Sale != null)
        {
            Sale.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            Sale.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Sale"];
        }
    }
}
