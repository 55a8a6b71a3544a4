/*
 * Builds timed enemy spawn lists from per-map level data and picks which world the player has
 * reached. Awake keeps the first LevelManager instance in the static ins field. SetIndexWorld
 * reads progress values from Perloader.ins and writes the chosen world, from 1 to 4, to indexWorld
 * and indexWorldNow. ApplyCheckPoint is separate: it takes a world number, a 1-based map number
 * and a difficulty, reads one LevelDB entry, and rebuilds level.spawnLevel as three checkpoint
 * lists of SpawnInfomation entries. ToEnum turns each enemy code string in LevelDB into a
 * CONSTANTS.EnemyName for those entries.
 */
using UnityEngine;
using BRITEVEX.Contans;
using System.Collections.Generic;
using BRITEVEX.DB;
using SM_HyperCasual;
using BRITEVEX;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// Unity component that owns the four LevelDB arrays assigned in the inspector and the current
    /// LevelInformation. Only the first instance to run Awake becomes ins.
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake to run. Later instances destroy their own GameObject instead of
        /// replacing it, so ins keeps pointing at the first instance.
        /// </summary>
        public static LevelManager ins;

        /// <summary>
        /// Its spawnLevel list is cleared and refilled by every ApplyCheckPoint call that
        /// completes. After such a call it holds exactly three CheckPointInfomation entries, with
        /// checkpoint 1 at index 0.
        /// </summary>
        public LevelInformation level = new LevelInformation();

        /// <summary>
        /// One LevelDB per map of world 1, laid out so that map number n sits at index n - 1.
        /// ApplyCheckPoint selects this array when worldIndex is 1, and selects the other three
        /// arrays for worlds 2 to 4 in the same way.
        /// </summary>
        public LevelDB[] dbLevelsMap1;
        public LevelDB[] dbLevelsMap2;

        [SerializeField] public LevelDB[] dbLevelsMap3;
        [SerializeField] public LevelDB[] dbLevelsMap4;

        [SerializeField]
        public int levelHero = 1;

        [SerializeField]
        public int indexMapBattle = 1;

        /// <summary>
        /// SetIndexWorld sets this to a value from 1 to 4, always equal to indexWorldNow. Before
        /// that call it keeps whatever value was serialized.
        /// </summary>
        public int indexWorld;

        /// <summary>
        /// SetIndexWorld resets this to 0 first, but every path through that method then gives it
        /// the same value as indexWorld.
        /// </summary>
        public int indexWorldNow;

        /// <summary>
        /// Hidden in the inspector. Awake assigns 4, which matches the number of LevelDB arrays and
        /// the highest world SetIndexWorld can choose.
        /// </summary>
        [HideInInspector]
        public int maxWorld;

        public int coinMax;

        public int percentSpawn;

        public bool[] boosterCanUse;

        public CONSTANTS.Difficulty diff;
        public CONSTANTS.Difficulty maxDiff;

        private static Dictionary<string, int> hv;

        /// <summary>
        /// Unity calls this when the component loads. The first instance claims ins, and any later
        /// instance schedules its whole GameObject for destruction. Unity carries out that
        /// destruction at the end of the frame, so the rest of Awake still runs, including on the
        /// instance being destroyed.
        /// </summary>
        private void Awake()
        {
            if (ins == null)
            {
                ins = this;
            }
            else
            {
                Destroy(this.gameObject);
            }

            // Runs on every instance, including one just scheduled for destruction, and overrides
            // any serialized value of maxWorld.
            maxWorld = 4;
        }

        /// <summary>
        /// Chooses the first of worlds 1 to 3, checked in order, whose normal-mission array holds
        /// zero at index 9. It writes that number to both indexWorld and indexWorldNow. If none of
        /// the three holds zero there, or if Perloader.ins.isFake is true, it chooses world 4.
        /// Example: World1Mission_Normal[9] = 2 and World2Mission_Normal[9] = 0 make both fields 2,
        /// and the world 3 array is never read.
        /// </summary>
        public void SetIndexWorld()
        {
            // This 0 never survives the call, because each return path below assigns both fields.
            indexWorldNow = 0;

            // Checked before any mission array, so when isFake is true no array is read and the
            // result is 4.
            if (Perloader.ins.isFake)
            {
                indexWorld = 4;

                indexWorldNow = 4;

                return;
            }

            // Each array that is reached needs at least ten elements, or reading index 9 throws
            // IndexOutOfRangeException.
            if (Perloader.ins.World1Mission_Normal[9] == 0)
            {
                indexWorld = 1;

                indexWorldNow = 1;

                return;
            }

            if (Perloader.ins.World2Mission_Normal[9] == 0)
            {
                indexWorld = 2;

                indexWorldNow = 2;

                return;
            }

            if (Perloader.ins.World3Mission_Normal[9] == 0)
            {
                indexWorld = 3;

                indexWorldNow = 3;

                return;
            }

            // Reached only when the world 1, 2 and 3 arrays all hold a nonzero value at index 9.
            indexWorld = 4;

            indexWorldNow = 4;
        }

        /// <summary>
        /// Builds the three checkpoints for map indexMap of world worldIndex and replaces level.spawnLevel
        /// with them. Enemy levels are rolled again on every call, so two calls with the same
        /// arguments can give different levels but always the same times and types. The diff
        /// parameter hides the field of the same name, so the field is neither read nor changed
        /// here.
        /// </summary>
        public void ApplyCheckPoint(int worldIndex, int indexMap, CONSTANTS.Difficulty diff)
        {
            // If worldIndex is not 1 to 4, dbLevel stays null and the first dbLevel[indexMap - 1] read
            // throws a NullReferenceException.
            LevelDB[] dbLevel = null;

            if (worldIndex == 1)
            {
                dbLevel = dbLevelsMap1;
            }
            else if (worldIndex == 2)
            {
                dbLevel = dbLevelsMap2;
            }
            else if (worldIndex == 3)
            {
                dbLevel = dbLevelsMap3;
            }
            else if (worldIndex == 4)
            {
                dbLevel = dbLevelsMap4;
            }

            // timeSub is 0.5 for Hard, 1 for Crazy and 0 for every other difficulty. It is
            // subtracted only from each checkpoint's wave spacing, never from its enemy spacing,
            // so first-wave groups spawn at the same times on every difficulty. Example: with
            // timeWave 10 on Crazy, waves 2, 3 and 4 are offset by 9, 18 and 27 seconds instead of
            // 10, 20 and 30.
            float timeSub = 0;

            if (diff == CONSTANTS.Difficulty.Hard)
            {
                timeSub = 0.5f;
            }
            else if (diff == CONSTANTS.Difficulty.Crazy)
            {
                timeSub = 1f;
            }

            //checkpoint1
            CheckPointInfomation check1 = new CheckPointInfomation();

            // indexMap is 1-based, so map 1 reads element 0. A value of 0 or above the array
            // length throws IndexOutOfRangeException. Every group in this checkpoint starts at
            // timeEnemy * j + timeWave * (w - 1), where its count field is countEnemy1_w_j, w runs
            // from 1 to 4 and j from 1 to 3. The i-th enemy of a group spawns i seconds after the
            // group's start.
            float timeEnemyCheckpoint1 = dbLevel[indexMap - 1].timeEnemyCheckPoint1;

            // The difficulty-adjusted spacing between waves. With a table value of 10 on Hard it
            // becomes 9.5.
            float timeWaveCheckPoint1 = dbLevel[indexMap - 1].timeWaveCheckPoint1 - timeSub;

            int levelEnemyCheckpoint1 = dbLevel[indexMap - 1].levelEnemyCheckPoint1;

            int levelMaxEnemyCheckpoint1;

            // A zero in the _2 field means no upper level is set. The range then collapses to the
            // single level levelEnemyCheckpoint1; otherwise each enemy rolls a level between the
            // two values.
            if (dbLevel[indexMap - 1].levelEnemyCheckPoint1_2 == 0)
            {
                levelMaxEnemyCheckpoint1 = levelEnemyCheckpoint1;
            }
            else
            {
                levelMaxEnemyCheckpoint1 = dbLevel[indexMap - 1].levelEnemyCheckPoint1_2;
            }

            // A count of zero or less skips the loop, so the group adds nothing to the checkpoint.
            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_1_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // Group w = 1, j = 1. With timeEnemy 2 and i running 0, 1, 2, the group spawns at
                // 2, 3 and 4 seconds.
                info.time = timeEnemyCheckpoint1 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_1_1);
                // Random.Range with int arguments excludes its upper bound, hence the + 1. Levels
                // 3 and 5 give 3, 4 or 5, and each enemy rolls its own level.
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_1_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // Group w = 1, j = 2 starts at twice timeEnemy. With timeEnemy 2 it begins at 4.
                info.time = timeEnemyCheckpoint1 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_1_2);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_1_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // Group w = 1, j = 3 starts at three times timeEnemy. With timeEnemy 2 it begins
                // at 6.
                info.time = timeEnemyCheckpoint1 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_1_3);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_2_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // First group of wave 2: its start is shifted by one wave spacing. With timeEnemy
                // 2 and timeWave 10 on Hard (9.5), it starts at 2 + 9.5 = 11.5.
                info.time = timeEnemyCheckpoint1 + timeWaveCheckPoint1 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_2_1);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_2_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint1 * 2 + timeWaveCheckPoint1 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_2_2);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_2_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint1 * 3 + timeWaveCheckPoint1 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_2_3);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_3_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint1 + timeWaveCheckPoint1 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_3_1);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_3_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // Group w = 3, j = 2 starts at 2 * timeEnemy + 2 * timeWave. With timeEnemy 2 and
                // timeWave 9.5 that is 4 + 19 = 23, so its enemies come at 23, 24 and so on.
                info.time = timeEnemyCheckpoint1 * 2 + timeWaveCheckPoint1 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_3_2);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_3_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint1 * 3 + timeWaveCheckPoint1 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_3_3);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_4_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint1 + timeWaveCheckPoint1 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_4_1);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_4_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint1 * 2 + timeWaveCheckPoint1 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_4_2);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                check1.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy1_4_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // Last group of the checkpoint, with the latest start: 3 * timeEnemy + 3 *
                // timeWave.
                info.time = timeEnemyCheckpoint1 * 3 + timeWaveCheckPoint1 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy1_4_3);
                info.level = Random.Range(levelEnemyCheckpoint1, levelMaxEnemyCheckpoint1 + 1);
                // The list is filled in loop order, which need not match time order. With
                // timeEnemy 2 and timeWave 3, the first entry of group 1_1_3, at 6, is listed
                // before the first entry of group 1_2_1, at 5.
                check1.spawnCheckPoint.Add(info);
            }

            //checkpoint2
            CheckPointInfomation check2 = new CheckPointInfomation();

            // Checkpoint 2 repeats the checkpoint 1 layout with its own time, level and count
            // fields, and the same timeSub.
            float timeEnemyCheckpoint2 = dbLevel[indexMap - 1].timeEnemyCheckPoint2;

            float timeWaveCheckPoint2 = dbLevel[indexMap - 1].timeWaveCheckPoint2 - timeSub;

            // Writes the adjusted wave spacing and the enemy spacing to the Unity console on every
            // call. It has no effect on the spawn list.
            Debug.Log(timeWaveCheckPoint2 + "//////wave" + timeEnemyCheckpoint2);

            int levelEnemyCheckpoint2 = dbLevel[indexMap - 1].levelEnemyCheckPoint2;

            int levelMaxEnemyCheckpoint2;

            // Same zero rule as checkpoint 1: a zero _2 field pins every level to
            // levelEnemyCheckpoint2.
            if (dbLevel[indexMap - 1].levelEnemyCheckPoint2_2 == 0)
            {
                levelMaxEnemyCheckpoint2 = levelEnemyCheckpoint2;
            }
            else
            {
                levelMaxEnemyCheckpoint2 = dbLevel[indexMap - 1].levelEnemyCheckPoint2_2;
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_1_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // Same start formula as checkpoint 1, using timeEnemyCheckpoint2 and
                // timeWaveCheckPoint2, with 1 second between enemies.
                info.time = timeEnemyCheckpoint2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_1_1);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_1_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_1_2);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_1_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_1_3);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_2_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 + timeWaveCheckPoint2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_2_1);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_2_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 * 2 + timeWaveCheckPoint2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_2_2);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_2_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 * 3 + timeWaveCheckPoint2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_2_3);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_3_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 + timeWaveCheckPoint2 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_3_1);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_3_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 * 2 + timeWaveCheckPoint2 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_3_2);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_3_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 * 3 + timeWaveCheckPoint2 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_3_3);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_4_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 + timeWaveCheckPoint2 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_4_1);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_4_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 * 2 + timeWaveCheckPoint2 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_4_2);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy2_4_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint2 * 3 + timeWaveCheckPoint2 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy2_4_3);
                info.level = Random.Range(levelEnemyCheckpoint2, levelMaxEnemyCheckpoint2 + 1);
                check2.spawnCheckPoint.Add(info);
            }

            //checkpoint3
            CheckPointInfomation check3 = new CheckPointInfomation();

            // Checkpoint 3 uses the same start formula with its own fields. Its enemy spacing
            // differs from wave 2 onward.
            float timeEnemyCheckpoint3 = dbLevel[indexMap - 1].timeEnemyCheckPoint3;

            float timeWaveCheckPoint3 = dbLevel[indexMap - 1].timeWaveCheckPoint3 - timeSub;

            int levelEnemyCheckpoint3 = dbLevel[indexMap - 1].levelEnemyCheckPoint3;

            int levelMaxEnemyCheckpoint3;

            // Same zero rule: a zero levelEnemyCheckPoint3_2 pins every level to
            // levelEnemyCheckpoint3.
            if (dbLevel[indexMap - 1].levelEnemyCheckPoint3_2 == 0)
            {
                levelMaxEnemyCheckpoint3 = levelEnemyCheckpoint3;
            }
            else
            {
                levelMaxEnemyCheckpoint3 = dbLevel[indexMap - 1].levelEnemyCheckPoint3_2;
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_1_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // First-wave groups of checkpoint 3 keep 1 second between enemies.
                info.time = timeEnemyCheckpoint3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_1_1);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_1_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 * 2 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_1_2);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_1_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 * 3 + 1f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_1_3);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_2_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // From wave 2 on, checkpoint 3 spaces enemies within a group 1.25 seconds apart
                // instead of 1. Three enemies starting at 20 come at 20, 21.25 and 22.5.
                info.time = timeEnemyCheckpoint3 + timeWaveCheckPoint3 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_2_1);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_2_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 * 2 + timeWaveCheckPoint3 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_2_2);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_2_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 * 3 + timeWaveCheckPoint3 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_2_3);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_3_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 + timeWaveCheckPoint3 * 2 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_3_1);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_3_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 * 2 + timeWaveCheckPoint3 * 2 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_3_2);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_3_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 * 3 + timeWaveCheckPoint3 * 2 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_3_3);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_4_1; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 + timeWaveCheckPoint3 * 3 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_4_1);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_4_2; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                info.time = timeEnemyCheckpoint3 * 2 + timeWaveCheckPoint3 * 3 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_4_2);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            for (int i = 0; i < dbLevel[indexMap - 1].countEnemy3_4_3; i++)
            {
                SpawnInfomation info;
                info = new SpawnInfomation();
                // Latest group of checkpoint 3, starting at 3 * timeEnemy + 3 * timeWave. Its
                // enemies then follow 1.25 seconds apart.
                info.time = timeEnemyCheckpoint3 * 3 + timeWaveCheckPoint3 * 3 + 1.25f * i;
                info.type = ToEnum(dbLevel[indexMap - 1].typeEnemy3_4_3);
                info.level = Random.Range(levelEnemyCheckpoint3, levelMaxEnemyCheckpoint3 + 1);
                check3.spawnCheckPoint.Add(info);
            }

            // The old checkpoints are cleared only after all three new ones are built. If any read
            // above throws, level.spawnLevel keeps its previous contents.
            level.spawnLevel.Clear();

            // The order of these adds fixes each checkpoint's index in spawnLevel: checkpoint 1 at
            // 0, 2 at 1 and 3 at 2.
            level.spawnLevel.Add(check1);
            level.spawnLevel.Add(check2);
            level.spawnLevel.Add(check3);
        }

        /// <summary>
        /// Maps an enemy code from LevelDB to the EnemyName value named the same, by exact,
        /// case-sensitive match. A code not listed here gives M1 without any error; for example
        /// "B2", "E6" and "m2" all give M1.
        /// </summary>
        public CONSTANTS.EnemyName ToEnum(string code)
        {
            // Default result, kept for any code that matches no case.
            CONSTANTS.EnemyName enemyName = CONSTANTS.EnemyName.M1;

            // A C# switch on a null string matches no case label, so a null code also keeps the M1
            // default.
            switch (code)
            {
                case "M1":
                    enemyName = CONSTANTS.EnemyName.M1;
                    break;
                case "M2":
                    enemyName = CONSTANTS.EnemyName.M2;
                    break;
                case "M3":
                    enemyName = CONSTANTS.EnemyName.M3;
                    break;
                case "M4":
                    enemyName = CONSTANTS.EnemyName.M4;
                    break;
                case "M5":
                    enemyName = CONSTANTS.EnemyName.M5;
                    break;
                case "M6":
                    enemyName = CONSTANTS.EnemyName.M6;
                    break;
                case "M7":
                    enemyName = CONSTANTS.EnemyName.M7;
                    break;
                case "B1":
                    enemyName = CONSTANTS.EnemyName.B1;
                    break;
                case "B3":
                    enemyName = CONSTANTS.EnemyName.B3;
                    break;
                case "B4":
                    enemyName = CONSTANTS.EnemyName.B4;
                    break;
                case "B10":
                    enemyName = CONSTANTS.EnemyName.B10;
                    break;
                case "E1":
                    enemyName = CONSTANTS.EnemyName.E1;
                    break;
                case "E2":
                    enemyName = CONSTANTS.EnemyName.E2;
                    break;
                case "E3":
                    enemyName = CONSTANTS.EnemyName.E3;
                    break;
                case "E4":
                    enemyName = CONSTANTS.EnemyName.E4;
                    break;
                case "E5":
                    enemyName = CONSTANTS.EnemyName.E5;
                    break;
                case "E7":
                    enemyName = CONSTANTS.EnemyName.E7;
                    break;
                case "T1":
                    enemyName = CONSTANTS.EnemyName.T1;
                    break;
                case "B5":
                    enemyName = CONSTANTS.EnemyName.B5;
                    break;
                case "B6":
                    enemyName = CONSTANTS.EnemyName.B6;
                    break;
                case "B7":
                    enemyName = CONSTANTS.EnemyName.B7;
                    break;
                case "B20":
                    enemyName = CONSTANTS.EnemyName.B20;
                    break;
                case "F1":
                    enemyName = CONSTANTS.EnemyName.F1;
                    break;
                case "F2":
                    enemyName = CONSTANTS.EnemyName.F2;
                    break;
                case "F3":
                    enemyName = CONSTANTS.EnemyName.F3;
                    break;
                case "F4":
                    enemyName = CONSTANTS.EnemyName.F4;
                    break;
                case "F5":
                    enemyName = CONSTANTS.EnemyName.F5;
                    break;
                case "F6":
                    enemyName = CONSTANTS.EnemyName.F6;
                    break;
                case "F7":
                    enemyName = CONSTANTS.EnemyName.F7;
                    break;
                case "G2":
                    enemyName = CONSTANTS.EnemyName.G2;
                    break;
                case "G5":
                    enemyName = CONSTANTS.EnemyName.G5;
                    break;
                case "G7":
                    enemyName = CONSTANTS.EnemyName.G7;
                    break;
                case "B30":
                    enemyName = CONSTANTS.EnemyName.B30;
                    break;
                case "A1":
                    enemyName = CONSTANTS.EnemyName.A1;
                    break;
                case "A2":
                    enemyName = CONSTANTS.EnemyName.A2;
                    break;
                case "A3":
                    enemyName = CONSTANTS.EnemyName.A3;
                    break;
                case "A4":
                    enemyName = CONSTANTS.EnemyName.A4;
                    break;
                case "A5":
                    enemyName = CONSTANTS.EnemyName.A5;
                    break;
                case "A6":
                    enemyName = CONSTANTS.EnemyName.A6;
                    break;
                case "A7":
                    enemyName = CONSTANTS.EnemyName.A7;
                    break;
                case "A8":
                    enemyName = CONSTANTS.EnemyName.A8;
                    break;
                case "Z2":
                    enemyName = CONSTANTS.EnemyName.Z2;
                    break;
                case "Z4":
                    enemyName = CONSTANTS.EnemyName.Z4;
                    break;
                case "Z5":
                    enemyName = CONSTANTS.EnemyName.Z5;
                    break;
                case "B40":
                    enemyName = CONSTANTS.EnemyName.B40;
                    break;
            }
            // Each listed code gives its own enum value; only unmatched codes share the M1 result
            // with "M1" itself.
            return enemyName;
        }
    }
}
