/*
 * Lose screen for a failed level. Show displays the elapsed time and, in battle mode, the level
 * name and the mission 2 and mission 3 texts from Perloader.ins.missionInformations. The buttons
 * return to the menu, go to the upgrade screen by setting Perloader.ins.screenFirst first, or
 * restart the level while logging a Facebook app event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BRITEVEX.Battle;

namespace BRITEVEX.UI.InGame
{
    public class PanelLose : MonoBehaviour
    {
        [SerializeField] private Button mainMenuBtn;
        [SerializeField] private Button upgradeBtn;
        [SerializeField] private Button restartBtn;
        [SerializeField] private TextMeshProUGUI mission2Txt;
        [SerializeField] private TextMeshProUGUI mission3Txt;
        [SerializeField] private TextMeshProUGUI timeTxt;
        [SerializeField] private TextMeshProUGUI nameLevelText;

        void Start()
        {
            mainMenuBtn.onClick.AddListener(OnMenu);
            upgradeBtn.onClick.AddListener(OnUpgradeScreen);
            restartBtn.onClick.AddListener(OnRestart);
        }

        private void OnMenu()
        {
            BattleManager.ins.OnMenu();
            // Random.Range(0, 100) returns 0 to 99, so values 0 to 39 give a 40% chance of setting
            // isLoadInterstitial.
            if (Random.Range(0, 100) < 40)
            { Perloader.ins.isLoadInterstitial = true; }

           
        }
        private void OnUpgradeScreen()
        {
            // Set before OnMenu runs, so the value is already in place when the battle is left.
            Perloader.ins.screenFirst = ScreenFirst.Uprgade;
            BattleManager.ins.OnMenu();
        }
        private void OnRestart()
        {
            BattleManager.ins.PlayAgain();
            // Global level number, as the map's Play event logs it: world 1 is indexMapBattle, and
            // worlds 2-4 add indexMapBattle plus 10, 20 or 30. For example, world 2 map 3 gives 13.
            int indexLevel = LevelManager.ins.indexWorld == 1 ? LevelManager.ins.indexMapBattle : 0;
            if(LevelManager.ins.indexWorld==2)
            { indexLevel += LevelManager.ins.indexMapBattle+10; }
            else if(LevelManager.ins.indexWorld==3)
            { indexLevel += LevelManager.ins.indexMapBattle + 20; }
            else if (LevelManager.ins.indexWorld == 4)
            { indexLevel += LevelManager.ins.indexMapBattle + 30; }
            // With indexLevel 13 the event name starts with level_13_mode_, followed by the diff
            // text and _Restart.
            Facebook.Unity.FB.LogAppEvent("level_" + indexLevel.ToString()+"_mode_"+ BattleManager.ins.diff.ToString() + "_Restart");
        }

        public void Show(int time)
        {
            gameObject.SetActive(true);
            timeTxt.text = time.ToMinandSec();
            // Other manager types show only the time, with no level name or mission texts.
            if (BattleManager.ins.typeManager==BRITEVEX.Contans.CONSTANTS.TypeManager.Battle)
            { CompleteMission(); }
        }
        /// <summary>
        /// Uses the same world-to-level mapping as OnRestart. For world 3 map 2, indexLv is 22, and
        /// entry 21 of missionInformations supplies both mission texts.
        /// </summary>
        private void CompleteMission()
        {
            int indexLv=0;
            if (LevelManager.ins.indexWorld == 1)
            {
                indexLv = LevelManager.ins.indexMapBattle;
            nameLevelText.text = "Lagash world 1-" + LevelManager.ins.indexMapBattle; 
            }
            else if (LevelManager.ins.indexWorld == 2)
            {
                indexLv = LevelManager.ins.indexMapBattle + 10;
            nameLevelText.text = "Lagash world 2-" + LevelManager.ins.indexMapBattle;
            }
            else if (LevelManager.ins.indexWorld == 3)
            {
                indexLv = LevelManager.ins.indexMapBattle + 20;
            nameLevelText.text = "Lagash world 3-" + LevelManager.ins.indexMapBattle; 
            }
            else if (LevelManager.ins.indexWorld == 4)
            {
                indexLv = LevelManager.ins.indexMapBattle + 30;
            nameLevelText.text = "Lagash world 4-" + LevelManager.ins.indexMapBattle; 
            }
            mission2Txt.text = Perloader.ins.missionInformations[indexLv - 1].Mission2;
            mission3Txt.text = Perloader.ins.missionInformations[indexLv - 1].Mission3;
        }
    }
}
