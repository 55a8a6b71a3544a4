/*
 * Keeps one scene-wide GameManager that holds Inspector references to the game's screens and
 * dialogs. On start it shows the main screen and applies the saved effect and background volumes
 * to the audio mixer.
 */
using DG.Tweening;
using BRITEVEX.UI.Achievement;
using BRITEVEX.UI.DailyQuest;
using BRITEVEX.UI.Setting;
using BRITEVEX.UI.Main;
using BRITEVEX.UI.Upgrade;
using BRITEVEX.UI.Map;
using BRITEVEX.UI.Shop;
using BRITEVEX.UI.StarterPack;
using BRITEVEX.UI.Invesment;
using BRITEVEX.UI.VideoRewards;
using BRITEVEX.UI.RateUS;
using BRITEVEX.UI.Notification;
using BRITEVEX.UI.Tourament;
using UnityEngine;
using UnityEngine.Audio;
using BRITEVEX.UI.Exit;
using BRITEVEX.UI.Rank;
using BRITEVEX.UI.LeaderBoardDialog;
using BRITEVEX.UI.Review;

namespace BRITEVEX
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start rather than Awake, so other scripts can read GameManager.ins only
        /// after this object's Start has run; a second copy destroys its own GameObject.
        /// </summary>
        public static GameManager ins;
        public AudioMixer masterMixer;
        [Header("References-Windows")]
        public SplashScreen splashScreen;
        public MainScreen mainScreen;
        public UpgradeScreen upgradeScreen;
        public MapScreen mapScreen;
        public TouramentScreen tourScreen;
        public AchievementDialog achievementDialog;
        public DailyQuestDialog dailyQuestDialog;
        public SettingDialog settingDialog;
        public PlayGameDialog playGameDialog;
        public ShopDialog shopDialog;
        public StarterPackDialog starterPackDialog;
        public InvestmentDialog invesmentDialog;
        public VideoRewardsDialog videoRewardsDialog;
        public ExitDialog exitDialog;
        public RankAndStatsDialog rankStatsDialog;
        public NotificationDialog notificationDialog;
        public LeaderBoardDialog leaderboardDialog;
        public RateUsDialog rateUsDialog;
        public ReviewDialog reviewDialog;
        public PlayTourDialog playTourDialog;
        // Use this for initialization
        void Start()
        {
            if (ins == null) { ins = this; }
            else { Destroy(this.gameObject); }
            mainScreen.Show();
            // Perloader.ins must already exist here. fxVol and bgVol go straight to the mixer's
            // exposed SFXVol and BackGroundVol parameters, whose names must match the mixer asset.
            this.masterMixer.SetFloat("SFXVol", Perloader.ins.fxVol);
            this.masterMixer.SetFloat("BackGroundVol", Perloader.ins.bgVol);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
