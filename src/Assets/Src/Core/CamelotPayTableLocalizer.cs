/*
 * Collects every public TextMeshPro field of the Camelot paytable by reflection, keyed by field
 * name, and gives each the selected font. Start parses the CommonNames asset into TextsNodeCommon
 * before building that map, and SwitchLanguage depends on both. For each registered field,
 * SwitchLanguage looks up the field name as a text key: the common names file is used when it has
 * the key, and this localizer's own texts otherwise. For example, the field SwordDesc looks up the
 * key "SwordDesc".
 */
using UnityEngine;
using Assets.Src.Core;
using System.Reflection;
using TMPro;

namespace Assets.Src.Core
{
    public class CamelotPayTableLocalizer : LocalizerBase
    {

        public static CamelotPayTableLocalizer Instance;
        private SimpleJSON.JSONNode TextsNodeCommon;
        public TextAsset CommonNames;

        public TextMeshPro Paytable;
        public TextMeshPro Bonus;
        public TextMeshPro Scatter;
        public TextMeshPro Wild;

        public TextMeshPro Sword;
        public TextMeshPro Shield;

        public TextMeshPro BonusDescr;
        public TextMeshPro SwordDesc;
        public TextMeshPro ShieldDesc;
        public TextMeshPro ScaterDescr;
        public TextMeshPro WildDescr;


        public TextMeshPro BackToGame;

        public TextMeshPro Paylines;

        /// <summary>
        /// Keys are field names, so each name is added once per Start; a second run on the same
        /// instance would add the same keys again.
        /// </summary>
        System.Collections.Generic.Dictionary<string, FieldInfo> _textMeshes = new System.Collections.Generic.Dictionary<string,FieldInfo>();

        public override void Start()
        {
            base.Start();

            TextsNodeCommon = SimpleJSON.JSON.Parse(CommonNames.text);

            var typeOfMe = GetType();

            foreach (var fi in typeOfMe.GetFields())
            {
                if (fi.FieldType != typeof(TextMeshPro))
                {
                    continue;
                }

                if (fi.FieldType == typeof(TextMeshPro))
                {
                    _textMeshes.Add(fi.Name, fi);
                    // The font is written to each field's object through reflection, using the
                    // index in FontsController.FontNumber.
                    typeof(TextMeshPro).GetField("font").SetValue(fi.GetValue(this), FontsController.Instance.Fonts[FontsController.FontNumber]);

                }
            }

            Instance = this;
            SwitchLanguage();
        }

        public override void SwitchLanguage()
        {
            base.SwitchLanguage();

            foreach (var kvp in _textMeshes)
            {
                // Common names take priority over this localizer's own texts whenever the current
                // language's common entry contains the field name.
                if ((TextsNodeCommon[LocalizationSettings.GetStringLanguage()] as SimpleJSON.JSONClass).m_Dict.ContainsKey(kvp.Key))
                {
                    var findStr = (string)(TextsNodeCommon[LocalizationSettings.GetStringLanguage()][kvp.Key]);
                    ((TextMeshPro)kvp.Value.GetValue(this)).text = findStr;
                }
                else
                {
                    var findStr = (string)(TextsNode[LocalizationSettings.GetStringLanguage()][kvp.Key]);
                    ((TextMeshPro)kvp.Value.GetValue(this)).text = findStr;
                }
            }
        }
    }
}
