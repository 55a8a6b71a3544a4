using System;
using BRITEVEX.Achievement;
using BRITEVEX.DailyQuest;
using BRITEVEX.UISystem;
using UnityEngine;

namespace BRITEVEX.UI.DailyQuest
{
    /// <summary>
    /// Shows today's five daily quests. Each opening asks DailyQuestManager for today's set (a new
    /// day rolls a new one) and stores the date in Perloader.oldDay.
    /// </summary>
    public class DailyQuestDialog : UISystemScreen
    {
        [SerializeField] private DailyQuestItem[] dailyQuestItems = new DailyQuestItem[5];

        public override void Show()
        {
            DailyQuestManager.ins.CallRandomDailyQuest();
            Perloader.ins.oldDay = DateTime.Today.Year * 1000 + DateTime.Today.DayOfYear;
            Init();
            base.Show();
        }

        /// <summary>
        /// Slot i shows today's quest i; a slot not claimed today shows its claim button again.
        /// </summary>
        private void Init()
        {
            for (int i = 0; i < dailyQuestItems.Length; i++)
            {
                DailyQuestContainer quest = DailyQuestManager.ins.listDailyQuestToDay[i];
                dailyQuestItems[i].numberDialog = i;
                dailyQuestItems[i].claimBtn.gameObject.SetActive(true);
                dailyQuestItems[i].chooseObj.SetActive(false);
                dailyQuestItems[i].SetDailyQuestItem(quest.index, quest.description, quest.value, quest.type,
                    quest.numberBonus, quest.numberExp, OnClaim);
            }
        }

        /// <summary>
        /// A claim advances "complete all daily quest" (counter 26); when it reaches its target of
        /// four, the matching achievement (32) counts one more time. The rows are redrawn.
        /// </summary>
        private void OnClaim()
        {
            if (DailyQuestManager.ins.valueReallyDialyQuest[26] == DailyQuestManager.ins.listDailyQuest[26].value)
            {
                AchievementManager.ins.valueReallyAchievement[32]++;
            }
            Init();
        }
    }
}
