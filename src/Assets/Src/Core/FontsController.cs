/*
 * Keeps a single font controller. The first instance becomes Instance; later ones destroy their
 * object before doing anything else. The first one parses the popups and Facebook posts JSON into
 * static nodes, rewrites achievement names and messages in the current language, and marks fonts
 * as ready in ResourceInitializer. Localizers read Fonts at the index in the static FontNumber,
 * which defaults to 0.
 */
using UnityEngine;
using TMPro;

    public class FontsController : MonoBehaviour
    {
        public static FontsController Instance;
        public static int FontNumber = 0;
        public TextMeshProFont[] Fonts;
        public TextAsset PopupsJson;
        public TextAsset FacebookPostsAsset;
        public static SimpleJSON.JSONNode PopupsNode;
        public static SimpleJSON.JSONNode FacebookPostsNode;


        void Start()
        {
            Debug.LogWarning("Fonts controller owner = " + gameObject);

            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
                // Returning here keeps a duplicate from re-parsing the texts or signalling
                // readiness a second time.
                return;
            }

            PopupsNode = SimpleJSON.JSONNode.Parse(Instance.PopupsJson.text);
            FacebookPostsNode = SimpleJSON.JSONNode.Parse(Instance.FacebookPostsAsset.text);

            // Achievements are matched to localized entries by list position, so entry i of
            // AchievementNames and AchievementDescription must belong to achievement i; names or
            // messages that are null are left untouched.
            for(int i = 0; i < AchievementsManager.AchievementsList.Count; i++)
            {
                if (AchievementsManager.AchievementsList[i].AchievementName != null)
                {
                    AchievementsManager.AchievementsList[i].AchievementName = PopupsNode[LocalizationSettings.GetStringLanguage()]["Achivement"]["AchievementNames"][i];
                }
                if (AchievementsManager.AchievementsList[i].Message != null)
                {
                    AchievementsManager.AchievementsList[i].Message = PopupsNode[LocalizationSettings.GetStringLanguage()]["Achivement"]["AchievementDescription"][i];
                }
            }

            // Readiness is set only after the texts and achievements are localized.
            ResourceInitializer.Instance.FontsControllerInitialized = true;
        }
    }

