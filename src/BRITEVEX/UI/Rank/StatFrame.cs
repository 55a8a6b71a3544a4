/*
 * Fills the player profile panel from shared state: rank, name and experience come from
 * Perloader.ins, and game counts and featured achievements come from AchievementManager.ins. Show
 * reads everything afresh on each call and tallies stars for three worlds over their Normal, Hard
 * and Crazy mission arrays. It then activates the panel and sets the three achievement slots. The
 * achievement button is rewired on every Show and opens the dialog owned by GameManager.ins.
 * Nothing is cached between calls, so a second Show reflects any change in those singletons.
 */
namespace BRITEVEX.UI.Rank
{
    using BRITEVEX.Achievement;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class StatFrame : MonoBehaviour
    {
        [SerializeField] private Image rankImg;
        [SerializeField] private TextMeshProUGUI nameText;
        [SerializeField] private Slider sliderExp;
        [SerializeField] private TextMeshProUGUI nextLevel;
        [SerializeField] private TextMeshProUGUI rankText;
        [SerializeField] private TextMeshProUGUI gameWonText;
        [SerializeField] private TextMeshProUGUI winPerText;
        [SerializeField] private TextMeshProUGUI monsterKilledText;
        [SerializeField] private TextMeshProUGUI tourText;
        [SerializeField] private TextMeshProUGUI totalCoin;
        /// <summary>
        /// Indexed by Perloader.ins.level - 1, so it needs one sprite per level starting at level
        /// 1.
        /// </summary>
        [SerializeField] private Sprite[] spritesRank;
        [SerializeField] private TextMeshProUGUI textStarWorld1;
        [SerializeField] private TextMeshProUGUI textStarWorld2;
        [SerializeField] private TextMeshProUGUI textStarWorld3;
        [SerializeField] private Button btnAchievement;
        [SerializeField] private Image achievement1;
        [SerializeField] private Image achievement2;
        [SerializeField] private Image achievement3;
        /// <summary>
        /// Indexed by a featured slot's value minus 1, so a value of 3 picks achievementSprites[2].
        /// </summary>
        [SerializeField] private Sprite[] achievementSprites;

        /// <summary>
        /// Reads Perloader.ins and AchievementManager.ins directly, so both must exist before it
        /// runs; it also makes the panel visible.
        /// </summary>
        public void Show()
        {
            // level is 1-based, so level - 1 indexes spritesRank and NameLevel; ExpLevel has no
            // bound for the top rank, which shows the last one.
            rankImg.sprite = this.spritesRank[ Perloader.ins.level - 1 ];
            // Shows whatever name Perloader.ins holds; RegisterScripts writes this on each change
            // of its input field.
            this.nameText.text = Perloader.ins.Name;
            // The slider shows experience as a fraction of the current threshold: with Exp 150 and
            // a threshold of 300 it gets 0.5, and nextLevel below shows that same threshold.
            this.sliderExp.value = ( ( float )Perloader.ins.Exp / Contans.CONSTANTS.ExpLevel[ Mathf.Min( Perloader.ins.level, Contans.CONSTANTS.ExpLevel.Length ) - 1 ] );
            this.nextLevel.text = Contans.CONSTANTS.ExpLevel[ Mathf.Min( Perloader.ins.level, Contans.CONSTANTS.ExpLevel.Length ) - 1 ].ToString();
            this.rankText.text = Contans.CONSTANTS.NameLevel[ Perloader.ins.level - 1 ];
            // Entry 10 is shown as games won, and entry 9 is the divisor for the win rate.
            this.gameWonText.text = AchievementManager.ins.valueReallyAchievement[ 10 ].ToString();

            // Both counts must be non-zero; otherwise the text is a fixed 0% and no division
            // happens.
            if ( AchievementManager.ins.valueReallyAchievement[ 10 ] != 0 && AchievementManager.ins.valueReallyAchievement[ 9 ] != 0 )
            {
                // The float cast keeps the fraction, so counts 3 and 4 give 0.75 * 100 = 75, shown
                // as 75%. No rounding or format is applied, so counts like 1 and 3 show several
                // decimal places.
                this.winPerText.text = (float) AchievementManager.ins.valueReallyAchievement[ 10 ] / AchievementManager.ins.valueReallyAchievement[ 9 ] * 100 + "%";
            }
            else
            {
                this.winPerText.text = "0%";
            }
            // Kill count and coin total are shown through plain ToString with no formatting.
            this.monsterKilledText.text = Perloader.ins.allEnemyKill.ToString();
            // The tour count is fixed text and is not read from any state.
            this.tourText.text = "0 of 0";
            this.totalCoin.text = Perloader.ins.GoldAll.ToString();

            // Each mission value maps to stars: 1 gives 1, 2 or 3 give 2, 4 gives 3, and any other
            // value, such as 0, adds nothing. The same rule repeats over the Normal, Hard and
            // Crazy arrays of each world, so Normal values 4, 2, 0 add 3 + 2 + 0 = 5.
            var starsWorld1 = 0;
            for ( var i = 0; i < Perloader.ins.World1Mission_Normal.Length; i++ )
            {
                if ( Perloader.ins.World1Mission_Normal[ i ] == 1 )
                {
                    starsWorld1 += 1;
                }
                else if ( Perloader.ins.World1Mission_Normal[ i ] == 2 || Perloader.ins.World1Mission_Normal[ i ] == 3 )
                {
                    starsWorld1 += 2;
                }
                else if ( Perloader.ins.World1Mission_Normal[ i ] == 4 )
                {
                    starsWorld1 += 3;
                }
            }

            // Hard missions add into the same World 1 total rather than a separate count.
            for ( var i = 0; i < Perloader.ins.World1Mission_Hard.Length; i++ )
            {
                if ( Perloader.ins.World1Mission_Hard[ i ] == 1 )
                {
                    starsWorld1 += 1;
                }
                else if ( Perloader.ins.World1Mission_Hard[ i ] == 2 || Perloader.ins.World1Mission_Hard[ i ] == 3 )
                {
                    starsWorld1 += 2;
                }
                else if ( Perloader.ins.World1Mission_Hard[ i ] == 4 )
                {
                    starsWorld1 += 3;
                }
            }

            // Crazy missions complete the World 1 sum before World 2 starts from zero.
            for ( var i = 0; i < Perloader.ins.World1Mission_Crazy.Length; i++ )
            {
                if ( Perloader.ins.World1Mission_Crazy[ i ] == 1 )
                {
                    starsWorld1 += 1;
                }
                else if ( Perloader.ins.World1Mission_Crazy[ i ] == 2 || Perloader.ins.World1Mission_Crazy[ i ] == 3 )
                {
                    starsWorld1 += 2;
                }
                else if ( Perloader.ins.World1Mission_Crazy[ i ] == 4 )
                {
                    starsWorld1 += 3;
                }
            }
            
            // World 2 repeats the World 1 tally over its own three arrays into a fresh counter.
            var starsWorld2 = 0;
            for ( var i = 0; i < Perloader.ins.World2Mission_Normal.Length; i++ )
            {
                if ( Perloader.ins.World2Mission_Normal[ i ] == 1 )
                {
                    starsWorld2 += 1;
                }
                else if ( Perloader.ins.World2Mission_Normal[ i ] == 2 || Perloader.ins.World2Mission_Normal[ i ] == 3 )
                {
                    starsWorld2 += 2;
                }
                else if ( Perloader.ins.World2Mission_Normal[ i ] == 4 )
                {
                    starsWorld2 += 3;
                }
            }

            for ( var i = 0; i < Perloader.ins.World2Mission_Hard.Length; i++ )
            {
                if ( Perloader.ins.World2Mission_Hard[ i ] == 1 )
                {
                    starsWorld2 += 1;
                }
                else if ( Perloader.ins.World2Mission_Hard[ i ] == 2 || Perloader.ins.World2Mission_Hard[ i ] == 3 )
                {
                    starsWorld2 += 2;
                }
                else if ( Perloader.ins.World2Mission_Hard[ i ] == 4 )
                {
                    starsWorld2 += 3;
                }
            }

            for ( var i = 0; i < Perloader.ins.World2Mission_Crazy.Length; i++ )
            {
                if ( Perloader.ins.World2Mission_Crazy[ i ] == 1 )
                {
                    starsWorld2 += 1;
                }
                else if ( Perloader.ins.World2Mission_Crazy[ i ] == 2 || Perloader.ins.World2Mission_Crazy[ i ] == 3 )
                {
                    starsWorld2 += 2;
                }
                else if ( Perloader.ins.World2Mission_Crazy[ i ] == 4 )
                {
                    starsWorld2 += 3;
                }
            }
            
            // World 3 follows the same rule; array lengths are read on each loop, so arrays of any
            // size are summed.
            var starsWorld3 = 0;
            for ( var i = 0; i < Perloader.ins.World3Mission_Normal.Length; i++ )
            {
                if ( Perloader.ins.World3Mission_Normal[ i ] == 1 )
                {
                    starsWorld3 += 1;
                }
                else if ( Perloader.ins.World3Mission_Normal[ i ] == 2 || Perloader.ins.World3Mission_Normal[ i ] == 3 )
                {
                    starsWorld3 += 2;
                }
                else if ( Perloader.ins.World3Mission_Normal[ i ] == 4 )
                {
                    starsWorld3 += 3;
                }
            }

            for ( var i = 0; i < Perloader.ins.World3Mission_Hard.Length; i++ )
            {
                if ( Perloader.ins.World3Mission_Hard[ i ] == 1 )
                {
                    starsWorld3 += 1;
                }
                else if ( Perloader.ins.World3Mission_Hard[ i ] == 2 || Perloader.ins.World3Mission_Hard[ i ] == 3 )
                {
                    starsWorld3 += 2;
                }
                else if ( Perloader.ins.World3Mission_Hard[ i ] == 4 )
                {
                    starsWorld3 += 3;
                }
            }

            for ( var i = 0; i < Perloader.ins.World3Mission_Crazy.Length; i++ )
            {
                if ( Perloader.ins.World3Mission_Crazy[ i ] == 1 )
                {
                    starsWorld3 += 1;
                }
                else if ( Perloader.ins.World3Mission_Crazy[ i ] == 2 || Perloader.ins.World3Mission_Crazy[ i ] == 3 )
                {
                    starsWorld3 += 2;
                }
                else if ( Perloader.ins.World3Mission_Crazy[ i ] == 4 )
                {
                    starsWorld3 += 3;
                }
            }
            
            // The denominator is a fixed 90 per world and is not derived from the array lengths,
            // so a total of 45 shows as 45/90.
            textStarWorld1.text = starsWorld1 + "/90";

            textStarWorld2.text = starsWorld2 + "/90";

            textStarWorld3.text = starsWorld3 + "/90";
            // The listener from an earlier call is removed first, so one click runs OpenAchievement
            // once.
            btnAchievement.onClick.RemoveListener( this.OpenAchievement );
            btnAchievement.onClick.AddListener( this.OpenAchievement );

            // The panel is activated before the featured slots are set; a slot with an entry is
            // shown again even if an earlier call hid it.
            this.gameObject.SetActive( true );
            // A value of 0 marks an empty slot; any other value is the achievement's index plus 1.
            if ( AchievementManager.ins.achievenment3Close[0] == 0 )
            {
                achievement1.gameObject.SetActive( false );
            }
            else
            {
                achievement1.gameObject.SetActive( true );
                // Slot value 1 maps to achievementSprites[0], so the sprite array must hold at
                // least as many entries as the largest slot value.
                achievement1.sprite = achievementSprites[AchievementManager.ins.achievenment3Close[0] - 1];
            }
            if ( AchievementManager.ins.achievenment3Close[1] == 0 )
            {
                achievement2.gameObject.SetActive( false );
            }
            else
            {
                achievement2.gameObject.SetActive( true );
                achievement2.sprite = achievementSprites[AchievementManager.ins.achievenment3Close[1] - 1];
            }
            // The third slot reads index 2, so achievenment3Close must hold at least three
            // entries.
            if ( AchievementManager.ins.achievenment3Close[2] == 0 )
            {
                achievement3.gameObject.SetActive( false );
            }
            else
            {
                achievement3.gameObject.SetActive( true );
                achievement3.sprite = achievementSprites[AchievementManager.ins.achievenment3Close[2] - 1];
            }

        }

        /// <summary>
        /// Registered as the click handler in Show; it logs a message and then calls Show on the
        /// achievement dialog held by GameManager.ins.
        /// </summary>
        private void OpenAchievement()
        {
            Debug.Log("TODO:Open Achievement");
            GameManager.ins.achievementDialog.Show();
        }
    }
}
