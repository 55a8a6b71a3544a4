/*
 * Drives the pre-battle dialog for one map. On Show it hides the booster detail panel, writes the
 * six booster counts, and fills the level title, mission texts and three mission stars. It reads
 * the world, map and difficulty from LevelManager and the saved progress from Perloader. Tapping a
 * booster slot calls OnClickBooster, which shows that booster's price and description, toggles its
 * selection circle, and remembers the slot, price and currency for OnBuy. OnBuy spends gold or
 * gem, adds one to the count, advances a daily-quest counter and selects the booster. OnPlayGame
 * turns the active circles into LevelManager.boosterCanUse, consumes slots 2 to 5, starts loading
 * the Battle scene and logs an app event.
 */
using Facebook.Unity;
using BRITEVEX.Battle;
using BRITEVEX.Contans;
using BRITEVEX.DailyQuest;
using BRITEVEX.Map;
using BRITEVEX.UISystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.Map
{
    /// <summary>
    /// Screen that keeps no booster counts or progress of its own: every count, balance and star
    /// value is read from or written to the Perloader, LevelManager and DailyQuestManager
    /// singletons each time it is needed.
    /// </summary>
    public class PlayGameDialog : UISystemScreen
    {
        /// <summary>
        /// Title label, set by DefaultMission to the world number and the map number inside that
        /// world.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI nameLevel;
        [SerializeField]
        private Button btnPlayGame;
        /// <summary>
        /// One count label per booster slot, indexed like Perloader.ins.CountBooster.
        /// DefaultCountBooster writes indices 0 to 5, and OnBuy rewrites only the slot just bought.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI[] numberBooster;
        /// <summary>
        /// Detail-panel picture, set from boosterSprite at the clicked slot's index.
        /// </summary>
        [SerializeField]
        private Image imgBooster;
        /// <summary>
        /// Name and description labels in the detail panel, filled from the boosterInformations
        /// entry of the clicked slot.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI nameText;
        [SerializeField]
        private TextMeshProUGUI desText;
        /// <summary>
        /// Its interactable state is recomputed from the current balance each time a slot is
        /// clicked, and OnBuy can switch it off again after a purchase.
        /// </summary>
        [SerializeField]
        private Button btnBuy;
        /// <summary>
        /// Price label, showing the clicked booster's value as plain text.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI valueText;
        /// <summary>
        /// Currency icon next to the price: goldorGemSprite[0] for boosters of type Gold, and
        /// goldorGemSprite[1] for every other type.
        /// </summary>
        [SerializeField]
        private Image goldOrGem;
        /// <summary>
        /// Booster pictures indexed by slot; OnClickBooster reads indices 0 to 5.
        /// </summary>
        [SerializeField]
        private Sprite[] boosterSprite;
        [SerializeField]
        private Sprite[] goldorGemSprite;
        /// <summary>
        /// Selection markers, one per slot. Whether each marker is active in the hierarchy is the
        /// selection state itself: OnPlayGame reads it back, and no other field records which
        /// boosters were picked.
        /// </summary>
        [SerializeField]
        private GameObject[] circles;
        /// <summary>
        /// Detail panel for the clicked booster. OnClickBooster(-1) hides it and any slot click
        /// from 0 to 5 shows it again.
        /// </summary>
        [SerializeField]
        private GameObject panelBottom;
        /// <summary>
        /// Slot, price and currency of the last clicked booster, kept so OnBuy knows what to charge
        /// and which count to raise. Each new click overwrites them; numberBoost and value start at
        /// 0 until the first click.
        /// </summary>
        private int numberBoost;
        private int value;
        private Types typeValue;
        /// <summary>
        /// Text labels for the second and third missions of the current map, filled by
        /// DefaultMission from missionInformations.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI mission2;
        [SerializeField]
        private TextMeshProUGUI mission3;
        /// <summary>
        /// Star images for the three missions; DefaultMission decides which of them show the
        /// reached sprite.
        /// </summary>
        [SerializeField]
        private Image starMission1;
        [SerializeField]
        private Image starMission2;
        [SerializeField]
        private Image starMission3;
        /// <summary>
        /// DefaultMission first sets all three stars to index 1, then switches the reached stars to
        /// index 0.
        /// </summary>
        [SerializeField]
        private Sprite[] spriteStarOnOrOff;
        /// <summary>
        /// Map number counted across worlds, derived in DefaultMission and reused by OnPlayGame's
        /// analytics event. It is the one-based position in missionInformations.
        /// </summary>
        private int indexMap;

        /// <summary>
        /// Listeners are wired once here, so Show can run many times without adding duplicate click
        /// handlers.
        /// </summary>
        private void Start()
        {
            btnPlayGame.onClick.AddListener(OnPlayGame);
            btnBuy.onClick.AddListener(OnBuy);
        }

        /// <summary>
        /// Commits the chosen boosters and leaves for the battle. The selection is taken entirely
        /// from which circles are active at the moment Play is pressed.
        /// </summary>
        private void OnPlayGame()
        {
            // The Battle load is requested before the booster flags are written below; the rest of
            // this method still runs in this same call.
            LoadingPanel.ins.LoadLevel("Battle");
            // Six flags, one per booster slot; a circle that is inactive leaves its flag false.
            // Example: with circles 1 and 4 active, flags 1 and 4 are true, and only slot 4 loses
            // one from its count.
            bool[] boosterCanUse = new bool[6];
            for (int i = 0; i < circles.Length; i++)
            {
                if (circles[i].activeInHierarchy)
                {
                    boosterCanUse[i] = true;
                    // Slots 0 and 1 are enabled for the battle without lowering their counts; only
                    // slots 2 to 5 are spent when play starts.
                    if (i != 0 && i != 1)
                    {
                        Perloader.ins.CountBooster[i]--;
                    }
                }
            }
            // Hands the whole flag array to LevelManager, replacing any array set by an earlier
            // play.
            LevelManager.ins.boosterCanUse = boosterCanUse;
            // Clears the UISystemManager dialog list once the play choice is committed.
            UISystemManager.Dialogs.Clear();

            // The event name joins the cross-world map number and the difficulty value. For
            // example, world 2 map 3 gives indexMap 13 and a name that starts "level_13_mode_".
            // The value 1 counts a single play.
            FB.LogAppEvent("level_" + indexMap + "_mode_" + LevelManager.ins.diff + "_Play", 1f, null);
        }

        /// <summary>
        /// Order matters: the detail panel is hidden first, and the counts and missions are
        /// refreshed before base.Show displays the screen. Selection circles are not reset here, so
        /// choices made on an earlier showing stay active.
        /// </summary>
        public override void Show()
        {
            OnClickBooster(-1);
            DefaultCountBooster();
            DefaultMission();
            base.Show();
        }

        /// <summary>
        /// Copies Perloader's counts into the six labels, so numberBooster and CountBooster each
        /// need at least six entries.
        /// </summary>
        private void DefaultCountBooster()
        {
            numberBooster[0].text = Perloader.ins.CountBooster[0].ToString();
            numberBooster[1].text = Perloader.ins.CountBooster[1].ToString();
            numberBooster[2].text = Perloader.ins.CountBooster[2].ToString();
            numberBooster[3].text = Perloader.ins.CountBooster[3].ToString();
            numberBooster[4].text = Perloader.ins.CountBooster[4].ToString();
            numberBooster[5].text = Perloader.ins.CountBooster[5].ToString();
        }

        /// <summary>
        /// Sets the title, mission texts and stars for the map chosen in LevelManager. It computes
        /// indexMap first, because the mission lookup depends on it.
        /// </summary>
        private void DefaultMission()
        {
            // Each world adds a block of ten to the map number: world 3 map 4 gives indexMap 24
            // and a title ending "3-4". For any world outside 1 to 4, neither indexMap nor the
            // title changes, so the values from the previous showing carry over (indexMap is 0 on
            // first use).
            if (LevelManager.ins.indexWorld == 1)
            {
                indexMap = LevelManager.ins.indexMapBattle;
                nameLevel.text = "Lagash world 1-" + LevelManager.ins.indexMapBattle;
            }
            else if (LevelManager.ins.indexWorld == 2)
            {
                indexMap = LevelManager.ins.indexMapBattle + 10;
                nameLevel.text = "Lagash world 2-" + LevelManager.ins.indexMapBattle;
            }
            else if (LevelManager.ins.indexWorld == 3)
            {
                indexMap = LevelManager.ins.indexMapBattle + 20;
                nameLevel.text = "Lagash world 3-" + LevelManager.ins.indexMapBattle;
            }
            else if (LevelManager.ins.indexWorld == 4)
            {
                indexMap = LevelManager.ins.indexMapBattle + 30;
                nameLevel.text = "Lagash world 4-" + LevelManager.ins.indexMapBattle;
            }



            // indexMap is one-based, so world 3 map 4 reads missionInformations[23]. Only missions
            // 2 and 3 get text here; no first-mission label is set.
            mission2.text = Perloader.ins.missionInformations[indexMap - 1].Mission2;
            mission3.text = Perloader.ins.missionInformations[indexMap - 1].Mission3;

            // Resets all stars to index 1 so stars from a previously shown map do not linger; the
            // branches below only ever switch stars to index 0.
            starMission1.sprite = spriteStarOnOrOff[1];
            starMission2.sprite = spriteStarOnOrOff[1];
            starMission3.sprite = spriteStarOnOrOff[1];

            // Picks the saved progress array by world and difficulty, and any difficulty other
            // than Normal or Hard uses the Crazy array. Every array is indexed by indexMapBattle -
            // 1, so map 1 is entry 0.
            if (LevelManager.ins.indexWorld == 1)
            {
                if (LevelManager.ins.diff == CONSTANTS.Difficulty.Normal)
                {
                    // The stored value decides which stars light up. A value of 0 or less lights
                    // none, 1 lights star 1, 2 lights stars 1 and 2, and 3 lights stars 1 and 3.
                    // Any value above 3 lights all three. The same mapping repeats for every world
                    // and difficulty below.
                    if (Perloader.ins.World1Mission_Normal[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World1Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World1Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World1Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
                else if (LevelManager.ins.diff == CONSTANTS.Difficulty.Hard)
                {
                    // Hard progress for world 1, read from its own array with the same
                    // value-to-star mapping as Normal.
                    if (Perloader.ins.World1Mission_Hard[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World1Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World1Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World1Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
                else
                {
                    // Crazy progress for world 1; this branch also runs for any difficulty value
                    // that is neither Normal nor Hard.
                    if (Perloader.ins.World1Mission_Crazy[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World1Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World1Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World1Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
            }
            else if (LevelManager.ins.indexWorld == 2)
            {
                // World 2 reads the World2Mission arrays with the same difficulty choice and
                // value-to-star mapping as world 1.
                if (LevelManager.ins.diff == CONSTANTS.Difficulty.Normal)
                {
                    if (Perloader.ins.World2Mission_Normal[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World2Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World2Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World2Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
                else if (LevelManager.ins.diff == CONSTANTS.Difficulty.Hard)
                {
                    if (Perloader.ins.World2Mission_Hard[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World2Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World2Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World2Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
                else
                {
                    if (Perloader.ins.World2Mission_Crazy[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World2Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World2Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World2Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
            }
            else if (LevelManager.ins.indexWorld == 3)
            {
                // World 3 reads the World3Mission arrays, selected and mapped the same way.
                if (LevelManager.ins.diff == CONSTANTS.Difficulty.Normal)
                {
                    if (Perloader.ins.World3Mission_Normal[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World3Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World3Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World3Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
                else if (LevelManager.ins.diff == CONSTANTS.Difficulty.Hard)
                {
                    if (Perloader.ins.World3Mission_Hard[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World3Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World3Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World3Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
                else
                {
                    if (Perloader.ins.World3Mission_Crazy[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World3Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World3Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World3Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
            }
            else if (LevelManager.ins.indexWorld == 4)
            {
                // World 4 reads the World4Mission arrays, selected and mapped the same way; for a
                // world outside 1 to 4, every star stays at index 1.
                if (LevelManager.ins.diff == CONSTANTS.Difficulty.Normal)
                {
                    if (Perloader.ins.World4Mission_Normal[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World4Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World4Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World4Mission_Normal[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
                else if (LevelManager.ins.diff == CONSTANTS.Difficulty.Hard)
                {
                    if (Perloader.ins.World4Mission_Hard[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World4Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World4Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World4Mission_Hard[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
                else
                {
                    if (Perloader.ins.World4Mission_Crazy[LevelManager.ins.indexMapBattle - 1] > 0)
                    {
                        if (Perloader.ins.World4Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 1)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World4Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 2)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                        }
                        else if (Perloader.ins.World4Mission_Crazy[LevelManager.ins.indexMapBattle - 1] == 3)
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                        else
                        {
                            starMission1.sprite = spriteStarOnOrOff[0];
                            starMission2.sprite = spriteStarOnOrOff[0];
                            starMission3.sprite = spriteStarOnOrOff[0];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Slot handler for indices 0 to 5, with -1 hiding the detail panel; any other number falls
        /// through the switch and changes nothing. Each slot case shows the booster's details, sets
        /// the buy button from the balance, toggles the slot's selection, and stores the slot,
        /// price and currency for OnBuy.
        /// </summary>
        public void OnClickBooster(int number)
        {
            switch (number)
            {
                case 0:
                    // Reopens the detail panel when it is hidden, as it is right after Show.
                    if (!panelBottom.activeInHierarchy)
                    {
                        panelBottom.SetActive(true);
                    }
                    imgBooster.sprite = boosterSprite[0];
                    nameText.text = Perloader.ins.boosterInformations[0].name;
                    desText.text = Perloader.ins.boosterInformations[0].des;
                    valueText.text = Perloader.ins.boosterInformations[0].value.ToString();
                    // Types other than Gold are priced in gems. Buy is enabled only when the price
                    // is strictly below the balance: a price of 100 with exactly 100 gold leaves
                    // it disabled, while 101 gold enables it.
                    if (Perloader.ins.boosterInformations[number].type == Types.Gold)
                    {
                        goldOrGem.sprite = goldorGemSprite[0];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gold)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    else
                    {
                        goldOrGem.sprite = goldorGemSprite[1];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gem)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    // Tapping toggles the selection: an active circle is always switched off, but
                    // an inactive one is switched on only when at least one of that booster is
                    // owned, so a slot with a zero count cannot be selected.
                    if (circles[number].activeInHierarchy)
                    {
                        circles[number].SetActive(false);
                    }
                    else
                    {
                        if (Perloader.ins.CountBooster[number] > 0)
                        {
                            circles[number].SetActive(true);
                        }
                    }
                    // Remembered for OnBuy; this replaces whatever an earlier click stored, so Buy
                    // always applies to the most recently tapped slot.
                    numberBoost = number;
                    value = Perloader.ins.boosterInformations[number].value;
                    typeValue = Perloader.ins.boosterInformations[0].type;
                    break;
                // Cases 1 to 5 repeat case 0, each using its own slot's sprite, info entry, circle
                // and count.
                case 1:
                    if (!panelBottom.activeInHierarchy)
                    {
                        panelBottom.SetActive(true);
                    }
                    imgBooster.sprite = boosterSprite[1];
                    nameText.text = Perloader.ins.boosterInformations[1].name;
                    desText.text = Perloader.ins.boosterInformations[1].des;
                    valueText.text = Perloader.ins.boosterInformations[1].value.ToString();
                    if (Perloader.ins.boosterInformations[number].type == Types.Gold)
                    {
                        goldOrGem.sprite = goldorGemSprite[0];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gold)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    else
                    {
                        goldOrGem.sprite = goldorGemSprite[1];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gem)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    if (circles[number].activeInHierarchy)
                    {
                        circles[number].SetActive(false);
                    }
                    else
                    {
                        if (Perloader.ins.CountBooster[number] > 0)
                        {
                            circles[number].SetActive(true);
                        }
                    }
                    numberBoost = number;
                    value = Perloader.ins.boosterInformations[number].value;
                    typeValue = Perloader.ins.boosterInformations[number].type;
                    break;
                case 2:
                    if (!panelBottom.activeInHierarchy)
                    {
                        panelBottom.SetActive(true);
                    }
                    imgBooster.sprite = boosterSprite[2];
                    nameText.text = Perloader.ins.boosterInformations[2].name;
                    desText.text = Perloader.ins.boosterInformations[2].des;
                    valueText.text = Perloader.ins.boosterInformations[2].value.ToString();
                    if (Perloader.ins.boosterInformations[number].type == Types.Gold)
                    {
                        goldOrGem.sprite = goldorGemSprite[0];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gold)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    else
                    {
                        goldOrGem.sprite = goldorGemSprite[1];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gem)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    if (circles[number].activeInHierarchy)
                    {
                        circles[number].SetActive(false);
                    }
                    else
                    {
                        if (Perloader.ins.CountBooster[number] > 0)
                        {
                            circles[number].SetActive(true);
                        }
                    }
                    numberBoost = number;
                    value = Perloader.ins.boosterInformations[number].value;
                    typeValue = Perloader.ins.boosterInformations[number].type;
                    break;
                case 3:
                    if (!panelBottom.activeInHierarchy)
                    {
                        panelBottom.SetActive(true);
                    }
                    imgBooster.sprite = boosterSprite[3];
                    nameText.text = Perloader.ins.boosterInformations[3].name;
                    desText.text = Perloader.ins.boosterInformations[3].des;
                    valueText.text = Perloader.ins.boosterInformations[3].value.ToString();
                    if (Perloader.ins.boosterInformations[number].type == Types.Gold)
                    {
                        goldOrGem.sprite = goldorGemSprite[0];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gold)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    else
                    {
                        goldOrGem.sprite = goldorGemSprite[1];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gem)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    if (circles[number].activeInHierarchy)
                    {
                        circles[number].SetActive(false);
                    }
                    else
                    {
                        if (Perloader.ins.CountBooster[number] > 0)
                        {
                            circles[number].SetActive(true);
                        }
                    }
                    numberBoost = number;
                    value = Perloader.ins.boosterInformations[number].value;
                    typeValue = Perloader.ins.boosterInformations[number].type;
                    break;
                case 4:
                    if (!panelBottom.activeInHierarchy)
                    {
                        panelBottom.SetActive(true);
                    }
                    imgBooster.sprite = boosterSprite[4];
                    nameText.text = Perloader.ins.boosterInformations[4].name;
                    desText.text = Perloader.ins.boosterInformations[4].des;
                    valueText.text = Perloader.ins.boosterInformations[4].value.ToString();
                    if (Perloader.ins.boosterInformations[number].type == Types.Gold)
                    {
                        goldOrGem.sprite = goldorGemSprite[0];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gold)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    else
                    {
                        goldOrGem.sprite = goldorGemSprite[1];
                        if (Perloader.ins.boosterInformations[number].value < Perloader.ins.Gem)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    if (circles[number].activeInHierarchy)
                    {
                        circles[number].SetActive(false);
                    }
                    else
                    {
                        if (Perloader.ins.CountBooster[number] > 0)
                        {
                            circles[number].SetActive(true);
                        }
                    }
                    numberBoost = number;
                    value = Perloader.ins.boosterInformations[number].value;
                    typeValue = Perloader.ins.boosterInformations[number].type;
                    break;
                case 5:
                    if (!panelBottom.activeInHierarchy)
                    {
                        panelBottom.SetActive(true);
                    }
                    imgBooster.sprite = boosterSprite[5];
                    nameText.text = Perloader.ins.boosterInformations[5].name;
                    desText.text = Perloader.ins.boosterInformations[5].des;
                    valueText.text = Perloader.ins.boosterInformations[5].value.ToString();
                    if (Perloader.ins.boosterInformations[number].type == Types.Gold)
                    {
                        goldOrGem.sprite = goldorGemSprite[0];
                        if (Perloader.ins.boosterInformations[5].value < Perloader.ins.Gold)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    else
                    {
                        goldOrGem.sprite = goldorGemSprite[1];
                        if (Perloader.ins.boosterInformations[5].value < Perloader.ins.Gem)
                        {
                            btnBuy.interactable = true;
                        }
                        else
                        {
                            btnBuy.interactable = false;
                        }
                    }
                    if (circles[number].activeInHierarchy)
                    {
                        circles[number].SetActive(false);
                    }
                    else
                    {
                        if (Perloader.ins.CountBooster[number] > 0)
                        {
                            circles[number].SetActive(true);
                        }
                    }
                    numberBoost = number;
                    value = Perloader.ins.boosterInformations[number].value;
                    typeValue = Perloader.ins.boosterInformations[number].type;
                    break;
                // Used by Show so the screen opens with the detail panel hidden. Selections and
                // the stored booster are left as they were.
                case -1:
                    panelBottom.SetActive(false);
                    break;
            }

        }

        /// <summary>
        /// Buys one of the last clicked booster, using the slot, price and currency stored by
        /// OnClickBooster. The balance is lowered only when it covers the price, and then by
        /// exactly the price: 250 gold with a 100 gold price leaves 150.
        /// </summary>
        public void OnBuy()
        {
            if (typeValue == Types.Gold)
            {
                if (Perloader.ins.Gold >= value)
                {
                    Perloader.ins.Gold -= value;
                }
            }
            else
            {
                if (Perloader.ins.Gem >= value)
                {
                    Perloader.ins.Gem -= value;
                }
            }
            // Adds one to the stored slot's count and advances the daily-quest counter fixed for
            // that slot: slot 0 uses 13, slot 1 uses 12, slot 2 uses 11, slot 3 uses 15, slot 4
            // uses 16 and slot 5 uses 14.
            Perloader.ins.CountBooster[numberBoost]++;
            switch (numberBoost)
            {
                case 0:
                    DailyQuestManager.ins.valueReallyDialyQuest[13]++;
                    break;
                case 1:
                    DailyQuestManager.ins.valueReallyDialyQuest[12]++;
                    break;
                case 2:
                    DailyQuestManager.ins.valueReallyDialyQuest[11]++;
                    break;
                case 3:
                    DailyQuestManager.ins.valueReallyDialyQuest[15]++;
                    break;
                case 4:
                    DailyQuestManager.ins.valueReallyDialyQuest[16]++;
                    break;
                case 5:
                    DailyQuestManager.ins.valueReallyDialyQuest[14]++;
                    break;
            }
            // Refreshes only this slot's label and marks the booster as selected, so a purchase
            // also picks it for the next OnPlayGame.
            numberBooster[numberBoost].text = Perloader.ins.CountBooster[numberBoost].ToString();
            circles[numberBoost].SetActive(true);
            // After paying, Buy is switched off once the balance falls below the price. This check
            // never turns the button back on, so otherwise it keeps the state OnClickBooster last
            // gave it.
            if (typeValue == Types.Gold)
            {
                if (Perloader.ins.Gold < value)
                {
                    btnBuy.interactable = false;
                }
            }
            else
            {
                if (Perloader.ins.Gem < value)
                {
                    btnBuy.interactable = false;
                }
            }

        }
    }

}
