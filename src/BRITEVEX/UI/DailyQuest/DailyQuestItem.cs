/*
 * One row of the daily quest list. SetDailyQuestItem fills the texts and shows progress as the
 * quest's current value over maxvalue. It also picks the gold or gem icon, enables Claim only at
 * full progress and shows the claimed marker if the quest was already claimed today. Clicking
 * Claim, wired in Start, marks the quest claimed, adds the reward to Perloader, and may advance a
 * shared counter and run the callback.
 */
using BRITEVEX.DailyQuest;
using BRITEVEX.UI.Sound;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace BRITEVEX.UI.DailyQuest
{
    public class DailyQuestItem : MonoBehaviour
    {
        public delegate void CallBackOnClick();
        public CallBackOnClick callbackOnClick;

        public int numberDialog;

        public TextMeshProUGUI goldOrGemText;
        public TextMeshProUGUI expText;
        public Sprite[] goldorGem;
        public TextMeshProUGUI descriptionTxt;
        public Slider sliderValue;
        public TextMeshProUGUI percentValueTxt;
        public Image gemorGoldImg;
        public Button claimBtn;
        public GameObject chooseObj;
        private BRITEVEX.DailyQuest.TypeBonusDailyQuest types;
        private int numberBonusGoldorGem;
        private int numberExp;

        void Start()
        {
            claimBtn.onClick.AddListener(OnClamp);
        }
        public void SetDailyQuestItem(int index, string des, int maxvalue, TypeBonusDailyQuest type, int numberbonus, int numberexp, CallBackOnClick callback = null)
        {
            descriptionTxt.text = des;
            // Progress is read through index, while claimed state uses the serialized
            // numberDialog, so both must refer to the same quest. maxvalue must be positive.
            // Slider.value clamps to the slider's range: with 0..1, 3 of 4 shows 0.75 and "75%",
            // while 6 of 4 clamps to 1.
            sliderValue.value = (float)DailyQuestManager.ins.valueReallyDialyQuest[index] / maxvalue;
            percentValueTxt.text = sliderValue.value * 100 + "%";
            if (type == TypeBonusDailyQuest.GOLD)
            {
                gemorGoldImg.sprite = goldorGem[0];
            }
            else
            {
                gemorGoldImg.sprite = goldorGem[1];
            }
            goldOrGemText.text = "X" + numberbonus.ToString();
            expText.text = "X" + numberexp.ToString();
            // Exact comparison works because clamping turns any value at or above maxvalue into
            // the slider's maximum.
            if (sliderValue.value == 1)
            {
                claimBtn.interactable = true;
            }
            else
            {
                claimBtn.interactable = false;

            }
            if (DailyQuestManager.ins.levelDialyQuestToday[numberDialog] > 0)
            {
                claimBtn.gameObject.SetActive(false);
                chooseObj.gameObject.SetActive(true);
            }
            types = type;
            numberBonusGoldorGem = numberbonus;
            numberExp = numberexp;

            callbackOnClick = callback;
        }
        void OnClamp()
        {

            claimBtn.gameObject.SetActive(false);
            chooseObj.gameObject.SetActive(true);
            DailyQuestManager.ins.levelDialyQuestToday[numberDialog]++;

            if (types == TypeBonusDailyQuest.GOLD)
            {
                // Gold is also added to the GoldAll total; gems go only to Gem.
                Perloader.ins.Gold += numberBonusGoldorGem;
                Perloader.ins.GoldAll += numberBonusGoldorGem;

            }
            else
            {
                Perloader.ins.Gem += numberBonusGoldorGem;

            }
            Perloader.ins.Exp += numberExp;
            Perloader.ins.ExpAll += numberExp;
            // Entry 26 of the progress array rises by one per claim until it reaches 5. The
            // callback runs only on claims that raised it.
            if (DailyQuestManager.ins.valueReallyDialyQuest[26] < 5)
            {
                DailyQuestManager.ins.valueReallyDialyQuest[26]++;
                if (callbackOnClick != null)
                {
                    callbackOnClick.Invoke();
                }
            }
            SoundScripts.ins.PlayOneShootClaim();
        }


    }
}
