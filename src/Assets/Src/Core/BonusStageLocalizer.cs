/*
 * Fills a bonus stage's total-winnings and hint texts in the current language and gives them the
 * font picked in FontsController. Start registers the static Instance, runs the static OnStart
 * callback, sets the fonts and then calls SwitchLanguage, which can also be called again after a
 * language change.
 */
using UnityEngine;
using Assets.Src.Core;
using TMPro;

    public class BonusStageLocalizer : LocalizerBase
    {

        public static BonusStageLocalizer Instance;

        public int Stage;

        public TextMeshProUGUI TotalWinnings;
        public TextMeshProUGUI Hint;

        public static System.Action OnStart;

        public override void Start()
        {
            base.Start();
            Instance = this;

            if (OnStart != null)
            {
                OnStart();
            }


            if (TotalWinnings != null)
            {
                TotalWinnings.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }

            if (Hint != null)
            {
                Hint.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }

            SwitchLanguage();
        }

        public override void SwitchLanguage()
        {
            base.SwitchLanguage();

            if (TotalWinnings != null)
            {
                // The lookup key is spelled "TotalWinnigs" and must match the texts file exactly.
                TotalWinnings.text = (string)(TextsNode[LocalizationSettings.GetStringLanguage()]["TotalWinnigs"]);
            }

            if (Hint != null)
            {
                // The hint key is built from the stage number, so Stage 2 reads "Hint2".
                Hint.text = (string)(TextsNode[LocalizationSettings.GetStringLanguage()]["Hint" + Stage]);
            }
        }
    }
