/*
 * Shows one upgrade row for a hero. SetInit writes the level, the current and next stat values,
 * and either the gold price with an active buy button or, at level 20, a max marker in place of
 * the button. The price comes from one of two cost tables in CONSTANTS, chosen by the hero index
 * on the shared Perloader instance.
 */
using BRITEVEX.Contans;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.Upgrade
{
    public class CharacterUpgrade : MonoBehaviour
    {
        public enum TypeUpgrade
        {
            Health,
            Weapon1,
            Weapon2,
            Armor,
            Speed
        }

        [SerializeField] private UpgradeScreen upgradeScreen;
        [SerializeField] private TextMeshProUGUI levelTxt;
        [SerializeField] private TextMeshProUGUI valueTxt;
        [SerializeField] private TextMeshProUGUI valueNextTxt;
        [SerializeField] private TextMeshProUGUI goldTxt;
        [SerializeField] private GameObject btnBuy;
        [SerializeField] private GameObject maxObject;
        int gold;

        public void SetInit(int level, float  value, float  valueNext)
        {
            levelTxt.text = "LV" + level;
            valueTxt.text = "" + value;
            valueNextTxt.text = "" + valueNext;
            // Only exactly 20 counts as the cap; any other level takes the buy branch.
            if (level == 20)
            {
                btnBuy.SetActive(false);
                maxObject.SetActive(true);
            }
            else
            {
                btnBuy.SetActive(true);
                maxObject.SetActive(false);
                // An indexHero of 0 selects the first hero's cost table, and every other index
                // selects the second.
                if (Perloader.ins.indexHero == 0)
                {
                    // Levels start at 1 but the table starts at 0, so level 3 reads entry 2; level
                    // must be at least 1 here.
                    goldTxt.text = "" + CONSTANTS.goldHero1[level - 1];   
                }
                else
                {
                    goldTxt.text = "" + CONSTANTS.goldHero2[level - 1];
                }
             
            }
            
        }
    }
}
