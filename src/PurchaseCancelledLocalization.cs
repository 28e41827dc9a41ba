/*
 * Prepares the purchase-cancelled popup. Start subscribes to language changes, sets TextsNode,
 * stores the static Instance and applies the current font to the title and message. SwitchLanguage
 * only runs the base handling and assigns no label text.
 */
using UnityEngine;
using TMPro;

public class PurchaseCancelledLocalization : LocalizerBase
{
    public static PurchaseCancelledLocalization Instance;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message1;

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;

        TextsNode = FontsController.PopupsNode;

        Instance = this;

        if (Title != null)
            Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Message1 != null)
        {
            Message1.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            // The message is hidden at Start while the double sale is active and stays hidden in
            // this class afterwards.
            if (OffersManager.DoubleSaleActive)
            {
                Message1.gameObject.SetActive(false);
            }
        }

        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Title != null)
        {
        }
    }
}
