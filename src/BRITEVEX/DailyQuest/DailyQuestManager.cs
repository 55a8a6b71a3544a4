/*
 * Builds a fixed catalog of 27 daily quests, picks five of them for the current day, and keeps the
 * picks and per-day counters across sessions. Awake allocates the three counter arrays, loads them
 * through Perloader, and then fills the catalog. CallRandomDailyQuest must run after that, because
 * both of its branches index listDailyQuest. On a new day, RandomDailyQuest draws one quest per
 * index band and zeroes the counters; on the same day, SetDailyQuest rebuilds the same five quests
 * from the stored indices. Save writes the three arrays back when the app pauses or quits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BRITEVEX.DailyQuest
{
    public class DailyQuestManager : MonoBehaviour
   {
        /// <summary>
        /// Single instance set by the first Awake; any later copy destroys its own GameObject.
        /// </summary>
        public static DailyQuestManager ins;
        /// <summary>
        /// Catalog filled by CreateDailyQuest. A quest's position in this list equals its index
        /// field, and the stored slot indices refer to these positions.
        /// </summary>
        public List<DailyQuestContainer> listDailyQuest;
        /// <summary>
        /// Today's five quests in slot order. Every CallRandomDailyQuest call clears and refills
        /// this list.
        /// </summary>
        public List<DailyQuestContainer> listDailyQuestToDay;
        /// <summary>
        /// Sized 27, one entry for each catalog quest. It is replaced with a zeroed array whenever
        /// a new day's quests are drawn.
        /// </summary>
        public int[] valueReallyDialyQuest;
        /// <summary>
        /// Catalog indices of today's five quests, slot by slot. SetDailyQuest reads them back to
        /// rebuild the same list later that day.
        /// </summary>
        public int[] numberDialyQuestToday;
        /// <summary>
        /// Five entries, one for each slot of today's list. They are zeroed together with
        /// valueReallyDialyQuest when a new day starts.
        /// </summary>
        public int[] levelDialyQuestToday;
        public int oldDate;
        /// <summary>
        /// Scratch value holding the most recent random draw in RandomDailyQuest.
        /// </summary>
        private int rd;
        private void Awake()
        {
            if (ins == null) { ins = this; } else { Destroy(this.gameObject); }
            // The arrays are created at their full sizes before loading, so the load calls receive
            // arrays whose lengths (27, 5, 5) match what the rest of the class indexes.
            valueReallyDialyQuest = new int[27];
            this.numberDialyQuestToday = new int[5];
            this.levelDialyQuestToday = new int[5];
            Perloader.LoadArray("valueReallyDialyQuest", valueReallyDialyQuest);
            Perloader.LoadArray("numberDialyQuestToday", numberDialyQuestToday);
            Perloader.LoadArray("levelDialyQuestToday", levelDialyQuestToday);
            // The catalog is built after the counters are loaded. CallRandomDailyQuest needs it in
            // place, because every slot is looked up in it by index.
            this.listDailyQuest = new List<DailyQuestContainer>();
            this.listDailyQuestToDay = new List<DailyQuestContainer>();
            this.CreateDailyQuest();
        }

        private void OnApplicationPause(bool pause)
        {
            // Saving on pause as well as on quit keeps progress when a mobile app is closed from
            // the background, where OnApplicationQuit may not run.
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
            // Flushes the preferences to disk only after all three arrays have been written.
            PlayerPrefs.Save();
        }
        /// <summary>
        /// Rebuilds listDailyQuestToDay for the current local date. A date key that differs from
        /// the stored one draws new quests, and an equal key restores the stored picks.
        /// </summary>
        public void CallRandomDailyQuest()
        {
            DateTime dateToday;
            dateToday = new DateTime();
            dateToday = DateTime.Today;
            Debug.Log(dateToday.Day.ToString() + "current date");
            // Cleared first because both helper methods append five entries; a second call without
            // this would leave ten.
            this.listDailyQuestToDay.Clear();
            // Perloader.ins.oldDay holds the date of the last opening as year * 1000 + day of the year.
            if (dateToday.Year * 1000 + dateToday.DayOfYear != Perloader.ins.oldDay)
            {
                // Example: the 40th day of year Y gives Y * 1000 + 40, and any stored key other
                // than that, including one from the same day number of another year, takes this
                // branch. The stored key is only read here, never written.
                this.RandomDailyQuest();
            }
            else
            {
                // Same key: the five indices saved by the earlier draw that day are reused, so the
                // quests stay stable across restarts.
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
            // Each draw is stored in its slot before the lookup, so numberDialyQuestToday and
            // listDailyQuestToDay keep the same slot order.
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
            // Slot 4 therefore always holds catalog quest 26, whose target value of 4 equals the
            // number of other slots.
            rd = UnityEngine.Random.Range(26, 26);
            this.numberDialyQuestToday[4] = rd;
            rdEasyQuest = this.listDailyQuest[rd];
            this.listDailyQuestToDay.Add(rdEasyQuest);

            // Fresh zeroed arrays replace the loaded ones, so the next Save stores a clean start
            // for the new day. Their sizes must stay 5 and 27 to match Awake.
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
            // Slots are read back in the order RandomDailyQuest filled them, 0 to 4. Each lookup
            // needs the catalog to be built already.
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
        /// Defines the catalog in index order. Each entry's index equals its list position; value
        /// is the target count (100 for "Kill 100 Enemies"); type picks Coin or Gem as the kind
        /// paid by numberBonus; and numberExp is set beside them. Inserting or moving an entry
        /// shifts the positions that the bands in RandomDailyQuest, the size-27 array and any saved
        /// indices depend on.
        /// </summary>
        void CreateDailyQuest()
        {
            DailyQuestContainer quest = new DailyQuestContainer();
            // Entries 0 to 10 form the first band drawn by RandomDailyQuest.
            quest.index = 0;
            quest.description = "Kill 100 Enemies";
            quest.value = 100;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 1000;
            quest.numberExp = 10;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 1;
            quest.description = "Kill 30 Axeman";
            quest.value = 30;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 900;
            quest.numberExp = 90;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 2;
            quest.description = "Kill 15 Bombers";
            quest.value = 15;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 960;
            quest.numberExp = 95;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 3;
            quest.description = "Kill 15 Hunter";
            quest.value = 15;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 990;
            quest.numberExp = 100;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 4;
            quest.description = "Kill 15 Enemies By Melee Weapon ";
            quest.value = 15;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 1000;
            quest.numberExp = 100;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 5;
            quest.description = "Kill 20 Enemies By Special Weapon ";
            quest.value = 20;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 2000;
            quest.numberExp = 200;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 6;
            quest.description = "Share FB 1 time ";
            quest.value = 1;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 500;
            quest.numberExp = 50;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 7;
            quest.description = "Complete 3 level ";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 3000;
            quest.numberExp = 300;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 8;
            quest.description = "Complete 2 level with 3 stars ";
            quest.value = 2;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 5;
            quest.numberExp = 180;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 9;
            quest.description = "Kill 5 Tanker ";
            quest.value = 5;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 2500;
            quest.numberExp = 250;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 10;
            quest.description = "Kill boss 1 time ";
            quest.value = 1;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 3;
            quest.numberExp = 120;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            // Entries 11 to 17 form the second band.
            quest.index = 11;
            quest.description = "Buy Damage Booster 1 time";
            quest.value = 1;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 1;
            quest.numberExp = 36;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 12;
            quest.description = "Buy Power Potion 1 time";
            quest.value = 1;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 1;
            quest.numberExp = 36;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 13;
            quest.description = "Buy HP Potion 1 time";
            quest.value = 1;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 1;
            quest.numberExp = 36;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 14;
            quest.description = "Buy Critacal Booster 1 time";
            quest.value = 1;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 1;
            quest.numberExp = 36;
            this.listDailyQuest.Add(quest);

            quest = new DailyQuestContainer();
            quest.index = 15;
            quest.description = "Buy CoinMagnet 5 time ";
            quest.value = 5;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 1;
            quest.numberExp = 12;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            quest.index = 16;
            quest.description = "Buy Speed Booster 3 time ";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 1;
            quest.numberExp = 12;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            quest.index = 17;
            quest.description = "Upgrade Character of Skill 1 Time ";
            quest.value = 1;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 3;
            quest.numberExp = 100;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            // Entries 18 to 23 form the third band.
            quest.index = 18;
            quest.description = "Use Damage Booster 3 time";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 5;
            quest.numberExp = 180;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            quest.index = 19;
            quest.description = "Use Speed Booster 3 time";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 2;
            quest.numberExp = 60;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            quest.index = 20;
            quest.description = "Use Critcal Booster 3 time";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 5;
            quest.numberExp = 180;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            quest.index = 21;
            quest.description = "Use HP Potion 3 time";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 5;
            quest.numberExp = 180;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            quest.index = 22;
            quest.description = "Use CoinMagnet 3 time ";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Coin;
            quest.numberBonus = 500;
            quest.numberExp = 50;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            quest.index = 23;
            quest.description = "Use Power Potion 3 time ";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 5;
            quest.numberExp = 180;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            // Entries 24 and 25 form the fourth band.
            quest.index = 24;
            quest.description = "Get Free Rewards 3 times ";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 1;
            quest.numberExp = 36;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            quest.index = 25;
            quest.description = "Views ads x2 Rewards 3 times ";
            quest.value = 3;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 1;
            quest.numberExp = 36;
            this.listDailyQuest.Add(quest);
            quest = new DailyQuestContainer();
            // Entry 26 is the fixed fifth slot. Its value of 4 counts the other four quests of the
            // day.
            quest.index = 26;
            quest.description = "Complete all daily quest ";
            quest.value = 4;
            quest.type = TypeBonusDailyQuest.Gem;
            quest.numberBonus = 10;
            quest.numberExp = 500;
            this.listDailyQuest.Add(quest);
        }
    }
}
