/*
 * Win screen. Show activates the panel, shows the time, and opens the win tutorial while
 * Perloader.ins.Tutorials[3] is 0. CompleteMission fills in the level name, mission texts, stars
 * and reward texts, credits the gold to Gold and GoldAll, and posts score and gold to the Firebase
 * leaderboards. The rewarded video pays that gold again through goldHold, so CompleteMission must
 * run before ShowAdWatch.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BRITEVEX.Battle;
using BRITEVEX.UI.IAP;
using System;
using BRITEVEX.DailyQuest;
using BRITEVEX.Achievement;
using UnityEngine.Advertisements;

namespace BRITEVEX.UI.InGame
{
    public class PanelWin : MonoBehaviour
    {
        [SerializeField] private Button mainMenuBtn;
        [SerializeField] private Button restartBtn;
        [SerializeField] private Button nextLevelBtn;
        [SerializeField] private TextMeshProUGUI mission2Txt;
        [SerializeField] private TextMeshProUGUI mission3Txt;
        [SerializeField] private TextMeshProUGUI timeTxt;
        [SerializeField] private GameObject doneOrNotImg2;
        [SerializeField] private GameObject doneOrNotImg3;
        [SerializeField] private Image starMission2;
        [SerializeField] private Image starMission3;
        [SerializeField] private Sprite spriteStar;
        [SerializeField] private GameObject star2;
        [SerializeField] private GameObject star3;
        [SerializeField] private TextMeshProUGUI expText;
        [SerializeField] private TextMeshProUGUI goldText;
        [SerializeField] private TextMeshProUGUI gemText;
        [SerializeField] private TextMeshProUGUI skillPointText;
        [SerializeField] private TextMeshProUGUI bestTimeText;
        [SerializeField] private TextMeshProUGUI nameLevelText;
        [SerializeField] private Button videoX2Btn;
        public TutorialPanelWin tutorial;
        private int goldHold;
        void Start()
        {
            mainMenuBtn.onClick.AddListener(OnMenu);
            restartBtn.onClick.AddListener(OnPlayAgian);
            nextLevelBtn.onClick.AddListener(NextLevel);
            videoX2Btn.onClick.AddListener(ShowAdWatch);
        }
        private void OnMenu()
        {
            BattleManager.ins.OnMenu();
        }
        private void OnPlayAgian()
        {
            BattleManager.ins.PlayAgain();
        }
        private void NextLevel()
        {
            BattleManager.ins.PlayNext();
            // Random.Range(0, 100) yields 0 to 99, so this gives a 50% chance of setting
            // isLoadInterstitial.
            if (UnityEngine.Random.Range(0, 100) < 50)
            { Perloader.ins.isLoadInterstitial = true; }
          
        }

        public void Show(int time)
        {
            gameObject.SetActive(true);
            timeTxt.text = time.ToMinandSec();
            // TutorialPanelWin sets this flag to 1 when it is skipped or finished, so the tutorial
            // appears only until then.
            if (Perloader.ins.Tutorials[3] == 0)
            { tutorial.Show(); } 
        }

        /// <summary>
        /// isMisson2 and isMisson3 say which extra missions were met, and isX2Video only decides
        /// whether the video button appears. Levels are numbered as in PanelLose, so world 2 map 5
        /// gives indexLv 15.
        /// </summary>
        public void CompleteMission(bool isMisson2, bool isMisson3, int gold, int exp, int gem, int skillPoint, int bestTime, bool isX2Video)
        {
            int indexLv = 0;
            if (LevelManager.ins.indexWorld == 1)
            {   indexLv = LevelManager.ins.indexMapBattle;
                nameLevelText.text = "Lagash world 1-" + LevelManager.ins.indexMapBattle; }
            else if (LevelManager.ins.indexWorld == 2)
            {   nameLevelText.text = "Lagash world 2-" + LevelManager.ins.indexMapBattle;
                indexLv = LevelManager.ins.indexMapBattle + 10; }
            else if (LevelManager.ins.indexWorld == 3)
            {   nameLevelText.text = "Lagash world 3-" + LevelManager.ins.indexMapBattle;
                indexLv = LevelManager.ins.indexMapBattle + 20; }
            else if (LevelManager.ins.indexWorld == 4)
            {   nameLevelText.text = "Lagash world 4-" + LevelManager.ins.indexMapBattle;
                indexLv = LevelManager.ins.indexMapBattle + 30; }
            mission2Txt.text = Perloader.ins.missionInformations[indexLv - 1].Mission2;
            mission3Txt.text = Perloader.ins.missionInformations[indexLv - 1].Mission3;
            // Kept so that a finished video can add the same amount a second time.
            goldHold = gold;

            if (isMisson2)
            {doneOrNotImg2.SetActive(true);
                starMission2.sprite = spriteStar;
                star2.SetActive(true);
            }
            if (isMisson3)
            {doneOrNotImg3.SetActive(true);
                starMission3.sprite = spriteStar;
                star2.SetActive(true);
            }
            // star3 appears only when both extra missions were met.
            if (isMisson2 && isMisson3)
            {star3.SetActive(true);}

            goldText.text = gold.ToString();
            expText.text = exp.ToString();
            gemText.text = gem.ToString();
            skillPointText.text = skillPoint.ToString();
            bestTimeText.text = bestTime.ToMinandSec();

            // Gold is credited here whether or not the video is watched later; a finished video
            // adds a second, equal amount.
            Perloader.ins.Gold += gold;
            Perloader.ins.GoldAll += gold;
            if (isX2Video)
            { videoX2Btn.gameObject.SetActive(true); }
            

            // The leaderboard entries use totals that already include this win's gold, and the
            // hero index is sent one-based.
            FireBaseManager.ins.AddScoreToLeaders(Perloader.ins.Name, Perloader.ins.ExpAll, Perloader.ins.indexHero + 1);
            FireBaseManager.ins.AddGoldToLeaders(Perloader.ins.Name, Perloader.ins.GoldAll);
            // By the mapping above, only world 1 map 10 gives indexLv 10.
            if (indexLv == 10)
            { Perloader.ins.review = 1; }
        }

        public void ShowAdWatch()
        {
            Facebook.Unity.FB.LogAppEvent("video_x2coin");
            // If no rewarded ad is ready, nothing happens and the button stays visible.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleAdResultWatchVideo };
                Advertisement.Show("rewardedVideo", options);
            }
        }
        /// <summary>
        /// Only a finished ad pays; a skipped or failed result leaves the gold and the button
        /// unchanged. For gold 120, Finished adds 120 more and the text shows 240.
        /// </summary>
        private void HandleAdResultWatchVideo(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Skipped:
                    return;
                case ShowResult.Failed:
                    return;
                case ShowResult.Finished:
                    Perloader.ins.Gold += goldHold;
                    Perloader.ins.GoldAll += goldHold;
                    videoX2Btn.gameObject.SetActive(false);
                    goldText.text = (goldHold*2).ToString();
                    // Both counters go up by one for each finished video.
                    DailyQuestManager.ins.valueReallyDialyQuest[25]++;
                    AchievementManager.ins.valueReallyAchievement[30]++;
                    break;
            }
        }



    }
}
