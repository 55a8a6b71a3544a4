/*
 * Fills one row of a scrolling achievement list and pays the row's rewards when its claim button
 * is pressed. SetData reads the row's zero-based level and current progress from
 * AchievementManager.ins by row index. It enables claiming only when progress reaches the current
 * level's target, and shows that level's exp and up to two reward items. OnClaim advances the
 * level and adds every reward item and the exp of the finished level to Perloader.ins. It then
 * records the row among the three latest claims and calls SetData again, so the row moves on to
 * the next level.
 */
using EnhancedUI.EnhancedScroller;
using BRITEVEX.UI.Sound;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.Achievement
{
    public class AchievementCellView : EnhancedScrollerCellView
    {
        [SerializeField] public Image achievementImg;
        [SerializeField] public TextMeshProUGUI achievementNameTxt;
        [SerializeField] public TextMeshProUGUI achievementLevelTxt;
        [SerializeField] public TextMeshProUGUI achievementDesTxt;
        [SerializeField] public TextMeshProUGUI achievementValueTxt;


        [SerializeField] public TextMeshProUGUI remun1Txt;
        [SerializeField] public Image remun2Img;
        [SerializeField] public TextMeshProUGUI remun2Txt;
        [SerializeField] public Image remun3Img;
        [SerializeField] public TextMeshProUGUI remun3Txt;


        [SerializeField] public Button btnClaim;

        /// <summary>
        /// Indexed by TypeAchievementIcon values, so it needs an entry at every index CheckImg
        /// uses.
        /// </summary>
        public Sprite[] iconRemunerative;
        /// <summary>
        /// Last sprite chosen by CheckImg. As a field it keeps its value, so a type that matches no
        /// case returns the previous call's sprite, or null before any match.
        /// </summary>
        private Sprite sp;
        /// <summary>
        /// Row index into AchievementManager's per-achievement arrays, kept so that OnClaim updates
        /// the same entry SetData showed.
        /// </summary>
        private int index;
        private AchievementContainer holdAchievement;
        private TypeAchievement typeBonus;
        private int numberBonus;
        /// <summary>
        /// Exp of the level last shown by SetData. OnClaim pays this value, so SetData must run
        /// before any claim.
        /// </summary>
        private int numberExp;

        /// <summary>
        /// Start runs once per component, so a cell reused for other rows keeps a single OnClaim
        /// listener and reads its current row from the fields SetData sets.
        /// </summary>
        void Start()
        {
            btnClaim.onClick.AddListener(OnClaim);
        }

        public void SetData(AchievementContainer data, int dataIndex)
        {
            index = dataIndex;
            holdAchievement = data;
            // Zero-based: level 0 is shown as Level 1.
            var levelAchi = AchievementManager.ins.levelAchievement[dataIndex];
            achievementImg.sprite =
                Resources.Load<Sprite>(string.Format("UI/Achievement/LeaderBoard/{0}", data.nameAchievement));
            achievementNameTxt.text = data.nameAchievement;
            achievementLevelTxt.text = "Level " + (levelAchi + 1);
            // A level at or beyond the number of targets means every level has been claimed, so
            // the button stays off.
            if (levelAchi < data.number.Length) 
            {
                // Example: with targets {10, 50}, level 0 and progress 12, the check 12 >= 10
                // enables the button.
                if (AchievementManager.ins.valueReallyAchievement[dataIndex] >= data.number[levelAchi])
                {
                    btnClaim.interactable = true;
                }
                else
                {
                    btnClaim.interactable = false;
                }
            }
            else
            {
                btnClaim.interactable = false;
            }

            // Clamps the level so the texts and rewards below show the last level instead of
            // indexing past the arrays; with three targets and level 3, they show index 2.
            if (levelAchi >= data.number.Length)
            {
                levelAchi = data.number.Length - 1;
            }

            achievementDesTxt.text = data.description + data.number[levelAchi] + data.description2;
            achievementValueTxt.text = AchievementManager.ins.valueReallyAchievement[dataIndex] + "/" +
                                       data.number[levelAchi];
            // The first reward item is shown in remun2; OnClaim pays every item of the level.
            typeBonus = data.achivements[levelAchi].lsAchievementItem[0].type;
            // lsAchievementItem must hold at least one item for every level, or the reads of item
            // 0 fail.
            numberBonus = data.achivements[levelAchi].lsAchievementItem[0].number;
            numberExp = data.exp[levelAchi];
            remun1Txt.text = "X" + numberExp.ToString();
            remun2Img.sprite = CheckImg(typeBonus);
            remun2Txt.text = "X" + numberBonus.ToString();
            // Any count other than two hides the third slot. The text's parent object is toggled,
            // so everything under it hides or shows together.
            if (data.achivements[levelAchi].lsAchievementItem.Count == 2)
            {
                remun3Txt.transform.parent.gameObject.SetActive(true);
                remun3Img.sprite = CheckImg(data.achivements[levelAchi].lsAchievementItem[1].type);
                remun3Txt.text = "X" + data.achivements[levelAchi].lsAchievementItem[1].number.ToString();
            }
            else
            {
                remun3Txt.transform.parent.gameObject.SetActive(false);
            }
        }

        private void SetAchievement()
        {
            
        }

        /// <summary>
        /// Does not check progress itself; it relies on SetData having enabled the button only when
        /// the target is met.
        /// </summary>
        public void OnClaim()
        {

            Debug.Log("Nhan Phan Thuong");
            // The level is raised first, so the loop below finds the claimed level at the new
            // level minus 1.
            AchievementManager.ins.levelAchievement[index]++;
            // Every reward of the claimed level is paid: the first as shown in remun2, a second in remun3.
            foreach (var item in holdAchievement.achivements[AchievementManager.ins.levelAchievement[index] - 1].lsAchievementItem)
            {
                typeBonus = item.type;
                numberBonus = item.number;
                // Coin also raises GoldAll, a running total kept next to the spendable Gold; a
                // type with no branch pays nothing.
                if (typeBonus == TypeAchievement.Coin)
                {
                    Perloader.ins.Gold += numberBonus;
                    Perloader.ins.GoldAll += numberBonus;
                }
                else if(typeBonus == TypeAchievement.Gem)
                {
                    Perloader.ins.Gem += numberBonus;
                
                }
                else if (typeBonus == TypeAchievement.Critical)
                {
                    // Booster rewards add to the CountBooster slot whose Types value matches the
                    // reward type.
                    Perloader.ins.CountBooster[(int)Types.Crit] += numberBonus;

                }
                else if (typeBonus == TypeAchievement.Damage)
                {
                    Perloader.ins.CountBooster[(int)Types.Damage] += numberBonus;

                }
                else if (typeBonus == TypeAchievement.Hp)
                {
                    Perloader.ins.CountBooster[(int)Types.Health] += numberBonus;

                }
                else if (typeBonus == TypeAchievement.Magnet)
                {
                    Perloader.ins.CountBooster[(int)Types.Magnet] += numberBonus;

                }
                else if (typeBonus == TypeAchievement.Power)
                {
                    Perloader.ins.CountBooster[(int)Types.Power] += numberBonus;

                }
                else if (typeBonus == TypeAchievement.Speed)
                {
                    Perloader.ins.CountBooster[(int)Types.Speed] += numberBonus;

                }
            }

            // numberExp still holds the claimed level's exp, because SetData has not run again
            // yet.
            Perloader.ins.Exp += numberExp;
            Perloader.ins.ExpAll += numberExp;
            // Shifts the list of the three most recently claimed achievements down one place,
            // oldest dropped, newest at slot 0. The index is stored plus 1, so 0 stays an empty slot.
            AchievementManager.ins.achievenment3Close[2] =  AchievementManager.ins.achievenment3Close[1];
            AchievementManager.ins.achievenment3Close[1] =  AchievementManager.ins.achievenment3Close[0];
            AchievementManager.ins.achievenment3Close[0] =  index + 1;
            SoundScripts.ins.PlayOneShootClaim();
            // Refreshes the row with the raised level. The button turns on again only if progress
            // already meets the next target, and after the last level it stays off.
            SetData(holdAchievement,index);
        }
        
        /// <summary>
        /// Maps a reward type to its icon in iconRemunerative through the matching
        /// TypeAchievementIcon index.
        /// </summary>
        private  Sprite CheckImg(TypeAchievement type)
        {
            switch (type)
            {
                case TypeAchievement.Coin:
                    sp = iconRemunerative[(int)TypeAchievementIcon.CoinIcon];
                    break;
                case TypeAchievement.Gem:
                    sp = iconRemunerative[(int)TypeAchievementIcon.GemIcon];
                    break;
                case TypeAchievement.Hp:
                    sp = iconRemunerative[(int)TypeAchievementIcon.HpIcon];
                    break;
                case TypeAchievement.Power:
                    sp = iconRemunerative[(int)TypeAchievementIcon.PowerIcon];
                    break;
                case TypeAchievement.Damage:
                    sp = iconRemunerative[(int)TypeAchievementIcon.DamageIcon];
                    break;
                case TypeAchievement.Magnet:
                    sp = iconRemunerative[(int)TypeAchievementIcon.MagnetIcon];
                    break;
                case TypeAchievement.Speed:
                    sp = iconRemunerative[(int)TypeAchievementIcon.SpeedIcon];
                    break;
                case TypeAchievement.Critical:
                    sp = iconRemunerative[(int)TypeAchievementIcon.CriticalIcon];
                    break;
            }
            return sp;
        }
    }
}
