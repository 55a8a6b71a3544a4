/*
 * Drives the world map screen. It picks which of four map roots is visible, reads that world's
 * saved mission progress from Perloader, and turns its Normal, Hard and Crazy progress arrays into
 * one encoded value. That value chooses the difficulty toggle, LevelManager.ins.diff and the
 * mission cell to light. Show prepares the screen and calls InitScreen; the Next and Back buttons
 * change LevelManager.ins.indexWorld, then call InitScreen2 and the chosen toggle's
 * ButtonChooseDiffMap.ChooseDiff. Both InitScreen variants write the private `number` field, and
 * InitMap1 to InitMap4 read it afterwards to rebuild a world's cells and turn lights on or off for
 * the requested difficulty.
 */
using DG.Tweening;
using BRITEVEX.Battle;
using BRITEVEX.Contans;
using BRITEVEX.UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.Map
{
    /// <summary>
    /// Overrides Show from UISystemScreen. Navigation state lives in LevelManager.ins, and the
    /// progress arrays in Perloader.ins are only read here.
    /// </summary>
    public class MapScreen : UISystemScreen
    {
        /// <summary>
        /// Map roots, one per world. InitScreen and InitScreen2 activate index indexWorld - 1, so
        /// worlds 1 to 4 need at least four entries.
        /// </summary>
        [SerializeField]
        private GameObject[] mapObject;
        [SerializeField]
        private Button settingbtn;
        /// <summary>
        /// World 1's mission cells. InitMap1 calls InitMap1 on every entry, then lights or dims
        /// single entries picked from `number`. Indexes reach from 0 up to 9 (number 8 lights
        /// number + 1, number 28 lights number - 19), so each world's array needs at least ten
        /// cells.
        /// </summary>
        [SerializeField]
        private CellMap[] cellMapsWorld1;
        /// <summary>
        /// World 2's cells, same layout as world 1. World 1's branches also build them and light
        /// index 0 once world 1's progress reaches index 9 of a difficulty, or passes index 28 of
        /// Crazy.
        /// </summary>
        [SerializeField]
        private CellMap[] cellMapsWorld2;
        /// <summary>
        /// World 3's cells, same layout. World 2's rollover branches build and light them in the
        /// same way.
        /// </summary>
        [SerializeField]
        private CellMap[] cellMapsWorld3;
        /// <summary>
        /// World 4's cells, same layout. World 3 past index 28 of Crazy builds them and lights
        /// index 0.
        /// </summary>
        [SerializeField]
        private CellMap[] cellMapsWorld4;
        /// <summary>
        /// Difficulty toggles. InitScreen pairs index 0 with Normal, 1 with Hard and 2 with Crazy,
        /// and OnNext and OnBack index this array with (int)LevelManager.ins.diff, so the enum's
        /// integer values must follow that same order.
        /// </summary>
        [SerializeField]
        private Toggle[] toggleDiff;
        /// <summary>
        /// Encoded progress of the current world: the last index above 0 in the highest-scanned
        /// array with any clear, plus 0 for Normal, 10 for Hard or 20 for Crazy. It is 0 both when
        /// nothing is cleared and when only Normal index 0 is, which is why the number == 0
        /// branches read Mission_Normal[0] again.
        /// </summary>
        private int number;
        [SerializeField]
        private Image imgBackGround;
        [SerializeField]
        private Button nextBtn;
        [SerializeField]
        private Button backBtn;

        /// <summary>
        /// The root currently shown. Each pass hides it before activating the new world's root, so
        /// only one root stays on.
        /// </summary>
        private GameObject holdObject;
        /// <summary>
        /// Set to the difficulty passed to the most recent InitMap1 to InitMap4 call.
        /// </summary>
        private CONSTANTS.Difficulty holdDiff;
        public CONSTANTS.Difficulty maxDiff;
        /// <summary>
        /// Shown from Show while Perloader.ins.Tutorials[1] is 0, and hidden otherwise.
        /// </summary>
        public TutorialChooseMap choosemapTutorials;
        /// <summary>
        /// Listeners are added once here rather than in Show, so opening the screen again does not
        /// add a second handler to any button.
        /// </summary>
        private void Start()
        {
            settingbtn.onClick.AddListener(OnSetting);
            nextBtn.onClick.AddListener(OnNext);
            backBtn.onClick.AddListener(OnBack);
        }
        /// <summary>
        /// Turns every toggle off first, because InitScreen only turns one on and never turns the
        /// others off. SetIndexWorld has to run before InitScreen, since every branch in it and
        /// both button checks below read LevelManager.ins.indexWorld. base.Show runs last, after
        /// the map, buttons, tutorial and ad step are done.
        /// </summary>
        public override void Show()
        {
            for (int i = 0; i < toggleDiff.Length; i++)
            {
                toggleDiff[i].isOn = false;
            }
            LevelManager.ins.SetIndexWorld();
            InitScreen();
            // Next is hidden on the last world. Example: indexWorld 4 with maxWorld 4 hides it;
            // indexWorld 3 shows it.
            if (LevelManager.ins.indexWorld >= LevelManager.ins.maxWorld)
            {
                nextBtn.gameObject.SetActive(false);
            }
            else
            {
                nextBtn.gameObject.SetActive(true);
            }
            // Back is shown on every world except world 1.
            if (LevelManager.ins.indexWorld != 1)
            {
                backBtn.gameObject.SetActive(true);
            }
            else
            {
                backBtn.gameObject.SetActive(false);
            }
            if (Perloader.ins.Tutorials[1] == 0)
            {
                this.choosemapTutorials.Show();
            }
            else
            {
                this.choosemapTutorials.Hide();
            }
            // The flag is cleared before the ad call, so a later Show does not show another
            // interstitial unless something sets the flag again. Nothing is shown while
            // Perloader.ins.Ads is not 0.
            if(Perloader.ins.isLoadInterstitial&&Perloader.ins.Ads==0)
            {
                Perloader.ins.isLoadInterstitial = false;
                AdManager.ins.ShowIntertitial();
            }    
            base.Show();

        }
        /// <summary>
        /// Shows the world selected in LevelManager and derives `number` from its saved progress.
        /// It then checks the matching difficulty toggle, builds the cells and lights the next
        /// mission. `number` is reset to 0 first, so a world with no cleared mission does not keep
        /// the value from the previous call.
        /// </summary>
        public void InitScreen()
        {
            number = 0;
            // Every world branch has the same shape: hide the old root and show this world's, scan
            // the three progress arrays into `number`, then choose the toggle, diff, cells and lit
            // cell. An indexWorld outside 1 to 4 matches no branch, leaves the old root shown and
            // `number` at 0.
            if (LevelManager.ins.indexWorld == 1)
            {
                if (holdObject != null)
                {
                    holdObject.SetActive(false);
                }
                mapObject[0].SetActive(true);
                holdObject = mapObject[0];

                // The three loops run in order and each overwrites `number`, so any clear in Crazy
                // replaces a Hard result and any clear in Hard replaces a Normal one. Within one
                // array the last index above 0 wins, even past a 0 entry. Example: Normal
                // {1,1,1,0,...} alone gives 2; adding Hard[0] = 1 gives 10; adding Crazy[4] = 1
                // gives 24.
                for (int i = 0; i < Perloader.ins.World1Mission_Normal.Length; i++)
                {
                    if (Perloader.ins.World1Mission_Normal[i] > 0)
                    {
                        number = i;
                    }
                }

                for (int i = 0; i < Perloader.ins.World1Mission_Hard.Length; i++)
                {
                    if (Perloader.ins.World1Mission_Hard[i] > 0)
                    {
                        number = i + 10;
                    }
                }

                for (int i = 0; i < Perloader.ins.World1Mission_Crazy.Length; i++)
                {
                    if (Perloader.ins.World1Mission_Crazy[i] > 0)
                    {
                        number = i + 20;
                    }
                }

                // Decoding: 0 to 8 is Normal in progress, 9 is Normal finished, 10 to 18 Hard in
                // progress, 19 Hard finished, 20 to 28 Crazy in progress, and 29 or above is past
                // index 28 of Crazy.
                if (number < 10)
                {
                    if (number < 9)
                    {
                        toggleDiff[0].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Normal;
                        InitMap1(CONSTANTS.Difficulty.Normal);
                        // Here number 0 can mean two things. Normal[0] above 0 means mission 0 is
                        // cleared and cell 1 is lit next; a 0 there means nothing is cleared and
                        // cell 0 is lit.
                        if (number == 0)
                        {
                            if (Perloader.ins.World1Mission_Normal[0] > 0)
                            {
                                cellMapsWorld1[1].OpenLight();
                            }
                            else
                            {
                                cellMapsWorld1[0].OpenLight();
                            }
                        }
                        else
                        {
                            // The cell after the last cleared one: number 4 lights cell 5.
                            cellMapsWorld1[number + 1].OpenLight();
                        }
                    }
                    else
                    {
                        // Number 9: world 2's cells are built for Normal and world 2's cell 0 is
                        // lit, while world 1's root stays the one shown and LevelManager.ins.diff
                        // keeps the value it had before this call.
                        toggleDiff[0].isOn = true;
                        InitMap2(CONSTANTS.Difficulty.Normal);
                        cellMapsWorld2[0].OpenLight();
                    }
                }
                else if (number < 20)
                {
                    if (number < 19)
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap1(CONSTANTS.Difficulty.Hard);
                        // Hard index = number - 10, and the cell after it is lit: number 13 lights
                        // cell 4.
                        cellMapsWorld1[number - 10 + 1].OpenLight();
                    }
                    else
                    {
                        // Number 19: toggle and diff move to Crazy, while world 2's cells are
                        // built for Hard and its cell 0 is lit.
                        toggleDiff[2].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                        InitMap2(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld2[0].OpenLight();
                    }
                }
                else if (number < 29)
                {
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap1(CONSTANTS.Difficulty.Crazy);
                    // Crazy index = number - 20, and the cell after it is lit: number 22 lights
                    // cell 3.
                    cellMapsWorld1[number - 20 + 1].OpenLight();
                }
                else
                {
                    // Past index 28 of Crazy: world 2's cells are built for Crazy and cell 0 lit,
                    // and neither a toggle nor LevelManager.ins.diff is set here.
                    InitMap2(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld2[0].OpenLight();
                }
            } else
    if (LevelManager.ins.indexWorld == 2)
            {
                if (holdObject != null)
                {
                    holdObject.SetActive(false);
                }
                mapObject[1].SetActive(true);
                holdObject = mapObject[1];
                for (int i = 0; i < Perloader.ins.World2Mission_Normal.Length; i++)
                {
                    if (Perloader.ins.World2Mission_Normal[i] > 0)
                    {
                        number = i;
                    }
                }

                for (int i = 0; i < Perloader.ins.World2Mission_Hard.Length; i++)
                {
                    if (Perloader.ins.World2Mission_Hard[i] > 0)
                    {
                        number = i + 10;
                    }
                }

                for (int i = 0; i < Perloader.ins.World2Mission_Crazy.Length; i++)
                {
                    if (Perloader.ins.World2Mission_Crazy[i] > 0)
                    {
                        number = i + 20;
                    }
                }

                // Same decoding as world 1; the cases at 9, 19 and 29 or above build world 3's
                // cells and light its cell 0.
                if (number < 10)
                {
                    if (number < 9)
                    {
                        toggleDiff[0].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Normal;
                        InitMap2(CONSTANTS.Difficulty.Normal);
                        if (number == 0)
                        {
                            if (Perloader.ins.World2Mission_Normal[0] > 0)
                            {
                                cellMapsWorld2[1].OpenLight();
                            }
                            else
                            {
                                cellMapsWorld2[0].OpenLight();
                            }
                        }
                        else
                        {
                            cellMapsWorld2[number + 1].OpenLight();
                        }
                    }
                    else
                    {
                        // Number 9: world 3's cells for Normal; no toggle is switched on and diff
                        // keeps its earlier value.
                        InitMap3(CONSTANTS.Difficulty.Normal);
                        cellMapsWorld3[0].OpenLight();
                    }
                }
                else if (number < 20)
                {
                    if (number < 19)
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap2(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld2[number - 10 + 1].OpenLight();
                    }
                    else
                    {
                        // Number 19: toggle and diff move to Crazy while world 3's cells are built
                        // for Hard.
                        toggleDiff[2].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                        InitMap3(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld3[0].OpenLight();
                    }
                }
                else if (number < 29)
                {
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap2(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld2[number - 20 + 1].OpenLight();
                }
                else
                {
                    // Past index 28 of Crazy: world 3's cells for Crazy with cell 0 lit; toggle
                    // and diff are not set.
                    InitMap3(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld3[0].OpenLight();

                }
            }
            else
            if (LevelManager.ins.indexWorld == 3)
            {
                if (holdObject != null)
                {
                    holdObject.SetActive(false);
                }
                mapObject[2].SetActive(true);
                holdObject = mapObject[2];
                for (int i = 0; i < Perloader.ins.World3Mission_Normal.Length; i++)
                {
                    if (Perloader.ins.World3Mission_Normal[i] > 0)
                    {
                        number = i;
                    }
                }

                for (int i = 0; i < Perloader.ins.World3Mission_Hard.Length; i++)
                {
                    if (Perloader.ins.World3Mission_Hard[i] > 0)
                    {
                        number = i + 10;
                    }
                }

                for (int i = 0; i < Perloader.ins.World3Mission_Crazy.Length; i++)
                {
                    if (Perloader.ins.World3Mission_Crazy[i] > 0)
                    {
                        number = i + 20;
                    }
                }

                // In worlds 3 and 4, the 9 and 19 cases move the toggle and diff up to the next
                // difficulty and build this world's cells for it, not the next world's.
                if (number < 10)
                {
                    if (number < 9)
                    {
                        toggleDiff[0].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Normal;
                        InitMap3(CONSTANTS.Difficulty.Normal);
                        if (number == 0)
                        {
                            if (Perloader.ins.World3Mission_Normal[0] > 0)
                            {
                                cellMapsWorld3[1].OpenLight();
                            }
                            else
                            {
                                cellMapsWorld3[0].OpenLight();
                            }
                        }
                        else
                        {
                            cellMapsWorld3[number + 1].OpenLight();
                        }
                    }
                    else
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap3(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld3[0].OpenLight();
                    }
                }
                else if (number < 20)
                {
                    if (number < 19)
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap3(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld3[number - 10 + 1].OpenLight();
                    }
                    else
                    {
                        toggleDiff[2].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                        InitMap3(CONSTANTS.Difficulty.Crazy);
                        cellMapsWorld3[0].OpenLight();
                    }
                }
                else if (number < 29)
                {
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap3(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld3[number - 20 + 1].OpenLight();
                }
                else
                {
                    // Past index 28 of Crazy, world 3 builds world 4's cells for Crazy and lights
                    // world 4's cell 0, with toggle and diff left as they were.
                    InitMap4(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld4[0].OpenLight();
                }

            }
            else
            if (LevelManager.ins.indexWorld == 4)
            {
                if (holdObject != null)
                {
                    holdObject.SetActive(false);
                }
                mapObject[3].SetActive(true);
                holdObject = mapObject[3];
                for (int i = 0; i < Perloader.ins.World4Mission_Normal.Length; i++)
                {
                    if (Perloader.ins.World4Mission_Normal[i] > 0)
                    {
                        number = i;
                    }
                }

                for (int i = 0; i < Perloader.ins.World4Mission_Hard.Length; i++)
                {
                    if (Perloader.ins.World4Mission_Hard[i] > 0)
                    {
                        number = i + 10;
                    }
                }

                for (int i = 0; i < Perloader.ins.World4Mission_Crazy.Length; i++)
                {
                    if (Perloader.ins.World4Mission_Crazy[i] > 0)
                    {
                        number = i + 20;
                    }
                }

                // World 4 treats 9 and 19 like world 3, moving up one difficulty within its own
                // cells.
                if (number < 10)
                {
                    if (number < 9)
                    {
                        toggleDiff[0].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Normal;
                        InitMap4(CONSTANTS.Difficulty.Normal);
                        if (number == 0)
                        {
                            if (Perloader.ins.World4Mission_Normal[0] > 0)
                            {
                                cellMapsWorld4[1].OpenLight();
                            }
                            else
                            {
                                cellMapsWorld4[0].OpenLight();
                            }
                        }
                        else
                        {
                            cellMapsWorld4[number + 1].OpenLight();
                        }
                    }
                    else
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap4(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld4[0].OpenLight();
                    }
                }
                else if (number < 20)
                {
                    if (number < 19)
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap4(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld4[number - 10 + 1].OpenLight();
                    }
                    else
                    {
                        toggleDiff[2].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                        InitMap4(CONSTANTS.Difficulty.Crazy);
                        cellMapsWorld4[0].OpenLight();
                    }
                }
                else if (number < 29)
                {
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap4(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld4[number - 20 + 1].OpenLight();
                }
                else
                {
                    // World 4 has no world after it, so past index 28 of Crazy it keeps Crazy for
                    // its own cells. This branch lights no cell, and InitMap4 dims cell 0 for this
                    // case.
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap4(CONSTANTS.Difficulty.Crazy);
                }

            }
            Debug.Log(LevelManager.ins.indexWorld + "////mimosa" + number);
            // maxDiff copies the diff this pass ended with, including a value kept from before in
            // branches that never assign diff, such as world 1 at number 9.
            LevelManager.ins.maxDiff = LevelManager.ins.diff;
        }

        /// <summary>
        /// Same derivation as InitScreen, with `number` also reset to 0 first. It is used when the
        /// world changes with Next or Back.
        /// </summary>
        public void InitScreen2()
        {
            number = 0;
            // Nothing in this method turns toggles off, unlike Show, so a toggle turned on for the
            // previous world is not reset here.
            if (LevelManager.ins.indexWorld == 1)
            {
                if (holdObject != null)
                {
                    holdObject.SetActive(false);
                }
                mapObject[0].SetActive(true);
                holdObject = mapObject[0];

                for (int i = 0; i < Perloader.ins.World1Mission_Normal.Length; i++)
                {
                    if (Perloader.ins.World1Mission_Normal[i] > 0)
                    {
                        number = i;
                    }
                }

                for (int i = 0; i < Perloader.ins.World1Mission_Hard.Length; i++)
                {
                    if (Perloader.ins.World1Mission_Hard[i] > 0)
                    {
                        number = i + 10;
                    }
                }

                for (int i = 0; i < Perloader.ins.World1Mission_Crazy.Length; i++)
                {
                    if (Perloader.ins.World1Mission_Crazy[i] > 0)
                    {
                        number = i + 20;
                    }
                }

                if (number < 10)
                {
                    if (number < 9)
                    {
                        toggleDiff[0].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Normal;
                        InitMap1(CONSTANTS.Difficulty.Normal);
                        if (number == 0)
                        {
                            if (Perloader.ins.World1Mission_Normal[0] > 0)
                            {
                                cellMapsWorld1[1].OpenLight();
                            }
                            else
                            {
                                cellMapsWorld1[0].OpenLight();
                            }
                        }
                        else
                        {
                            cellMapsWorld1[number + 1].OpenLight();
                        }
                    }
                    else
                    {
                        // Number 9 matches InitScreen: world 2's cells for Normal with cell 0 lit,
                        // toggle and diff untouched.
                        InitMap2(CONSTANTS.Difficulty.Normal);
                        cellMapsWorld2[0].OpenLight();
                    }
                }
                else if (number < 20)
                {
                    if (number < 19)
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap1(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld1[number - 10 + 1].OpenLight();
                    }
                    else
                    {
                        toggleDiff[2].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                        InitMap2(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld2[0].OpenLight();
                    }
                }
                else if (number < 29)
                {
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap1(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld1[number - 20 + 1].OpenLight();
                }
                else
                {
                    // Differs from InitScreen: past index 28 of Crazy this path also turns on
                    // toggle 2 and sets diff to Crazy before building world 2's cells.
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap2(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld2[0].OpenLight();
                }
            } else
    if (LevelManager.ins.indexWorld == 2)
            {
                if (holdObject != null)
                {
                    holdObject.SetActive(false);
                }
                mapObject[1].SetActive(true);
                holdObject = mapObject[1];
                for (int i = 0; i < Perloader.ins.World2Mission_Normal.Length; i++)
                {
                    if (Perloader.ins.World2Mission_Normal[i] > 0)
                    {
                        number = i;
                    }
                }

                for (int i = 0; i < Perloader.ins.World2Mission_Hard.Length; i++)
                {
                    if (Perloader.ins.World2Mission_Hard[i] > 0)
                    {
                        number = i + 10;
                    }
                }

                for (int i = 0; i < Perloader.ins.World2Mission_Crazy.Length; i++)
                {
                    if (Perloader.ins.World2Mission_Crazy[i] > 0)
                    {
                        number = i + 20;
                    }
                }

                if (number < 10)
                {
                    if (number < 9)
                    {
                        toggleDiff[0].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Normal;
                        InitMap2(CONSTANTS.Difficulty.Normal);
                        if (number == 0)
                        {

                            // Differs from InitScreen: with nothing cleared in world 2, cell 0 is
                            // lit only when World1Mission_Crazy[9] is above 0; otherwise this
                            // branch lights no cell.
                            if (Perloader.ins.World2Mission_Normal[0] > 0)
                            {
                                cellMapsWorld2[1].OpenLight();
                                Debug.Log("dev test 1");
                            }
                            else if (Perloader.ins.World1Mission_Crazy[9] > 0)
                            {
                                cellMapsWorld2[0].OpenLight();
                                Debug.Log("dev test 2 ");
                                Debug.Log(number.ToString() + "////");

                            }
                        }
                        else
                        {
                            cellMapsWorld2[number + 1].OpenLight();
                        }
                    }
                    else
                    {
                        // Number 9: world 3's cells for Normal with cell 0 lit; toggle and diff
                        // are not set, as in InitScreen.
                        InitMap3(CONSTANTS.Difficulty.Normal);
                        cellMapsWorld3[0].OpenLight();
                    }
                }
                else if (number < 20)
                {
                    if (number < 19)
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap2(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld2[number - 10 + 1].OpenLight();
                    }
                    else
                    {
                        toggleDiff[2].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                        InitMap3(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld3[0].OpenLight();
                    }
                }
                else if (number < 29)
                {
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap2(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld2[number - 20 + 1].OpenLight();
                }
                else
                {
                    // Past index 28 of Crazy also sets toggle 2 and diff Crazy here, then builds
                    // world 3's cells for Crazy.
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap3(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld3[0].OpenLight();

                }
            }
            else
            if (LevelManager.ins.indexWorld == 3)
            {
                if (holdObject != null)
                {
                    holdObject.SetActive(false);
                }
                mapObject[2].SetActive(true);
                holdObject = mapObject[2];
                for (int i = 0; i < Perloader.ins.World3Mission_Normal.Length; i++)
                {
                    if (Perloader.ins.World3Mission_Normal[i] > 0)
                    {
                        number = i;
                    }
                }

                for (int i = 0; i < Perloader.ins.World3Mission_Hard.Length; i++)
                {
                    if (Perloader.ins.World3Mission_Hard[i] > 0)
                    {
                        number = i + 10;
                    }
                }

                for (int i = 0; i < Perloader.ins.World3Mission_Crazy.Length; i++)
                {
                    if (Perloader.ins.World3Mission_Crazy[i] > 0)
                    {
                        number = i + 20;
                    }
                }

                if (number < 10)
                {
                    if (number < 9)
                    {
                        toggleDiff[0].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Normal;
                        InitMap3(CONSTANTS.Difficulty.Normal);
                        if (number == 0)
                        {

                            // Nothing cleared in world 3 lights cell 0 only when
                            // World2Mission_Crazy[9] is above 0.
                            if (Perloader.ins.World3Mission_Normal[0] > 0)
                            {
                                cellMapsWorld3[1].OpenLight();
                                Debug.Log("dev test 1");
                            }
                            else if (Perloader.ins.World2Mission_Crazy[9] > 0)
                            {
                                cellMapsWorld3[0].OpenLight();
                                Debug.Log("dev test 2 ");
                                Debug.Log(number.ToString() + "////");

                            }
                        }
                        else
                        {
                            cellMapsWorld3[number + 1].OpenLight();
                        }
                    }
                    else
                    {
                        // Number 9 moves toggle and diff to Hard and rebuilds world 3's own cells
                        // for Hard, matching InitScreen.
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap3(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld3[0].OpenLight();
                    }
                }
                else if (number < 20)
                {
                    if (number < 19)
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap3(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld3[number - 10 + 1].OpenLight();
                    }
                    else
                    {
                        toggleDiff[2].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                        InitMap3(CONSTANTS.Difficulty.Crazy);
                        cellMapsWorld3[0].OpenLight();
                    }

                }
                else if (number < 29)
                {
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap3(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld3[number - 20 + 1].OpenLight();
                }
                else
                {
                    // Past index 28 of Crazy sets toggle 2 and diff Crazy, then builds world 4's
                    // cells and lights its cell 0.
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap4(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld4[0].OpenLight();
                }
            }
            else
            if (LevelManager.ins.indexWorld == 4)
            {
                if (holdObject != null)
                {
                    holdObject.SetActive(false);
                }
                mapObject[3].SetActive(true);
                holdObject = mapObject[3];
                for (int i = 0; i < Perloader.ins.World4Mission_Normal.Length; i++)
                {
                    if (Perloader.ins.World4Mission_Normal[i] > 0)
                    {
                        number = i;
                    }
                }

                for (int i = 0; i < Perloader.ins.World4Mission_Hard.Length; i++)
                {
                    if (Perloader.ins.World4Mission_Hard[i] > 0)
                    {
                        number = i + 10;
                    }
                }

                for (int i = 0; i < Perloader.ins.World4Mission_Crazy.Length; i++)
                {
                    if (Perloader.ins.World4Mission_Crazy[i] > 0)
                    {
                        number = i + 20;
                    }
                }

                if (number < 10)
                {
                    if (number < 9)
                    {
                        toggleDiff[0].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Normal;
                        InitMap4(CONSTANTS.Difficulty.Normal);
                        if (number == 0)
                        {

                            // Nothing cleared in world 4 lights cell 0 only when
                            // World3Mission_Crazy[9] is above 0.
                            if (Perloader.ins.World4Mission_Normal[0] > 0)
                            {
                                cellMapsWorld4[1].OpenLight();
                                Debug.Log("dev test 1");
                            }
                            else if (Perloader.ins.World3Mission_Crazy[9] > 0)
                            {
                                cellMapsWorld4[0].OpenLight();
                                Debug.Log("dev test 2 ");
                                Debug.Log(number.ToString() + "////");

                            }
                        }
                        else
                        {
                            cellMapsWorld4[number + 1].OpenLight();
                        }
                    }
                    else
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap4(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld4[0].OpenLight();
                    }
                }
                else if (number < 20)
                {
                    if (number < 19)
                    {
                        toggleDiff[1].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Hard;
                        InitMap4(CONSTANTS.Difficulty.Hard);
                        cellMapsWorld4[number - 10 + 1].OpenLight();
                    }
                    else
                    {
                        toggleDiff[2].isOn = true;
                        LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                        InitMap4(CONSTANTS.Difficulty.Crazy);
                        cellMapsWorld4[0].OpenLight();
                    }

                }
                else if (number < 29)
                {
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap4(CONSTANTS.Difficulty.Crazy);
                    cellMapsWorld4[number - 20 + 1].OpenLight();
                }
                else
                {
                    // As in InitScreen, world 4 past index 28 of Crazy lights no cell in this
                    // branch.
                    toggleDiff[2].isOn = true;
                    LevelManager.ins.diff = CONSTANTS.Difficulty.Crazy;
                    InitMap4(CONSTANTS.Difficulty.Crazy);
                }

            }
            // As in InitScreen, maxDiff copies diff, including a value kept from before.
            LevelManager.ins.maxDiff = LevelManager.ins.diff;

        }

        /// <summary>
        /// No upper bound is checked here. The button is hidden once indexWorld reaches maxWorld,
        /// which is the only guard against moving past the last world.
        /// </summary>
        private void OnNext()
        {
            LevelManager.ins.indexWorld++;
            Debug.Log(LevelManager.ins.indexWorld + "////aloha" + LevelManager.ins.maxWorld.ToString());
            if (LevelManager.ins.indexWorld >= LevelManager.ins.maxWorld)
            {
                nextBtn.gameObject.SetActive(false);
            }
            else
            {
                nextBtn.gameObject.SetActive(true);
            }
            // Back is shown after any forward move.
            backBtn.gameObject.SetActive(true);
            InitScreen2();
            // ChooseDiff runs after InitScreen2, so it is called on the toggle matching
            // LevelManager.ins.diff as InitScreen2 left it. The cast maps Normal, Hard and Crazy
            // to toggles 0, 1 and 2.
            toggleDiff[(int)LevelManager.ins.diff].GetComponent<ButtonChooseDiffMap>().ChooseDiff();

        }

        private void OnBack()
        {
            // While Perloader.ins.isFake is set, Back does nothing: the world index, buttons and
            // map all stay as they are.
            if (Perloader.ins.isFake)
            {
                return;
            }
            // No lower bound is checked here. Back is hidden on world 1, so this button cannot
            // take the index below 1.
            LevelManager.ins.indexWorld--;
            if (LevelManager.ins.indexWorld == 1)
            {
                backBtn.gameObject.SetActive(false);
            }
            else
            {
                backBtn.gameObject.SetActive(true);
            }
            // Next is shown after any backward move.
            nextBtn.gameObject.SetActive(true);
            InitScreen2();
            // Same toggle lookup as in OnNext, run after InitScreen2 so diff is already updated.
            toggleDiff[(int)LevelManager.ins.diff].GetComponent<ButtonChooseDiffMap>().ChooseDiff();

        }

        /// <summary>
        /// Opens the settings dialog held by GameManager.ins; this screen stays as it is.
        /// </summary>
        private void OnSetting()
        {
            GameManager.ins.settingDialog.Show();
        }

        /// <summary>
        /// Rebuilds world 1's cells for `diff`, then adjusts lights from `number` as the last
        /// InitScreen or InitScreen2 call left it, so it must run after one of them for the lights
        /// to match saved progress. Light changes come after every cell's InitMap1, so they replace
        /// what that call set. When `diff` is not the difficulty `number` encodes, the cell that
        /// would be next there is dimmed instead of lit.
        /// </summary>
        public void InitMap1(CONSTANTS.Difficulty diff)
        {
            for (int i = 0; i < cellMapsWorld1.Length; i++)
            {
                cellMapsWorld1[i].InitMap1(diff);
            }

            if (number < 10)
            {
                // Normal band with Hard or Crazy chosen: number 0 dims cells 0 and 1, and numbers
                // 1 to 8 dim cell number + 1 and cell 0. Example: number 4 dims cells 5 and 0.
                if (diff != CONSTANTS.Difficulty.Normal)
                {
                    if (number == 0)
                    {
                        cellMapsWorld1[0].OffLight();
                        cellMapsWorld1[1].OffLight();
                    }
                    else if (number < 9)
                    {
                        cellMapsWorld1[number + 1].OffLight();
                        cellMapsWorld1[0].OffLight();
                    }
                    else
                    {
                        // Number 9 means Normal is finished, so choosing Hard lights cell 0 as
                        // Hard's start, while choosing Crazy dims it.
                        if (diff == CONSTANTS.Difficulty.Hard)
                        {
                            cellMapsWorld1[0].OpenLight();
                        }
                        else
                        {
                            cellMapsWorld1[0].OffLight();
                        }
                    }

                }
                else
                {

                    // Normal chosen with number 0: Normal[0] at 0 means nothing is cleared, so
                    // cell 0 is lit; otherwise cell 1 is lit and cell 0 is not changed here.
                    if (number == 0)
                    {
                        if (Perloader.ins.World1Mission_Normal[0] == 0)
                        {
                            cellMapsWorld1[0].OpenLight();
                        }
                        else
                        {
                            cellMapsWorld1[1].OpenLight();
                        }
                    }
                    else
                    {
                        // Number 9 lights no cell in this step, and cell 0 is dimmed for every
                        // number from 1 to 9.
                        if (number < 9)
                        {
                            cellMapsWorld1[number + 1].OpenLight();
                        }
                        cellMapsWorld1[0].OffLight();
                    }
                }
            }
            else if (number < 20)
            {
                // Hard band with another difficulty chosen: number - 9 is dimmed, so number 15
                // dims cell 6. At 19, Crazy lights cell 0 as its start and Normal changes nothing.
                if (diff != CONSTANTS.Difficulty.Hard)
                {
                    if (number < 19)
                    {
                        cellMapsWorld1[number - 10 + 1].OffLight();
                    }
                    else
                    {
                        if (diff == CONSTANTS.Difficulty.Crazy)
                        {
                            cellMapsWorld1[0].OpenLight();
                        }
                    }

                }
                else
                {
                    // Hard chosen: number 15 lights cell 6, and cell 0 is dimmed in every Hard
                    // case, including 19.
                    if (number < 19)
                    {
                        cellMapsWorld1[number - 10 + 1].OpenLight();
                    }
                    cellMapsWorld1[0].OffLight();
                }
            }
            else
            {
                // Crazy band and above: for other difficulties number 24 dims cell 5; for Crazy it
                // lights cell 5 and dims cell 0. From 29 on only cell 0 changes, dimmed when Crazy
                // is chosen.
                if (diff != CONSTANTS.Difficulty.Crazy)
                {
                    if (number < 29)
                    {
                        cellMapsWorld1[number - 20 + 1].OffLight();
                    }
                }
                else
                {
                    if (number < 29)
                    {
                        cellMapsWorld1[number - 20 + 1].OpenLight();
                    }
                    cellMapsWorld1[0].OffLight();
                }
            }
            // Records the difficulty just built.
            holdDiff = diff;
        }
        /// <summary>
        /// Same steps as InitMap1 over world 2's cells, differing only in the Normal, number 0
        /// case. When called from world 1's branches, `number` still holds world 1's value: world 1
        /// at 9 calls this with Normal, which dims cell 0, and InitScreen lights that cell right
        /// after.
        /// </summary>
        public void InitMap2(CONSTANTS.Difficulty diff)
        {
            Debug.Log(number.ToString() + " number");
            for (int i = 0; i < cellMapsWorld2.Length; i++)
            {
                cellMapsWorld2[i].InitMap2(diff);
            }
            if (number < 10)
            {
                if (diff != CONSTANTS.Difficulty.Normal)
                {
                    if (number == 0)
                    {
                        cellMapsWorld2[0].OffLight();
                        cellMapsWorld2[1].OffLight();
                    }
                    else if (number < 9)
                    {
                        cellMapsWorld2[number + 1].OffLight();
                        cellMapsWorld2[0].OffLight();
                    }
                    else
                    {
                        if (diff == CONSTANTS.Difficulty.Hard)
                        {
                            cellMapsWorld2[0].OpenLight();
                        }
                        else
                        {
                            cellMapsWorld2[0].OffLight();
                        }
                    }

                }
                else
                {

                    // Nothing cleared in world 2: cell 0 lights only when World1Mission_Crazy[9]
                    // is above 0, and otherwise stays as the cell's own InitMap2 left it. With
                    // Normal[0] cleared, cell 0 is dimmed and cell 1 lit.
                    if (number == 0)
                    {
                        if (Perloader.ins.World2Mission_Normal[0] == 0)
                        {
                            if (Perloader.ins.World1Mission_Crazy[9] > 0)
                            {
                                cellMapsWorld2[0].OpenLight();
                            }
                            Debug.Log("Test Mode Normal");
                        }
                        else
                        {
                            cellMapsWorld2[0].OffLight();
                            cellMapsWorld2[1].OpenLight();
                        }
                    }
                    else
                    {
                        if (number < 9)
                        {
                            cellMapsWorld2[number + 1].OpenLight();
                        }
                        cellMapsWorld2[0].OffLight();
                    }
                }
            }
            else if (number < 20)
            {
                // Same Hard band rules as InitMap1. Example: world 1 at 19 calls this with Hard,
                // which dims cell 0 before the caller lights it.
                if (diff != CONSTANTS.Difficulty.Hard)
                {
                    if (number < 19)
                    {
                        cellMapsWorld2[number - 10 + 1].OffLight();
                    }
                    else
                    {
                        if (diff == CONSTANTS.Difficulty.Crazy)
                        {
                            cellMapsWorld2[0].OpenLight();
                        }
                    }

                }
                else
                {
                    if (number < 19)
                    {
                        cellMapsWorld2[number - 10 + 1].OpenLight();
                    }
                    cellMapsWorld2[0].OffLight();
                }
            }
            else
            {
                // Same Crazy rules as InitMap1; world 1 past index 28 reaches here with Crazy,
                // dimming cell 0 before the caller lights it.
                if (diff != CONSTANTS.Difficulty.Crazy)
                {
                    if (number < 29)
                    {
                        cellMapsWorld2[number - 20 + 1].OffLight();
                    }
                }
                else
                {
                    if (number < 29)
                    {
                        cellMapsWorld2[number - 20 + 1].OpenLight();
                    }
                    cellMapsWorld2[0].OffLight();
                }
            }

            // Records the difficulty just built for world 2.
            holdDiff = diff;
        }
        /// <summary>
        /// Same steps as InitMap2 over world 3's cells. From world 2's rollover branches `number`
        /// is still world 2's value, so those calls follow world 2's progress.
        /// </summary>
        public void InitMap3(CONSTANTS.Difficulty diff)
        {
            Debug.Log(number.ToString() + " number");
            for (int i = 0; i < cellMapsWorld3.Length; i++)
            {
                cellMapsWorld3[i].InitMap3(diff);
            }
            if (number < 10)
            {
                if (diff != CONSTANTS.Difficulty.Normal)
                {
                    if (number == 0)
                    {
                        cellMapsWorld3[0].OffLight();
                        cellMapsWorld3[1].OffLight();
                    }
                    else if (number < 9)
                    {
                        cellMapsWorld3[number + 1].OffLight();
                        cellMapsWorld3[0].OffLight();
                    }
                    else
                    {
                        if (diff == CONSTANTS.Difficulty.Hard)
                        {
                            cellMapsWorld3[0].OpenLight();
                        }
                        else
                        {
                            cellMapsWorld3[0].OffLight();
                        }
                    }

                }
                else
                {

                    // Nothing cleared in world 3: cell 0 lights only when World2Mission_Crazy[9]
                    // is above 0; with Normal[0] cleared, cell 0 is dimmed and cell 1 lit.
                    if (number == 0)
                    {
                        if (Perloader.ins.World3Mission_Normal[0] == 0)
                        {
                            if (Perloader.ins.World2Mission_Crazy[9] > 0)
                            {
                                cellMapsWorld3[0].OpenLight();
                            }
                            Debug.Log("Test Mode Normal");
                        }
                        else
                        {
                            cellMapsWorld3[0].OffLight();
                            cellMapsWorld3[1].OpenLight();
                        }
                    }
                    else
                    {
                        if (number < 9)
                        {
                            cellMapsWorld3[number + 1].OpenLight();
                        }
                        cellMapsWorld3[0].OffLight();
                    }
                }
            }
            else if (number < 20)
            {
                // Same Hard band rules as InitMap1, applied to world 3's cells.
                if (diff != CONSTANTS.Difficulty.Hard)
                {
                    if (number < 19)
                    {
                        cellMapsWorld3[number - 10 + 1].OffLight();
                    }
                    else
                    {
                        if (diff == CONSTANTS.Difficulty.Crazy)
                        {
                            cellMapsWorld3[0].OpenLight();
                        }
                    }

                }
                else
                {
                    if (number < 19)
                    {
                        cellMapsWorld3[number - 10 + 1].OpenLight();
                    }
                    cellMapsWorld3[0].OffLight();
                }
            }
            else
            {
                // Same Crazy rules as InitMap1, applied to world 3's cells.
                if (diff != CONSTANTS.Difficulty.Crazy)
                {
                    if (number < 29)
                    {
                        cellMapsWorld3[number - 20 + 1].OffLight();
                    }
                }
                else
                {
                    if (number < 29)
                    {
                        cellMapsWorld3[number - 20 + 1].OpenLight();
                    }
                    cellMapsWorld3[0].OffLight();
                }
            }

            // Records the difficulty just built for world 3.
            holdDiff = diff;
        }
        /// <summary>
        /// Same steps as InitMap2 over world 4's cells. World 3 past index 28 calls this with Crazy
        /// and its own `number`, which dims cell 0 before the caller lights it.
        /// </summary>
        public void InitMap4(CONSTANTS.Difficulty diff)
        {
            Debug.Log(number.ToString() + " number");
            for (int i = 0; i < cellMapsWorld4.Length; i++)
            {
                cellMapsWorld4[i].InitMap4(diff);
            }
            if (number < 10)
            {
                if (diff != CONSTANTS.Difficulty.Normal)
                {
                    if (number == 0)
                    {
                        cellMapsWorld4[0].OffLight();
                        cellMapsWorld4[1].OffLight();
                    }
                    else if (number < 9)
                    {
                        cellMapsWorld4[number + 1].OffLight();
                        cellMapsWorld4[0].OffLight();
                    }
                    else
                    {
                        if (diff == CONSTANTS.Difficulty.Hard)
                        {
                            cellMapsWorld4[0].OpenLight();
                        }
                        else
                        {
                            cellMapsWorld4[0].OffLight();
                        }
                    }

                }
                else
                {

                    // Nothing cleared in world 4: cell 0 lights only when World3Mission_Crazy[9]
                    // is above 0; with Normal[0] cleared, cell 0 is dimmed and cell 1 lit.
                    if (number == 0)
                    {
                        if (Perloader.ins.World4Mission_Normal[0] == 0)
                        {
                            if (Perloader.ins.World3Mission_Crazy[9] > 0)
                            {
                                cellMapsWorld4[0].OpenLight();
                            }
                            Debug.Log("Test Mode Normal");
                        }
                        else
                        {
                            cellMapsWorld4[0].OffLight();
                            cellMapsWorld4[1].OpenLight();
                        }
                    }
                    else
                    {
                        if (number < 9)
                        {
                            cellMapsWorld4[number + 1].OpenLight();
                        }
                        cellMapsWorld4[0].OffLight();
                    }
                }
            }
            else if (number < 20)
            {
                // Same Hard band rules as InitMap1, applied to world 4's cells.
                if (diff != CONSTANTS.Difficulty.Hard)
                {
                    if (number < 19)
                    {
                        cellMapsWorld4[number - 10 + 1].OffLight();
                    }
                    else
                    {
                        if (diff == CONSTANTS.Difficulty.Crazy)
                        {
                            cellMapsWorld4[0].OpenLight();
                        }
                    }

                }
                else
                {
                    if (number < 19)
                    {
                        cellMapsWorld4[number - 10 + 1].OpenLight();
                    }
                    cellMapsWorld4[0].OffLight();
                }
            }
            else
            {
                // Same Crazy rules as InitMap1. World 4's own case past index 28 ends here with
                // cell 0 dimmed and no cell lit.
                if (diff != CONSTANTS.Difficulty.Crazy)
                {
                    if (number < 29)
                    {
                        cellMapsWorld4[number - 20 + 1].OffLight();
                    }
                }
                else
                {
                    if (number < 29)
                    {
                        cellMapsWorld4[number - 20 + 1].OpenLight();
                    }
                    cellMapsWorld4[0].OffLight();
                }
            }

            // Records the difficulty just built for world 4.
            holdDiff = diff;
        }
    }
}
