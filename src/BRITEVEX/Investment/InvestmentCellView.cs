/*
 * Shows one day of an investment plan as a scroller cell and pays that day's reward. SetData reads
 * Perloader.ins.InvestmentType: 1 means a 7-day plan paying 50 gems with flags in
 * claimInvestment1, and any other value a 30-day plan paying 70 gems with flags in
 * claimInvestment2. OnClaim uses the index saved by SetData to add the gems, set that day's flag
 * to 1 and swap the button for the done image.
 */
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.Investment
{
    public class InvestmentCellView : EnhancedScrollerCellView
    {
        [SerializeField] private Image panelAll;
        [SerializeField] private TextMeshProUGUI dayText;
        [SerializeField] private TextMeshProUGUI gemText;
        [SerializeField] private Button btnClaim;
        [SerializeField] private Image imgDone;
        [SerializeField] private Sprite[] doneOrNot;
        int index;
        [SerializeField] private Sprite[] spriteAll;
        private void Start()
        {
            btnClaim.onClick.AddListener(OnClaim);
        }

        public void SetData(int dataIndex,int day)
        {
            index = dataIndex;
            dayText.text = "Day" + (dataIndex+1).ToString();

            if(Perloader.ins.InvestmentType==1)
            {
                gemText.text = "50";
                // dayInt is the number of unlocked days. With day 4, dayInt is 3, so rows 0 to 2
                // get an interactable button and row 2, shown as Day3, gets the highlight sprite.
                int dayInt = 7 - day;

                Debug.Log(dayInt.ToString() + "data index" + Perloader.ins.claimInvestment1[dataIndex]);

                btnClaim.gameObject.SetActive(true);
                imgDone.gameObject.SetActive(false);
                if (dayInt == dataIndex+1)
                { panelAll.sprite = spriteAll[1]; }
                else
                { panelAll.sprite = spriteAll[0]; }

                if(dataIndex>dayInt-1)
                {btnClaim.interactable = false;}
                else
                { btnClaim.interactable = true; }

                // In an unlocked row the button is replaced by doneOrNot[1] if the day is claimed,
                // or by doneOrNot[0] if it is not. The newest unclaimed day is the exception: it
                // returns early and keeps its button.
                if (dataIndex< dayInt)
                {
                    if(Perloader.ins.claimInvestment1[dataIndex]==0)
                    {
                        if(dayInt == dataIndex + 1)
                        { return; }
                        imgDone.sprite = doneOrNot[0];
                    }
                    else imgDone.sprite = doneOrNot[1];
                    btnClaim.gameObject.SetActive(false);
                    imgDone.gameObject.SetActive(true);
                }
            }
            else
            {
                gemText.text = "70";
              
                int dayInt = 30 - day;
                btnClaim.gameObject.SetActive(true);
                imgDone.gameObject.SetActive(false);
               
                if (dayInt == dataIndex + 1)
                { panelAll.sprite = spriteAll[1]; }
                else
                { panelAll.sprite = spriteAll[0]; }
                if (dataIndex > dayInt - 1)
                { btnClaim.interactable = false; }
                else
                { btnClaim.interactable = true; }
                if (dataIndex < dayInt)
                {
                    if (Perloader.ins.claimInvestment2[dataIndex] == 0)
                    {
                        if (dayInt == dataIndex + 1)
                        { panelAll.sprite = spriteAll[1];return; }
                        imgDone.sprite = doneOrNot[0];
                    }
                    else imgDone.sprite = doneOrNot[1];
                    btnClaim.gameObject.SetActive(false);
                    imgDone.gameObject.SetActive(true);
                }
                // This line runs on every path except the early return. So in the 30-day plan only
                // the newest unclaimed day keeps the highlight sprite.
                panelAll.sprite = spriteAll[0];
            }
        }

        /// <summary>
        /// Assumes InvestmentType has not changed since SetData stored index, because the flag
        /// array is chosen from the current type.
        /// </summary>
        private void OnClaim()
        {
            if (Perloader.ins.InvestmentType == 1)
            {
                Perloader.ins.Gem += 50;
                Perloader.ins.claimInvestment1[index] = 1;
            }
            else
            {
                Perloader.ins.Gem += 70;
                Perloader.ins.claimInvestment2[index] = 1;
            }
            btnClaim.gameObject.SetActive(false);
            imgDone.gameObject.SetActive(true);
            imgDone.sprite = doneOrNot[1];
        }
    }
}
