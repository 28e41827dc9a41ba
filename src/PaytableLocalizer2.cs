using UnityEngine;
using TMPro;

public class PaytableLocalizer2 : LocalizerBase
{
    /// <summary>
    /// Separate from PaytableLocalizer.Instance. The wild-multiplier labels read the other class's
    /// instance, not this one.
    /// </summary>
    public static PaytableLocalizer2 Instance;

    public TextMeshPro Paytable;
    public TextMeshPro Bonus;
    public TextMeshPro Scatter;
    public TextMeshPro Wild;
    public TextMeshPro Special;
    public TextMeshPro BonusDescr;
    public TextMeshPro ScatterDescr;
    public TextMeshPro ScatterDescr2;
    public TextMeshPro WildDescr;
    public TextMeshPro BackToGame;
    public TextMeshPro Paylines;

    public override void Start()
    {
        base.Start();

        if (Paytable != null)
        {
            Paytable.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Bonus != null)
        {
            Bonus.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Scatter != null)
        {
            Scatter.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Wild != null)
        {
            Wild.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Special != null)
        {
            Special.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (BonusDescr != null)
        {
            BonusDescr.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (ScatterDescr != null)
        {
            ScatterDescr.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (ScatterDescr2 != null)
        {
            ScatterDescr2.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (WildDescr != null)
        {
            WildDescr.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (BackToGame != null)
        {
            BackToGame.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Paylines != null)
        {
            Paylines.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        // Set after base.Start has parsed TextsNode and the fonts are applied, so code that reads
        // Instance.TextsNode after this finds it parsed.
        Instance = this;

        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Paytable != null)
        {
            // Only text changes on a language switch; fonts stay as they were set in Start.
            Paytable.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Paytable"];
        }

        if (Bonus != null)
        {
            Bonus.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Bonus"];
        }

        if (Scatter != null)
        {
            Scatter.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Scatter"];
        }

        if (Wild != null)
        {
            Wild.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Wild"];
        }

        if (Special != null)
        {
            Special.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Special"];
        }

        if (BonusDescr != null)
        {
            BonusDescr.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["BonusDescr"];
        }

        if (ScatterDescr != null)
        {
            // Reads the key ScaterDescr exactly as it is spelled in the texts. Renaming it here
            // without changing the asset breaks the lookup.
            ScatterDescr.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["ScaterDescr"];
        }

        if (ScatterDescr2 != null)
        {
            // Builds three lines with counts fixed in code. If Scatter is "S" and FreeSpins is
            // "F", the label shows "5 S = 20 F", "4 S = 10 F" and "3 S = 5 F" on separate lines.
            // PaytableLocalizer builds the same text, so keep the two in step.
            ScatterDescr2.text = "5 " + (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Scatter"] + " = 20 " + (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FreeSpins"] +
                                "\n" + "4 " + (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Scatter"] + " = 10 " + (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FreeSpins"] +
                                "\n" + "3 " + (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Scatter"] + " = 5 " + (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FreeSpins"];
        }

        if (WildDescr != null)
        {
            WildDescr.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["WildDescr"];
        }

        if (BackToGame != null)
        {
            BackToGame.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["BackToGame"];
        }

        if (Paylines != null)
        {
            Paylines.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Paylines"];
        }
    }
}
