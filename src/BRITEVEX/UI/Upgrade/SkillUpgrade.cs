/*
 * Drives a skill-tree upgrade panel for two heroes, reading and writing skill levels, skill points
 * and gems on the shared Perloader.ins object. Init first locks every SkillItemScript. It then
 * finds the furthest skill with a level above zero and replays the unlock switches to rebuild
 * which items are open and which lines are lit, before selecting that skill through SetSkill.
 * SetSkill fills the detail texts, sets the buy button's state and stores the selection in
 * skillWantUnlockOrUp; UnlockOrUp later charges for that selection by parsing costText back.
 * Skills use 1-based numbers across one shared itemSkills and skillInfomations array: the first
 * hero's switches cover 1 to 17 and the second hero's cover 18 to 38, whose levels sit in
 * SkillLevelHero2 at number minus 18.
 */
using DG.Tweening;
using Firebase.Database;
using BRITEVEX.DailyQuest;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace BRITEVEX.UI.Upgrade
{
    /// <summary>
    /// Holds no saved progress of its own: levels, skill points and gems are read from and written
    /// back to Perloader.ins, and each item node keeps its own locked or lit state, read back here
    /// through isUnLock.
    /// </summary>
    public class SkillUpgrade : MonoBehaviour
    {

        /// <summary>
        /// Shown in place of btnBuy by MaxSkill once the selected skill reaches level 5.
        /// </summary>
        [SerializeField] private GameObject maxText;
        /// <summary>
        /// Hidden by MaxSkill at the level cap; whether it can be clicked is controlled through
        /// grButtonBuy rather than through Button.interactable.
        /// </summary>
        [SerializeField] private Button btnBuy;
        /// <summary>
        /// UnLockButton sets this group to alpha 0.5 and makes it non-interactive when the selected
        /// item is locked or its next level is unaffordable, and to alpha 1 and interactive
        /// otherwise.
        /// </summary>
        [SerializeField] private CanvasGroup grButtonBuy;
        /// <summary>
        /// Shows Perloader.ins.SkillPoint; it is refreshed only through SetSkillPoint, which runs
        /// from Init and after a skill-point purchase, not after a gem purchase.
        /// </summary>
        [SerializeField] private TMPro.TextMeshProUGUI skillPointText;
        [SerializeField] private TMPro.TextMeshProUGUI skillNameText;
        [SerializeField] private TMPro.TextMeshProUGUI desText;
        /// <summary>
        /// Holds the next level's cost as written by SetSkill. UnlockOrUp parses this text back as
        /// the price, so it has to show a plain integer for the currently selected skill.
        /// </summary>
        [SerializeField] private TMPro.TextMeshProUGUI costText;
        [SerializeField] private TMPro.TextMeshProUGUI levelText;
        /// <summary>
        /// Icon next to the cost: SetSkill gives it spriteGemOrCP[1] when the next level is paid in
        /// skill points (level 0) and spriteGemOrCP[0] when it is paid in gems, matching the
        /// currency UnlockOrUp charges.
        /// </summary>
        [SerializeField] private Image gemOrCheckPoint;
        [SerializeField] private Sprite[] spriteGemOrCP;
        /// <summary>
        /// Receives spirteSkill[numberSkill - 1] in SetSkill.
        /// </summary>
        [SerializeField] private Image skillImg;
        /// <summary>
        /// Indexed by 1-based skill number minus one, the same as itemSkills and skillInfomations.
        /// SetSkill reads an entry for every skill it is given, including the second hero's numbers
        /// from 18 up.
        /// </summary>
        [SerializeField] private Sprite[] spirteSkill;
        /// <summary>
        /// One node per skill across both heroes, at index skill number minus one, so the second
        /// hero's skill 18 is itemSkills[17]. The switches below reach up to skill 38, that is
        /// itemSkills[37].
        /// </summary>
        [SerializeField] private SkillItemScript[] itemSkills;
        /// <summary>
        /// The highlight object returned by the selected item's Click. It is kept so that
        /// OpenCircle can switch it off when the selection moves.
        /// </summary>
        private GameObject objLight;
        /// <summary>
        /// 1-based number of the skill last shown by SetSkill; UnlockOrUp buys the next level of
        /// this skill.
        /// </summary>
        private int skillWantUnlockOrUp;
        /// <summary>
        /// Index in the shared numbering of the furthest skill with a level above zero, plus 17 for
        /// the second hero. The scans keep the last match, so this is the highest such index.
        /// </summary>
        private int firstSkill;

        /// <summary>
        /// Badge toggled only by OnCloseCheck.
        /// </summary>
        [SerializeField] private GameObject upgradeRedImg;
        /// <summary>
        /// [0] holds the first hero's tree and [1] the second's; Init shows the one that matches
        /// Perloader.ins.indexHero.
        /// </summary>
        [SerializeField] private GameObject[] panelSkill;

        private void Start()
        {
            // The listener acts on skillWantUnlockOrUp, so a click only buys something meaningful
            // after SetSkill has run at least once, which Init does.
            btnBuy.onClick.AddListener(UnlockOrUp);
        }

        /// <summary>
        /// Khởi tạo ban đầu
        /// </summary>
        public void Init()
        {
            // Every item is locked and every line switched off first. The unlock switches below
            // only ever open items and light lines, never lock them, so the final state is exactly
            // what the saved levels replay.
            LockAllItem();
            // With no skill above level 0 the scan leaves firstSkill at 0. The tree then opens on
            // skill 1, or on skill 18 for the second hero, and the After switch lights that
            // skill's line even though nothing has been bought.
            firstSkill = 0;
            // Only indexHero 0 and 1 are handled; the value selects the level array, the visible
            // panel and the pair of unlock switches.
            if(Perloader.ins.indexHero==0)
            {
                // Scans all of SkillLevel and keeps the last index with a level above zero.
                // Example: levels {3, 1, 0, 2, 0, ...} give firstSkill = 3, which is skill 4.
                for (int i = 0; i < Perloader.ins.SkillLevel.Length; i++)
                {
                    if (Perloader.ins.SkillLevel[i] > 0)
                    {
                        firstSkill = i;
                    }
                }
                // The Before switch restores everything below the furthest skill and the After
                // switch opens what that skill leads to. Both take the 1-based number, hence
                // firstSkill + 1.
                UnlockSkillBeforeHero1(firstSkill + 1);
                UnlockSkillAfterHero1(firstSkill + 1);
                // Showing one hero's panel hides the other's.
                panelSkill[0].SetActive(true);
                panelSkill[1].SetActive(false);
            }
            else if (Perloader.ins.indexHero == 1)
            {
                // Same scan over the second hero's levels, still with 0-based indices into
                // SkillLevelHero2.
                for (int i = 0; i < Perloader.ins.SkillLevelHero2.Length; i++)
                {
                    if (Perloader.ins.SkillLevelHero2[i] > 0)
                    {
                        firstSkill = i;
                    }
                }
                // Shifts the SkillLevelHero2 index into the shared numbering: index 0 becomes 17,
                // which is skill 18 and itemSkills[17].
                firstSkill = firstSkill + 17;
                panelSkill[0].SetActive(false);
                panelSkill[1].SetActive(true);
                UnLockSkillBeforeHero2(firstSkill + 1);
                UnLockSkillAfterHero2(firstSkill + 1);
            }
            
            
            
            Debug.Log((firstSkill + 1) + "////");
            Debug.Log(itemSkills.Length +"////");
            // Lights the furthest skill and stores its highlight in objLight. This has to come
            // before SetSkill, because SetSkill's OpenCircle calls SetActive on objLight, which
            // throws a NullReferenceException while objLight is still unassigned.
            objLight = itemSkills[firstSkill].Click();
            // Fills the points label once on opening; after that UnlockOrUp refreshes it only when
            // points are spent.
            SetSkillPoint();
            // Selects the furthest skill, filling the detail texts and setting the buy button's
            // state.
            SetSkill(firstSkill + 1);
        }

        /// <summary>
        /// Moves the selection highlight to skill numberSkill (1-based), switching off the one that was lit.
        /// </summary>
        private void OpenCircle(int numberSkill)
        {
            // numberSkill is 1-based. An out-of-range number throws after the old highlight is
            // already switched off but before objLight is replaced.
            objLight.SetActive(false);
            objLight = itemSkills[numberSkill - 1].Click();
        }

        /// <summary>
        /// Giá trị kỹ năng
        /// </summary>
        public void SetSkill(int numberSkill)
        {
            // The button state is set before the level is read here. At level 5 UnLockButton
            // returns early, and MaxSkill(true) below then hides the button.
            UnLockButton(numberSkill);

            // skillInfomations uses the shared 1-based numbering, so the second hero's skills read
            // entries 17 and up with no offset.
            skillNameText.text = Perloader.ins.skillInfomations[numberSkill - 1].NameSkill;
            skillImg.sprite = spirteSkill[numberSkill - 1];

            // skillLevel holds the skill's current level (0..5).
            int skillLevel = 0;
            if(Perloader.ins.indexHero == 0)
            {
                // First-hero levels are indexed directly: skill 4 reads SkillLevel[3].
                skillLevel = Perloader.ins.SkillLevel[numberSkill - 1];
            }
            else if (Perloader.ins.indexHero == 1)
            {
                // The second hero's levels start at index 0: skill 20 reads SkillLevelHero2[20 - 1
                // - 17], which is [2].
                skillLevel = Perloader.ins.SkillLevelHero2[numberSkill - 1 - 17];
            }

            levelText.text = skillLevel + "/5";

            // Level 5 and above count as max here, while UnLockButton tests > 4; for integers the
            // two tests agree.
            if (skillLevel >= 5)
            {
                MaxSkill(true);
                // At max level the last entry, ValueSkill[4], is shown. Index skillLevel - 1 is used
                // because ValueSkill[5] would be past the end.
                desText.text = "+ " + Perloader.ins.skillInfomations[numberSkill - 1].ValueSkill[skillLevel - 1] + Perloader.ins.skillInfomations[numberSkill - 1].DesSkill;
            }
            else
            {
                // Both branches show CostSkill[skillLevel], and only the currency icon differs.
                // Level 0 is bought with skill points and later levels with gems, as UnlockOrUp
                // charges. Example: at level 2 the text is CostSkill[2] and the gem sprite [0] is
                // shown.
                if (skillLevel == 0)
                {
                    costText.text = Perloader.ins.skillInfomations[numberSkill - 1].CostSkill[skillLevel].ToString();
                    gemOrCheckPoint.sprite = spriteGemOrCP[1];
                }
                else
                {
                    costText.text = Perloader.ins.skillInfomations[numberSkill - 1].CostSkill[skillLevel].ToString();
                    gemOrCheckPoint.sprite = spriteGemOrCP[0];
                }
                // Uses the same index as the cost, so the text shows the ValueSkill entry for the
                // level about to be bought; at level 0 that is ValueSkill[0].
                desText.text = "+ " + Perloader.ins.skillInfomations[numberSkill - 1].ValueSkill[skillLevel] + Perloader.ins.skillInfomations[numberSkill - 1].DesSkill;
                MaxSkill(false);

                
            }
            // The highlight moves before the selection is stored; UnlockOrUp reads
            // skillWantUnlockOrUp, not the highlight.
            OpenCircle(numberSkill);
            skillWantUnlockOrUp = numberSkill;
        }

        /// <summary>
        /// Lights the line of the first Perloader.ins.MaxSkill items but does not call Unlock on
        /// them, so their locked state is unchanged. Perloader.ins.MaxSkill has to be no larger
        /// than itemSkills.Length, or the loop throws.
        /// </summary>
        public void UnLockAllSkill()
        {
            for (int i = 0; i < Perloader.ins.MaxSkill; i++)
            {
                itemSkills[i].UnLockLight();
            }
        }
        /// <summary>
        /// Applies the effect of owning first-hero skill numberSkill: it lights that skill's line,
        /// opens its item and opens the skills that follow it. UnlockOrUp calls this before raising
        /// the level, so the skill being bought still reads 0. A node with two parents is therefore
        /// opened by whichever parent is bought second, since each parent checks only the other.
        /// Example: buying 3 opens 5 when SkillLevel[3] (skill 4) is above zero, and buying 4
        /// checks SkillLevel[2] (skill 3).
        /// </summary>
        public void UnlockSkillAfterHero1(int numberSkill)
        {
            // SkillLevel indices below are 0-based, one less than the skill numbers being
            // unlocked, so SkillLevel[numberSkill] belongs to the skill after this one.
            switch (numberSkill)
            {
                // Skill 1 opens 2, and skill 2 then opens 3 and 4 together.
                case 1:   
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    break;
                case 2:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    break;
                case 3:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill] > 0)
                        UnLockItem(numberSkill + 2);
                    break;
                case 4:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 2] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // Skill 5 opens 6 and 7 at once.
                case 5:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    break;
                case 6:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 2);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill+1] > 0)
                        UnLockItem(numberSkill + 2);
                    break;
                case 7:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 2);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill-1] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // Skills 8 and 9 both lead to 10: 8 checks skill 9 through SkillLevel[8], and 9
                // checks skill 8 through SkillLevel[7].
                case 8:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill] > 0)
                        UnLockItem(numberSkill + 2);
                    break;
                case 9:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 2] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // Skill 10 opens the next row, 11 to 14, at once.
                case 10:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    UnLockItem(numberSkill + 3);
                    UnLockItem(numberSkill + 4);
                    break;
                // 11 and 12 together open 15. 11 checks SkillLevel[11] (skill 12), and 12 checks
                // SkillLevel[10] (skill 11).
                case 11:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill] > 0)
                        UnLockItem(numberSkill + 4);
                    break;
                case 12:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 2] > 0)
                        UnLockItem(numberSkill + 3);
                    break;
                case 13:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0 &&Perloader.ins.SkillLevel[numberSkill] > 0)
                        UnLockItem(numberSkill + 3);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 1] > 0 && Perloader.ins.SkillLevel[numberSkill - 2]>0)
                        UnLockItem(numberSkill + 2);
                    break;
                // 14 opens 16 when skill 13 (SkillLevel[12]) is owned, and opens 15 when skills 13
                // and 12 (SkillLevel[12] and [11]) are both owned.
                case 14:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 2] > 0)
                        UnLockItem(numberSkill + 2);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 2] > 0 && Perloader.ins.SkillLevel[numberSkill - 3] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // 15 opens 17 when skill 16 (SkillLevel[15]) is owned, and opens 16 when skills 14
                // and 13 (SkillLevel[13] and [12]) are both owned.
                case 15:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0)
                    {
                        if (Perloader.ins.SkillLevel[numberSkill] > 0)
                            UnLockItem(numberSkill + 2);
                        if (Perloader.ins.SkillLevel[numberSkill - 2] > 0 && Perloader.ins.SkillLevel[numberSkill - 3] > 0)
                            UnLockItem(numberSkill + 1);
                    }
                    break;
                // 16 opens 17 when skill 15 (SkillLevel[14]) is owned, so 17 is reached from
                // either side once both 15 and 16 are bought.
                case 16:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 2] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // Last first-hero skill: nothing follows it.
                case 17:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    break;
            }
        }

        /// <summary>
        /// Restores the part of the first hero's tree below the furthest owned skill when the panel
        /// opens. Skills on the path leading to it are lit and opened with no checks. Side branches
        /// are opened, and their lines are lit only when their saved level is above zero. Skills
        /// numbered above the one passed in are at level 0, since Init passes the highest owned
        /// index.
        /// </summary>
        public void UnlockSkillBeforeHero1(int numberSkill)
        {
            switch (numberSkill)
            {
                // Skill 1 has nothing before it; UnlockSkillAfterHero1(1) handles its own line and
                // item.
                case 1:                    
                    break;
                case 2:
                    UnLockLine(1);
                    UnLockItem(1);
                    break;
                case 3:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    break;
                case 4:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockItem(3);
                    if(Perloader.ins.indexHero==0 && Perloader.ins.SkillLevel[numberSkill-2] > 0)
                    UnLockLine(numberSkill - 1);
                    break;
                // Skill 5 is only opened once 3 and 4 are both owned, so every line up to 4 is lit
                // without a check.
                case 5:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    break;
                // Skill 7 sits above 6 and so is at level 0 here; its item is opened, but its line
                // stays off.
                case 6:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockItem(7);
                    break;
                case 7:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockItem(6);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 2] > 0)
                        UnLockLine(6);
                    break;
                case 8:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockItem(7);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[numberSkill - 2] > 0)
                        UnLockLine(7);
                    if (Perloader.ins.indexHero == 0 && Perloader.ins.SkillLevel[7] > 0)
                        UnLockItem(9);
                    break;
                case 9:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockItem(6);
                    if (Perloader.ins.indexHero == 0)
                    {
                        if (Perloader.ins.SkillLevel[5] > 0)
                        {
                            UnLockLine(6);
                            UnLockItem(8);
                        }
                        if (Perloader.ins.SkillLevel[7] > 0)
                            UnLockLine(8);
                    }
                    break;
                // Every line and item from 1 to 9 is restored with no checks.
                case 10:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockLine(8);
                    UnLockItem(8);
                    UnLockLine(9);
                    UnLockItem(9);
                    break;
                // From here the path 1 to 10 is lit outright. The other members of the 11 to 14
                // row are opened, and each of their lines follows that skill's saved level, here
                // SkillLevel[11], [12] and [13] for skills 12, 13 and 14.
                case 11:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockLine(8);
                    UnLockItem(8);
                    UnLockLine(9);
                    UnLockItem(9);
                    UnLockLine(10);
                    UnLockItem(10);
                    UnLockItem(12);
                    UnLockItem(13);
                    UnLockItem(14);
                    if(Perloader.ins.indexHero == 0)
                    {
                        if (Perloader.ins.SkillLevel[11] > 0)
                            UnLockLine(12);
                        if (Perloader.ins.SkillLevel[12] > 0)
                            UnLockLine(13);
                        if (Perloader.ins.SkillLevel[13] > 0)
                            UnLockLine(14);
                    }
                    break;
                // Siblings 11, 13 and 14 are opened; their lines follow SkillLevel[10], [12] and
                // [13].
                case 12:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockLine(8);
                    UnLockItem(8);
                    UnLockLine(9);
                    UnLockItem(9);
                    UnLockLine(10);
                    UnLockItem(10);
                    UnLockItem(11);
                    UnLockItem(13);
                    UnLockItem(14);
                    if (Perloader.ins.indexHero == 0)
                    {
                        if (Perloader.ins.SkillLevel[10] > 0)
                            UnLockLine(11);
                        if (Perloader.ins.SkillLevel[12] > 0)
                            UnLockLine(13);
                        if (Perloader.ins.SkillLevel[13] > 0)
                            UnLockLine(14);
                    }
                    break;
                case 13:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockLine(8);
                    UnLockItem(8);
                    UnLockLine(9);
                    UnLockItem(9);
                    UnLockLine(10);
                    UnLockItem(10);
                    UnLockItem(11);
                    UnLockItem(12);
                    UnLockItem(14);
                    if (Perloader.ins.indexHero == 0)
                    {
                        if (Perloader.ins.SkillLevel[10] > 0)
                            UnLockLine(11);
                        if (Perloader.ins.SkillLevel[11] > 0)
                            UnLockLine(12);
                        if (Perloader.ins.SkillLevel[13] > 0)
                            UnLockLine(14);
                    }
                    break;
                case 14:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockLine(8);
                    UnLockItem(8);
                    UnLockLine(9);
                    UnLockItem(9);
                    UnLockLine(10);
                    UnLockItem(10);
                    UnLockItem(11);
                    UnLockItem(12);
                    UnLockItem(13);
                    if (Perloader.ins.indexHero == 0)
                    {
                        if (Perloader.ins.SkillLevel[10] > 0)
                            UnLockLine(11);
                        if (Perloader.ins.SkillLevel[11] > 0)
                            UnLockLine(12);
                        if (Perloader.ins.SkillLevel[12] > 0)
                            UnLockLine(13);
                    }
                    break;
                case 15:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockLine(8);
                    UnLockItem(8);
                    UnLockLine(9);
                    UnLockItem(9);
                    UnLockLine(10);
                    UnLockItem(10);
                    UnLockLine(11);
                    UnLockItem(11);
                    UnLockLine(12);
                    UnLockItem(12);
                    UnLockItem(13);
                    UnLockItem(14);
                    if (Perloader.ins.indexHero == 0)
                    {
                        if (Perloader.ins.SkillLevel[12] > 0)
                            UnLockLine(13);
                        if (Perloader.ins.SkillLevel[13] > 0)
                            UnLockLine(14);
                    }
                    break;
                // AfterHero1 opens 16 only once 13 and 14 are both owned, so their lines are lit
                // outright, while 11, 12 and 15 are checked through SkillLevel[10], [11] and [14].
                case 16:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockLine(8);
                    UnLockItem(8);
                    UnLockLine(9);
                    UnLockItem(9);
                    UnLockLine(10);
                    UnLockItem(10);
                    UnLockLine(13);
                    UnLockItem(13);
                    UnLockLine(14);
                    UnLockItem(14);
                    UnLockItem(11);
                    UnLockItem(12);
                    UnLockItem(15);
                    if (Perloader.ins.indexHero == 0)
                    {
                        if (Perloader.ins.SkillLevel[10] > 0)
                            UnLockLine(11);
                        if (Perloader.ins.SkillLevel[11] > 0)
                            UnLockLine(12);
                        if (Perloader.ins.SkillLevel[14] > 0)
                            UnLockLine(15);
                    }
                    break;
                // Every line and item from 1 to 16 is restored before the last first-hero node.
                case 17:
                    UnLockLine(1);
                    UnLockItem(1);
                    UnLockLine(2);
                    UnLockItem(2);
                    UnLockLine(3);
                    UnLockItem(3);
                    UnLockLine(4);
                    UnLockItem(4);
                    UnLockLine(5);
                    UnLockItem(5);
                    UnLockLine(6);
                    UnLockItem(6);
                    UnLockLine(7);
                    UnLockItem(7);
                    UnLockLine(8);
                    UnLockItem(8);
                    UnLockLine(9);
                    UnLockItem(9);
                    UnLockLine(10);
                    UnLockItem(10);
                    UnLockLine(11);
                    UnLockItem(11);
                    UnLockLine(12);
                    UnLockItem(12);
                    UnLockLine(13);
                    UnLockItem(13);
                    UnLockLine(14);
                    UnLockItem(14);
                    UnLockLine(15);
                    UnLockItem(15);
                    UnLockLine(16);
                    UnLockItem(16);
                    break;
            }
        }

        void UnLockSkillBeforeHero2(int numberSkill)
        {
            switch(numberSkill)
            {
                // Skill 18 is the root; UnLockSkillAfterHero2(18) lights it and opens its
                // children.
                case 18:
                    break;
                case 19:
                    UnLockLine(18);
                    UnLockItem(18);
                    break;
                case 20:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[1] > 0)
                        UnLockLine(19);
                    break;
                case 21:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockItem(20);
                    if (Perloader.ins.indexHero == 1)
                    {
                        if (Perloader.ins.SkillLevelHero2[1] > 0)
                            UnLockLine(19);
                        if (Perloader.ins.SkillLevelHero2[2] > 0)
                            UnLockLine(20);
                    }
                    break;
                // 22 is opened only once 19, 20 and 21 are all owned, so their lines are lit with
                // no check.
                case 22:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    break;
                case 23:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    break;
                // 23 is a sibling of 24 under 22, so it is opened, and its line lights only when
                // SkillLevelHero2[5] (skill 23) is above zero.
                case 24:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    if (Perloader.ins.SkillLevelHero2[5] > 0)
                        UnLockLine(23);
                    break;
                case 25:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockItem(24);
                    if (Perloader.ins.SkillLevelHero2[5] > 0)
                        UnLockLine(23);
                    if (Perloader.ins.SkillLevelHero2[6] > 0)
                        UnLockLine(24);
                    break;
                    
                case 26:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockItem(24);
                    UnLockItem(25);
                    if (Perloader.ins.SkillLevelHero2[5] > 0)
                        UnLockLine(23);
                    if (Perloader.ins.SkillLevelHero2[6] > 0)
                        UnLockLine(24);
                    if (Perloader.ins.SkillLevelHero2[7] > 0)
                        UnLockLine(25);
                    break;
                case 27:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockItem(26);
                    if (Perloader.ins.SkillLevelHero2[7] > 0)
                        UnLockLine(25);
                    if (Perloader.ins.SkillLevelHero2[8] > 0)
                        UnLockLine(26);
                    break;
                // 25 and 26 are lit outright here, while 23, 24 and 27 are checked. Item 27 is
                // opened only when 23 and 24 are both owned.
                case 28:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(23);
                    UnLockItem(24);
                    if (Perloader.ins.SkillLevelHero2[5] > 0)
                        UnLockLine(23);
                    if (Perloader.ins.SkillLevelHero2[6] > 0)
                        UnLockLine(24);
                    if (Perloader.ins.SkillLevelHero2[9] > 0)
                        UnLockLine(27);
                    if (Perloader.ins.SkillLevelHero2[5] > 0 && Perloader.ins.SkillLevelHero2[6]>0)
                        UnLockItem(27);
                    break;
                // Everything from 18 to 28 is restored with no checks.
                case 29:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    break;
                case 30:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    break;
                // 30 is a sibling of 31 here: its item opens, and its line lights only when
                // SkillLevelHero2[12] (skill 30) is above zero.
                case 31:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    UnLockItem(30);
                    if (Perloader.ins.SkillLevelHero2[12] > 0)
                        UnLockLine(30);
                    break;
                case 32:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    UnLockItem(30);
                    UnLockItem(31);
                    if (Perloader.ins.SkillLevelHero2[12] > 0)
                        UnLockLine(30);
                    if (Perloader.ins.SkillLevelHero2[13] > 0)
                        UnLockLine(31);
                    break;
                case 33:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    UnLockItem(30);
                    UnLockItem(31);
                    UnLockItem(32);
                    if (Perloader.ins.SkillLevelHero2[12] > 0)
                        UnLockLine(30);
                    if (Perloader.ins.SkillLevelHero2[13] > 0)
                        UnLockLine(31);
                    if (Perloader.ins.SkillLevelHero2[14] > 0)
                        UnLockLine(32);
                    break;
                // 34 is only opened once 30 to 33 are all owned, so every earlier line is lit
                // outright.
                case 34:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    UnLockItem(30);
                    UnLockLine(30);
                    UnLockItem(31);
                    UnLockLine(31);
                    UnLockItem(32);
                    UnLockLine(32);
                    UnLockItem(33);
                    UnLockLine(33);
                    break;
                case 35:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    UnLockItem(30);
                    UnLockLine(30);
                    UnLockItem(31);
                    UnLockLine(31);
                    UnLockItem(32);
                    UnLockLine(32);
                    UnLockItem(33);
                    UnLockLine(33);
                    UnLockItem(34);
                    UnLockLine(34);
                    break;
                case 36:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    UnLockItem(30);
                    UnLockLine(30);
                    UnLockItem(31);
                    UnLockLine(31);
                    UnLockItem(32);
                    UnLockLine(32);
                    UnLockItem(33);
                    UnLockLine(33);
                    UnLockItem(34);
                    UnLockLine(34);
                    UnLockItem(35);
                    if (Perloader.ins.SkillLevelHero2[17] > 0)
                        UnLockLine(35);
                    break;
                case 37:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    UnLockItem(30);
                    UnLockLine(30);
                    UnLockItem(31);
                    UnLockLine(31);
                    UnLockItem(32);
                    UnLockLine(32);
                    UnLockItem(33);
                    UnLockLine(33);
                    UnLockItem(34);
                    UnLockLine(34);
                    UnLockItem(35);
                    UnLockItem(36);
                    if (Perloader.ins.SkillLevelHero2[17] > 0)
                        UnLockLine(35);
                    if (Perloader.ins.SkillLevelHero2[18] > 0)
                        UnLockLine(36);
                    break;
                // Restores every line and item from 18 to 37 before the last second-hero node.
                case 38:
                    UnLockLine(18);
                    UnLockItem(18);
                    UnLockItem(19);
                    UnLockLine(19);
                    UnLockItem(20);
                    UnLockLine(20);
                    UnLockItem(21);
                    UnLockLine(21);
                    UnLockItem(22);
                    UnLockLine(22);
                    UnLockItem(23);
                    UnLockLine(23);
                    UnLockItem(24);
                    UnLockLine(24);
                    UnLockItem(25);
                    UnLockLine(25);
                    UnLockItem(26);
                    UnLockLine(26);
                    UnLockItem(27);
                    UnLockLine(27);
                    UnLockItem(28);
                    UnLockLine(28);
                    UnLockItem(29);
                    UnLockLine(29);
                    UnLockItem(30);
                    UnLockLine(30);
                    UnLockItem(30);
                    UnLockLine(30);
                    UnLockItem(31);
                    UnLockLine(31);
                    UnLockItem(32);
                    UnLockLine(32);
                    UnLockItem(33);
                    UnLockLine(33);
                    UnLockItem(34);
                    UnLockLine(34);
                    UnLockItem(35);
                    UnLockLine(35);
                    UnLockItem(36);
                    UnLockLine(36);
                    UnLockItem(37);
                    UnLockLine(37);
                    break;
            }
        }

        /// <summary>
        /// Second-hero version of UnlockSkillAfterHero1. Its checks use numberSkill - 17 rather
        /// than - 18, so SkillLevelHero2[numberSkill - 17] is the skill after this one and
        /// [numberSkill - 2 - 17] is the one before it. It also runs before the bought skill's
        /// level is raised, so a node with several parents checks only the others. Example: 22
        /// needs 19, 20 and 21; buying 21 last checks [2] (skill 20) and [1] (skill 19) and opens
        /// 22.
        /// </summary>
        void UnLockSkillAfterHero2(int numberSkill)
        {
            switch (numberSkill)
            {
                // Skill 18 opens its three children, 19, 20 and 21.
                case 18:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    UnLockItem(numberSkill + 3);
                    Debug.Log(numberSkill + "//////");
                    break;
                case 19:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill-17] >0 && Perloader.ins.SkillLevelHero2[numberSkill+1- 17] > 0)
                        UnLockItem(numberSkill + 3);
                    break;
                case 20:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0)
                        UnLockItem(numberSkill + 2);
                    break;
                case 21:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 3 - 17] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // 22 opens 23 to 26 at once.
                case 22:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    UnLockItem(numberSkill + 3);
                    UnLockItem(numberSkill + 4);
                    break;
                // 23 also opens 27 when skill 24 ([6]) is owned; 24 checks skill 23 ([5]) the same
                // way.
                case 23:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    UnLockItem(numberSkill + 3);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0)
                        UnLockItem(numberSkill + 4);
                    break;
                case 24:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0)
                        UnLockItem(numberSkill + 3);
                    break;
                // 25 opens 28 when skill 26 ([8]) is owned, and opens 27 when skills 24 and 23
                // ([6] and [5]) are both owned.
                case 25:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    if (Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0)
                        UnLockItem(numberSkill + 3);
                    if (Perloader.ins.SkillLevelHero2[numberSkill - 17-2] > 0 && Perloader.ins.SkillLevelHero2[numberSkill-17-3] > 0)
                        UnLockItem(numberSkill + 2);
                    break;
                case 26:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0)
                        UnLockItem(numberSkill + 2);
                    if (Perloader.ins.SkillLevelHero2[numberSkill - 17 - 3] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 17 - 4] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // 27 and 28 each check the other before opening 29: 27 reads [10] (skill 28), and
                // 28 reads [9] (skill 27).
                case 27:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0)
                        UnLockItem(numberSkill + 2);
                    break;
                case 28:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // 29 opens 30 to 33 at once.
                case 29:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    UnLockItem(numberSkill + 3);
                    UnLockItem(numberSkill + 4);
                    break;
                // 34 needs all of 30 to 33; 30 checks [13], [14] and [15], which are 31, 32 and
                // 33.
                case 30:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill + 1 - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill + 2 -17] > 0)
                        UnLockItem(numberSkill + 4);
                    break;
                case 31:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0 &&Perloader.ins.SkillLevelHero2[numberSkill+1-17]>0)
                        UnLockItem(numberSkill + 3);
                    break;
                // 32 also opens 33 outright and lights 33's line when skill 33 ([15]) is owned. It
                // opens 34 when 30, 31 and 33 are owned.
                case 32:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    if (Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 3 - 17] > 0)
                        UnLockItem(numberSkill + 2);
                    if (Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0)
                        UnLockLine(numberSkill+1);
                    break;
                case 33:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 4 - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 3 - 17] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                case 34:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    UnLockItem(numberSkill + 3);
                    break;
                // 35, 36 and 37 all lead to 38, and each checks the other two before opening it.
                case 35:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    UnLockItem(numberSkill + 1);
                    UnLockItem(numberSkill + 2);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill + 1 - 17] > 0)
                        UnLockItem(numberSkill + 3);
                    break;
                case 36:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill-2 - 17] > 0 )
                        UnLockItem(numberSkill + 2);
                    break;
                case 37:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    if (Perloader.ins.indexHero == 1 && Perloader.ins.SkillLevelHero2[numberSkill - 3 - 17] > 0 && Perloader.ins.SkillLevelHero2[numberSkill - 2 - 17] > 0)
                        UnLockItem(numberSkill + 1);
                    break;
                // Last node: nothing follows it.
                case 38:
                    UnLockLine(numberSkill);
                    UnLockItem(numberSkill);
                    break;
            }
        }

        /// <summary>
        /// Converts the 1-based skill number to an itemSkills index. Lines and items are switched
        /// separately, so callers pair this with UnLockItem as needed.
        /// </summary>
        public void UnLockLine(int number)
        {
            itemSkills[number - 1].UnLockLight();
        }

        /// <summary>
        /// Opens the item, which UnLockButton later reads back through isUnLock to decide whether
        /// the buy button works.
        /// </summary>
        public void UnLockItem(int number)
        {
            itemSkills[number - 1].Unlock();
        }

        /// <summary>
        /// Resets each item to locked with its line dark. Only Init calls this, before replaying
        /// the saved levels.
        /// </summary>
        private void LockAllItem()
        {
            for (int i = 0; i < itemSkills.Length; i++)
            {
                itemSkills[i].Lock();
                itemSkills[i].LockLight();
            }
        }

        /// <summary>
        /// Sets grButtonBuy's alpha and interactability for skill numberSkill. At level 5 it
        /// returns without touching the button, leaving the state from the previous selection, and
        /// SetSkill hides the button instead. A locked item gets a dimmed, disabled button, and an
        /// unlocked one is judged by price. Example: level 2 with Gem 150 and CostSkill[2] 200
        /// gives alpha 0.5 and no clicks.
        /// </summary>
        public void UnLockButton(int numberSkill)
        {
            if (Perloader.ins.indexHero == 0)
            {
                if (Perloader.ins.SkillLevel[numberSkill - 1] > 4)
                {
                    return;
                }
            }
            else if (Perloader.ins.indexHero == 1)
            {
                if (Perloader.ins.SkillLevelHero2[numberSkill - 1 - 17] > 4)
                {
                    return;
                }
            }
            // This first pass already settles the locked case. The affordability block below only
            // runs for unlocked items and may override the alpha of 1 set here.
            if (itemSkills[numberSkill - 1].isUnLock)
            {
                grButtonBuy.alpha = 1f;
                grButtonBuy.interactable = true;
            }
            else
            {
                grButtonBuy.alpha = 0.5f;
                grButtonBuy.interactable = false;
                Debug.Log("Test inter button");
            }
            int skillLevel = 0;
            if (Perloader.ins.indexHero == 0)
            {
                skillLevel = Perloader.ins.SkillLevel[numberSkill - 1];
            }
            else if (Perloader.ins.indexHero == 1)
            {
                skillLevel = Perloader.ins.SkillLevelHero2[numberSkill - 1 - 17];
            }
            if (itemSkills[numberSkill - 1].isUnLock)
            {
                // Level 0 is paid in skill points, so the price is compared with SkillPoint,
                // matching what UnlockOrUp charges.
                if (skillLevel <= 0)
                {
                    if (Perloader.ins.SkillPoint >= Perloader.ins.skillInfomations[numberSkill - 1].CostSkill[skillLevel])
                    {
                        grButtonBuy.alpha = 1f;
                        grButtonBuy.interactable = true;
                    }
                    else
                    {
                        grButtonBuy.alpha = 0.5f;
                        grButtonBuy.interactable = false;
                    }
                }
                else
                {
                    // From level 1 on the cost is in gems, and CostSkill is indexed by the current
                    // level, so level 1 compares Gem with CostSkill[1].
                    if (Perloader.ins.Gem >= Perloader.ins.skillInfomations[numberSkill - 1].CostSkill[skillLevel])
                    {
                        grButtonBuy.alpha = 1f;
                        grButtonBuy.interactable = true;
                    }
                    else
                    {
                        grButtonBuy.alpha = 0.5f;
                        grButtonBuy.interactable = false;
                    }
                }
            }
        }

        /// <summary>
        /// Buys the next level of skillWantUnlockOrUp as the buy button's click handler. The price
        /// is parsed back from costText rather than read from skillInfomations, so costText has to
        /// show the selected skill's cost, which SetSkill writes. When the balance is short it
        /// returns before any change. On success it raises the level by one and redraws through
        /// SetSkill; a first purchase also runs the hero's After switch so that newly reachable
        /// items open.
        /// </summary>
        public void UnlockOrUp()
        {
            // Reads the current level of the stored selection, with the second hero's offset of 18
            // from skill number to array index.
            int skillLevel = 0;
            if (Perloader.ins.indexHero == 0)
            {
                skillLevel = Perloader.ins.SkillLevel[skillWantUnlockOrUp - 1];
            }
            else if (Perloader.ins.indexHero == 1)
            {
                skillLevel = Perloader.ins.SkillLevelHero2[skillWantUnlockOrUp - 1 - 17];
            }
            if (skillLevel > 0)
            {
                // Int32.Parse throws a FormatException if costText is not an integer. The check
                // and the deduction parse the same text, so the amount checked and the amount
                // charged agree.
                if (Perloader.ins.Gem >= Int32.Parse(costText.text))
                {
                    Perloader.ins.Gem -= Int32.Parse(costText.text);
                    // valueReallyDialyQuest[17] goes up by one for each successful purchase,
                    // whichever currency was spent.
                    DailyQuestManager.ins.valueReallyDialyQuest[17]++;
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Split() with no arguments splits on whitespace and [0] keeps the first token, so
                // only the number before any space is read. SetSkill writes the cost as a bare
                // integer, so the token is the whole text.
                if (Perloader.ins.SkillPoint >= Int32.Parse(costText.text.Split()[0]))
                {
                    Perloader.ins.SkillPoint -= Int32.Parse(costText.text.Split()[0]);
                    DailyQuestManager.ins.valueReallyDialyQuest[17]++;
                    // Only the points label needs refreshing here; the gem branch leaves it alone.
                    SetSkillPoint();
                    // The After switch runs before the level increment below, so the skill being
                    // bought still reads level 0 inside it; the multi-parent checks there rely on
                    // that.
                    if (Perloader.ins.indexHero == 0)
                    {
                        UnlockSkillAfterHero1(skillWantUnlockOrUp);
                    }
                    else if (Perloader.ins.indexHero == 1)
                    {
                        UnLockSkillAfterHero2(skillWantUnlockOrUp);
                    }
                    
                }
                else
                {
                    return;
                }
            }

            // Reached only after a currency branch has paid, since a failed check has already
            // returned.
            if (Perloader.ins.indexHero == 0)
            {
                Perloader.ins.SkillLevel[skillWantUnlockOrUp - 1]++;
            }
            else if (Perloader.ins.indexHero == 1)
            {
                Perloader.ins.SkillLevelHero2[skillWantUnlockOrUp - 1 - 17]++;
            }
            // Redraws from the new level. At 5 the buy button is replaced by maxText; otherwise
            // the cost and icon move to the next level, so after a first purchase the icon
            // switches from the skill-point sprite to the gem sprite.
            SetSkill(skillWantUnlockOrUp);
        }

        private void SetSkillPoint()
        {
            skillPointText.text = Perloader.ins.SkillPoint.ToString();
        }

        private void MaxSkill(bool isMax)
        {
            // After each call exactly one of btnBuy and maxText is active.
            btnBuy.gameObject.SetActive(!isMax);
            maxText.SetActive(isMax);
        }


        /// <summary>
        /// Shows the red upgrade badge when skill points (for the first level) or gems (for later
        /// levels) cover the next level of the furthest opened skill. It reuses firstSkill, starting
        /// again from 0, and overwrites what Init stored.
        /// </summary>
        public void OnCloseCheck()
        {
            // The badge is cleared first, so it stays on only when the check below passes.
            upgradeRedImg.SetActive(false);
            firstSkill = 0;
            if (Perloader.ins.indexHero == 0)
            {
                // Same scan as Init: the highest index with a level above zero, or 0 when there is
                // none.
                for (int i = 0; i < Perloader.ins.SkillLevel.Length; i++)
                {
                    if (Perloader.ins.SkillLevel[i] > 0)
                    {
                        firstSkill = i;
                    }
                }
                // A skill at level 5 has no next level, so the badge stays hidden.
                if (Perloader.ins.SkillLevel[firstSkill] < 5)
                {
                    int costNextLevel = Perloader.ins.skillInfomations[firstSkill].CostSkill[Perloader.ins.SkillLevel[firstSkill]];
                    // Same currency rule as UnLockButton, skill points at level 0 and gems after
                    // that. Example: the highest owned skill at SkillLevel[4] = 2, with
                    // CostSkill[2] = 300 and Gem = 350, shows the badge.
                    if ((Perloader.ins.SkillLevel[firstSkill] > 0 ? Perloader.ins.Gem : Perloader.ins.SkillPoint) >= costNextLevel)
                    {
                        upgradeRedImg.SetActive(true);
                    }
                }
            }
            else if (Perloader.ins.indexHero == 1)
            {
                for (int i = 0; i < Perloader.ins.SkillLevelHero2.Length; i++)
                {
                    if (Perloader.ins.SkillLevelHero2[i] > 0)
                    {
                        firstSkill = i;
                    }
                }
                if (Perloader.ins.SkillLevelHero2[firstSkill] < 5)
                {
                    // Adds 17 to reach the shared skillInfomations numbering: SkillLevelHero2
                    // index 4 reads skillInfomations[21], which is skill 22.
                    int costNextLevel = Perloader.ins.skillInfomations[firstSkill + 17].CostSkill[Perloader.ins.SkillLevelHero2[firstSkill]];
                    if ((Perloader.ins.SkillLevelHero2[firstSkill] > 0 ? Perloader.ins.Gem : Perloader.ins.SkillPoint) >= costNextLevel)
                    {
                        upgradeRedImg.SetActive(true);
                    }
                }
            }
        }
    }
}
