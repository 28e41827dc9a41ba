/*
 * Adds Camelot's sword and shield names and descriptions to the slot localizer. Start gives each
 * assigned text the font picked by FontsController.FontNumber, after the base setup has run.
 * SwitchLanguage fills the texts from the current language's entry under the keys Sword,
 * SwordDesc, Shield and ShieldDesc. Text fields left unassigned are skipped in both steps.
 */
using UnityEngine;
using TMPro;

namespace Assets.Src.Core
{
    public class CamelotLocalizer : SlotLocalizer
    {
        public TextMeshProUGUI SwordName;
        public TextMeshProUGUI SwordDescr;
        public TextMeshProUGUI ShieldName;
        public TextMeshProUGUI ShieldDescr;

        public override void Start()
        {
            // Base setup runs first; this Start then only sets fonts, and the texts themselves are
            // written only by SwitchLanguage.
            base.Start();

            if (SwordName != null)
            {
                SwordName.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }

            if (SwordDescr != null)
            {
                SwordDescr.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }

            if (ShieldName != null)
            {
                ShieldName.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }

            if (ShieldDescr != null)
            {
                ShieldDescr.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }
        }

        public override void SwitchLanguage()
        {
            // Base texts are switched first, then the four Camelot texts are overwritten.
            base.SwitchLanguage();

            if (SwordName != null)
            {
                SwordName.text = (string)(TextsNode[LocalizationSettings.GetStringLanguage()]["Sword"]);
            }

            if (SwordDescr != null)
            {
                SwordDescr.text = (string)(TextsNode[LocalizationSettings.GetStringLanguage()]["SwordDesc"]);
            }

            if (ShieldName != null)
            {
                ShieldName.text = (string)(TextsNode[LocalizationSettings.GetStringLanguage()]["Shield"]);
            }

            if (ShieldDescr != null)
            {
                ShieldDescr.text = (string)(TextsNode[LocalizationSettings.GetStringLanguage()]["ShieldDesc"]);
            }
        }
    }
}
