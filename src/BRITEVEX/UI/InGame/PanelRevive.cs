/*
 * Revive offer whose gem price rises with each showing: 3 gems the first time and 5 the second.
 * The gem button charges that price and calls BattleManager.ins.Revive(true). The video button
 * requests a rewarded ad, and Exit hides the panel and calls ExitRevive.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BRITEVEX.Battle;

namespace BRITEVEX.UI.InGame
{
    public class PanelRevive : MonoBehaviour
    {
        [SerializeField] private Button goldRevive;
        [SerializeField] private Button watchVideoRevive;
        [SerializeField] private Button btnExit;
        [SerializeField] private TextMeshProUGUI gemText;
        

        int countRevive;
        private void Start()
        {
            goldRevive.onClick.AddListener(GemReive);
            watchVideoRevive.onClick.AddListener(WatchVideo);
            btnExit.onClick.AddListener(Exit);
        }

        public void Show()
        {
            // countRevive is only ever incremented here. From the third call on neither branch
            // runs, so the price text and button state stay as the second call left them.
            countRevive++;
            gameObject.SetActive(true);
            if (countRevive == 1)
            {  gemText.text = 3.ToString();
                if (Perloader.ins.Gem < 3)
                { goldRevive.interactable = false; }
                return;
            }
            if (countRevive == 2)
            {  gemText.text = 5.ToString();
                if (Perloader.ins.Gem < 5)
                { goldRevive.interactable = false; }
            }
        }

        private void GemReive()
        {
            // Gem is checked again at click time, so a balance that dropped after Show cannot be
            // charged below the price.
            if (countRevive == 1)
            {
                if (Perloader.ins.Gem >=  3)
                {
                    Perloader.ins.Gem -= 3;
                    BattleManager.ins.Revive(true);
                }
                return;
            }
            if (countRevive == 2)
            {
                if (Perloader.ins.Gem >= 5)
                {
                    Perloader.ins.Gem -= 5;
                    BattleManager.ins.Revive(true);
                }
            }
        }
        private void WatchVideo()
        {
            AdManager.ins.RequestRewardsVideoRevive();
        }
        private void Exit()
        {
            gameObject.SetActive(false);
            BattleManager.ins.ExitRevive();
        }
    }
}
