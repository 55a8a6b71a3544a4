using System;
using System.Collections.Generic;
using UnityEngine;

namespace BRITEVEX.DailyQuest
{
    /// <summary>
    /// Holds the pool of 27 daily quests and the five picked for today. List positions in
    /// listDailyQuest are the indices stored in numberDialyQuestToday.
    /// </summary>
    public class DailyQuestManager : MonoBehaviour
   {
        /// <summary>
        /// The first instance to wake becomes ins, and any later copy destroys its GameObject.
        /// </summary>
        public static DailyQuestManager ins;
        public List<DailyQuestContainer> listDailyQuest;
        public List<DailyQuestContainer> listDailyQuestToDay;
        /// <summary>
        /// Holds one progress counter per quest index, so its length must match the 27 entries
        /// added by CreateDailyQuest.
        /// </summary>
        public int[] valueReallyDialyQuest;
        /// <summary>
        /// Holds the quest index chosen for each of the five daily slots, in slot order.
        /// </summary>
        public int[] numberDialyQuestToday;
        public int[] levelDialyQuestToday;
        public int oldDate;
        private int rd;
        private void Awake()
        {
            if (ins == null) { ins = this; } else { Destroy(this.gameObject); }
            valueReallyDialyQuest = new int[27];
            this.numberDialyQuestToday = new int[5];
            this.levelDialyQuestToday = new int[5];
            Perloader.LoadArray("valueReallyDialyQuest", valueReallyDialyQuest);
            Perloader.LoadArray("numberDialyQuestToday", numberDialyQuestToday);
            Perloader.LoadArray("levelDialyQuestToday", levelDialyQuestToday);
            this.listDailyQuest = new List<DailyQuestContainer>();
            this.listDailyQuestToDay = new List<DailyQuestContainer>();
            // This must run before either picking method, because both index into listDailyQuest.
            this.CreateDailyQuest();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause) { Save(); }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        /// <summary>
        /// Keeps today's quests, their claims and the progress counters in PlayerPrefs; Awake
        /// reads them back.
        /// </summary>
        private void Save()
        {
            Perloader.SaveArray("valueReallyDialyQuest", valueReallyDialyQuest);
            Perloader.SaveArray("numberDialyQuestToday", numberDialyQuestToday);
            Perloader.SaveArray("levelDialyQuestToday", levelDialyQuestToday);
            PlayerPrefs.Save();
        }
        /// <summary>
        /// Picks a fresh set when the day has changed, and otherwise rebuilds today's list from the
        /// stored indices.
        /// </summary>
        public void CallRandomDailyQuest()
        {
            DateTime dateToday;
            dateToday = new DateTime();
            dateToday = DateTime.Today;
            Debug.Log(dateToday.Day.ToString() + "current date");
            this.listDailyQuestToDay.Clear();
            // Perloader.ins.oldDay holds the date of the last opening as year * 1000 + day of the year.
            if (dateToday.Year * 1000 + dateToday.DayOfYear != Perloader.ins.oldDay)
            {
                this.RandomDailyQuest();
            }
            else
            {
                this.SetDailyQuest();

            }
        }
        /// <summary>
        /// Fills the five slots from fixed index bands. The int overload of Random.Range excludes
        /// its upper bound, so the bands are 0-10, 11-17, 18-23, 24-25 and 26.
        /// </summary>
        void RandomDailyQuest()
        {
            DailyQuestContainer rdEasyQuest = new DailyQuestContainer();
            rd = UnityEngine.Random.Range(0, 11);
            this.numberDialyQuestToday[0] = rd;
            Debug.Log(rd.ToString() + "////");
            rdEasyQuest = this.listDailyQuest[rd];
            this.listDailyQuestToDay.Add(rdEasyQuest);

            rdEasyQuest = new DailyQuestContainer();
            rd = UnityEngine.Random.Range(11, 18);
            this.numberDialyQuestToday[1] = rd;
            rdEasyQuest = this.listDailyQuest[rd];
            this.listDailyQuestToDay.Add(rdEasyQuest);

            rdEasyQuest = new DailyQuestContainer();
            rd = UnityEngine.Random.Range(18, 24);
            this.numberDialyQuestToday[2] = rd;
            rdEasyQuest = this.listDailyQuest[rd];
            this.listDailyQuestToDay.Add(rdEasyQuest);

            rdEasyQuest = new DailyQuestContainer();
            rd = UnityEngine.Random.Range(24, 26);
            this.numberDialyQuestToday[3] = rd;
            rdEasyQuest = this.listDailyQuest[rd];
            this.listDailyQuestToDay.Add(rdEasyQuest);

            rdEasyQuest = new DailyQuestContainer();
            // With equal bounds, Random.Range returns that bound, so the last slot is always quest
            // 26.
            rd = UnityEngine.Random.Range(26, 26);
            this.numberDialyQuestToday[4] = rd;
            rdEasyQuest = this.listDailyQuest[rd];
            this.listDailyQuestToDay.Add(rdEasyQuest);

            // A new set starts with every per-slot level and every per-quest progress value at
            // zero.
            this.levelDialyQuestToday = new int[5];
            this.valueReallyDialyQuest = new int[27];
        }
        /// <summary>
        /// Expects numberDialyQuestToday to hold indices in 0..26, because any other value throws
        /// on the list lookup.
        /// </summary>
        void SetDailyQuest()
        {
            DailyQuestContainer nextQuest = new DailyQuestContainer();
            nextQuest = this.listDailyQuest[this.numberDialyQuestToday[0]];
            this.listDailyQuestToDay.Add(nextQuest);
            nextQuest = new DailyQuestContainer();
            nextQuest = this.listDailyQuest[this.numberDialyQuestToday[1]];
            this.listDailyQuestToDay.Add(nextQuest);
            nextQuest = new DailyQuestContainer();
            nextQuest = this.listDailyQuest[this.numberDialyQuestToday[2]];
            this.listDailyQuestToDay.Add(nextQuest);
            nextQuest = new DailyQuestContainer();
            nextQuest = this.listDailyQuest[this.numberDialyQuestToday[3]];
            this.listDailyQuestToDay.Add(nextQuest);
            nextQuest = new DailyQuestContainer();
            nextQuest = this.listDailyQuest[this.numberDialyQuestToday[4]];
            this.listDailyQuestToDay.Add(nextQuest);
            Debug.Log(this.numberDialyQuestToday[2].ToString());
        }
        /// <summary>
        /// Entries are added in index order, so each index equals its list position, which the
        /// picking code relies on. value repeats the count in the description, for example 100 for
        /// "Kill 100 Enemies".
        /// </summary>
        void CreateDailyQuest()
        {
            DailyQuestContainer test = new DailyQuestContainer();
            test.index = 0;
            test.description = "Kill 100 Enemies";
            test.value = 100;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 1000;
            test.numberExp = 10;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 1;
            test.description = "Kill 30 Axeman";
            test.value = 30;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 900;
            test.numberExp = 90;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 2;
            test.description = "Kill 15 Bombers";
            test.value = 15;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 960;
            test.numberExp = 95;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 3;
            test.description = "Kill 15 Hunter";
            test.value = 15;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 990;
            test.numberExp = 100;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 4;
            test.description = "Kill 15 Enemies By Melee Weapon ";
            test.value = 15;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 1000;
            test.numberExp = 100;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 5;
            test.description = "Kill 20 Enemies By Special Weapon ";
            test.value = 20;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 2000;
            test.numberExp = 200;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 6;
            test.description = "Share FB 1 time ";
            test.value = 1;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 500;
            test.numberExp = 50;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 7;
            test.description = "Complete 3 level ";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 3000;
            test.numberExp = 300;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 8;
            test.description = "Complete 2 level with 3 stars ";
            test.value = 2;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 5;
            test.numberExp = 180;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 9;
            test.description = "Kill 5 Tanker ";
            test.value = 5;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 2500;
            test.numberExp = 250;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 10;
            test.description = "Kill boss 1 time ";
            test.value = 1;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 3;
            test.numberExp = 120;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 11;
            test.description = "Buy Damage Booster 1 time";
            test.value = 1;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 1;
            test.numberExp = 36;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 12;
            test.description = "Buy Power Potion 1 time";
            test.value = 1;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 1;
            test.numberExp = 36;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 13;
            test.description = "Buy HP Potion 1 time";
            test.value = 1;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 1;
            test.numberExp = 36;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 14;
            test.description = "Buy Critacal Booster 1 time";
            test.value = 1;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 1;
            test.numberExp = 36;
            this.listDailyQuest.Add(test);

            test = new DailyQuestContainer();
            test.index = 15;
            test.description = "Buy CoinMagnet 5 time ";
            test.value = 5;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 1;
            test.numberExp = 12;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 16;
            test.description = "Buy Speed Booster 3 time ";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 1;
            test.numberExp = 12;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 17;
            test.description = "Upgrade Character of Skill 1 Time ";
            test.value = 1;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 3;
            test.numberExp = 100;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 18;
            test.description = "Use Damage Booster 3 time";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 5;
            test.numberExp = 180;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 19;
            test.description = "Use Speed Booster 3 time";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 2;
            test.numberExp = 60;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 20;
            test.description = "Use Critcal Booster 3 time";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 5;
            test.numberExp = 180;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 21;
            test.description = "Use HP Potion 3 time";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 5;
            test.numberExp = 180;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 22;
            test.description = "Use CoinMagnet 3 time ";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Coin;
            test.numberBonus = 500;
            test.numberExp = 50;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 23;
            test.description = "Use Power Potion 3 time ";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 5;
            test.numberExp = 180;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 24;
            test.description = "Get Free Rewards 3 times ";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 1;
            test.numberExp = 36;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 25;
            test.description = "Views ads x2 Rewards 3 times ";
            test.value = 3;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 1;
            test.numberExp = 36;
            this.listDailyQuest.Add(test);
            test = new DailyQuestContainer();
            test.index = 26;
            test.description = "Complete all daily quest ";
            // Four matches the other daily slots, because this quest is always picked as slot 4
            // alongside them.
            test.value = 4;
            test.type = TypeBonusDailyQuest.Gem;
            test.numberBonus = 10;
            test.numberExp = 500;
            this.listDailyQuest.Add(test);
        }
    }
}
