/*
 * Runs an endless arena battle. On start it builds the chosen hero, places two gates at the arena
 * edges, limits the camera range, fills enemy pools and loads the first level layout. Each frame
 * it ticks skill and combo timers and passes timed spawn entries to SpawnEnemyManager. Update
 * alternates between playing out the current checkpoint's spawn list and picking the next
 * checkpoint. An empty checkpoint list counts as a finished map: it advances the map counters
 * through a fixed cycle, drops bosses at set points, raises wave and score, and reloads the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BRITEVEX.Contans;
using DarkTonic;

using TMPro;
using UnityEngine.Events;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// Concrete serializable subclass of the generic UnityEvent, so a float-carrying event can be
    /// shown and wired in the Unity inspector.
    /// </summary>
    [System.Serializable]
    public class MyFLoatEvent : UnityEvent<float> { }

    public class ArenaManager : BattleManager
    {
        /// <summary>
        /// Divisor in GenerateSpawnList: every 2.5 wave levels add one entry to the base ten.
        /// </summary>
        private const float ADDTIONAL_ENEMY_LEVELDELTA = 2.5f;
        private const float DELAY_IN_BETWEEN_SPAWN = 0.5f;
        private const float TIME_IN_BETWEEN_WAVE = 1f;
        private const int GOLD_ON_LOSS_PER_WAVE = 100;
        /// <summary>
        /// Enemy enum value used by GenerateSpawnList; it rises by one after each list, so
        /// successive lists move through EnemyName in order.
        /// </summary>
        private int type;
        /// <summary>
        /// indexMap, levelMap and levelArena are the arguments and progress counters fed to
        /// LevelManager.ApplyCheckPoint; DoneSpawnMapArena steps them through the arena cycle.
        /// </summary>
        private int indexMap;
        private int levelMap;
        private int levelArena;
        /// <summary>
        /// Finished maps plus one; shown as the wave number and multiplied by 1000 for the score.
        /// </summary>
        private int countWave;
        /// <summary>
        /// Horizontal range the camera is clamped to, narrower than the gate positions at ±11.
        /// </summary>
        private const float minX = -4;
        private const float maxX = 4;
        private const float clampCamMin = -11f;
        private const float clampCamMax = 11f;
        [SerializeField] private TextMeshProUGUI waveText;
        [SerializeField] private TextMeshProUGUI totalScoreText;
        [SerializeField] private TextMeshProUGUI totalGoldText;
        /// <summary>
        /// Difficulty passed to each spawned checkpoint enemy, while levels are generated and
        /// bosses spawned at Hard.
        /// </summary>
        CONSTANTS.Difficulty indexDiff;
        [SerializeField] private PanelEnd panelEnd;
        /// <summary>
        /// Set only by DoneSpawnMapArena and reported by Lose, so it stays 0 until the first map is
        /// finished.
        /// </summary>
        private int score;
        void Awake()
        {
            // Keeps a single instance in ins; a second ArenaManager destroys its own GameObject,
            // though the rest of this Awake still runs for it this frame.
            if(ins == null)
            {
                ins = this;
            }
            else
            {
                Destroy(this.gameObject);
            }
            // Fullscreen 1280x720 at a preferred 60 Hz refresh rate.
            Screen.SetResolution(1280, 720, true, 60);
        }
        public override void Start()
        {
            diff = CONSTANTS.Difficulty.Crazy;
            offSetCamera = 6.5f;
            indexMap = 4;
            levelMap = 1;
            levelArena = 0;
            countWave = 1;
            indexDiff = CONSTANTS.Difficulty.Normal;
            // Hero index comes from Perloader; indexes 0 and 1 get their own preloads and avatar
            // sprite, and any index other than 0 uses HERO_Y_OTHER.
            indexHero = Perloader.ins.indexHero;
            // heroPlayer must exist before InitListener, which binds buttons to this instance's
            // methods.
            heroPlayer = CreateHero(CONSTANTS.ListHero[indexHero]).GetComponent<UnitHeroObject>();
            heroPlayer.LauchStatsHero();
            LockSkill();
            
            if (indexHero == 0)
            {
                PreloadProjectile("ShotGun", 12);
                PreloadVFX("EffectGun", 5);
                PreloadVFX("HitEffectGun", 5);
                // The extra form is pooled only when numberSkillUnlock is exactly 4.
                if(heroPlayer.numberSkillUnlock == 4)
                {
                    PreloadHero("Demon");
                }
                avatarHeroImg.sprite = avatarHero[0];
            }
            else if(indexHero == 1)
            {
                avatarHeroImg.sprite = avatarHero[1];
                if (heroPlayer.numberSkillUnlock == 4)
                {
                    PreloadHero("Demon2");
                    PreloadProjectile("WeaponSkill1Demon2", 3);
                }
            }
            if(indexHero == 0)
            {
                heroPlayer.transform.position = new Vector3(0f, HERO_Y_WAR, 0f);
            }
            else
            {
                heroPlayer.transform.position = new Vector3(0f, HERO_Y_OTHER, 0f);
            }
            

            gate1 = CreateGate("Gate1");
            gateAnim1 = gate1.GetComponentInChildren<Animator>();
            gate2 = CreateGate("Gate1");
            gateAnim2 = gate2.GetComponentInChildren<Animator>();
            gate1.transform.SetParent(transform);
            gate2.transform.SetParent(transform);
            gate1.transform.position = new Vector3(clampCamMin, -1.85f, 0f);
            gate2.transform.position = new Vector3(clampCamMax, -1.85f, 0f);
            
            cameraManager = Camera.main.GetComponent<CameraManager>();
            cameraManager.SetClampX(minX, maxX);
            cameraManager.FixArena();
            SpawnPlayer.Invoke();
            // Loads the first layout (levelMap 1, indexMap 4) so level is set before Update reads
            // its spawnLevel list.
            GenerateLevel();
            BarHitpointAndExpFristTime();
            
            InitListener();
            ImageRank();
            SpawnFirstEnemy();
            IsCanUseHPRage();
            WaitForTutorial();
            isPlay = true;
            isHeroReady = true;
            // The rank image refreshes again whenever Perloader raises OnRankUp.
            Perloader.ins.OnRankUp.AddListener(ImageRank);
        }
        /// <summary>
        /// Pools 7, 5 or 1 instances per enemy type ahead of play; the single-instance entries
        /// include the B10, B20, B30 and B40 bosses that DoneSpawnMapArena spawns.
        /// </summary>
        private void SpawnFirstEnemy()
        {
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.M1, 7);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.M2, 7);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.M3, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.M4, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.M5, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.M6, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.M7, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B1, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B3, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B4, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B10, 1);

            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.E1, 7);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.E2, 7);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.E3, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.E4, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.E5, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.E7, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.T1, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B5, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B6, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B7, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B20, 1);

            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.F1, 7);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.F2, 7);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.F3, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.F4, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.F5, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.F7, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.F6, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.G2, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.G5, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.G7, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B30, 1);

            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.A1, 7);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.A2, 7);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.A3, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.A4, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.A5, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.A7, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.A6, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.A8, 5);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.Z2, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.Z4, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.Z5, 1);
            SpawnEnemyManager.ins.PreloadEnemy(CONSTANTS.EnemyName.B40, 1);
        }

        /// <summary>
        /// Rebuilds the level from the current levelMap and indexMap at Hard and stores the result
        /// in level, which GeneraSpawnListCheckPoint reads.
        /// </summary>
        private void GenerateLevel()
        {
            LevelManager.ins.ApplyCheckPoint(levelMap, indexMap, CONSTANTS.Difficulty.Hard);
            level = LevelManager.ins.level;
        }
        void Update()
        {
            // Nothing runs while the hero is dead, skill timers and combo countdown included.
            if (!heroPlayer.isAlive) return;
            SetTimeSkill1();
            SetTimeSkill2();
            SetTimeSkill3();
            SetTimeSkill4();
            SetTimeFlash();
            if (Perloader.ins.indexHero == 1)
            {
                SetTimeAttack2();
            }
            // Once timeToStillCombo runs out, the combo count is cleared and its display turned
            // off, and this repeats every frame until the timer is raised again.
            timeToStillCombo -= Time.deltaTime;
            if (timeToStillCombo <= 0f)
            {
                comboEnemy = 0;
                OffComboKill();
            }
            // Spawning pauses while IsSpawnHeld is true, but the timers above keep counting.
            if (IsSpawnHeld()) return;
            if (isWaveActive)
            {
                if (isStopDoAnyThing) return;
                if (toSpawn.Count > 0)
                {
                    SpawnInfomation item = toSpawn[0];
                    // The next entry spawns once its own time plus a 0.25 s margin has passed
                    // since the checkpoint began; item.time counts from that start, not from the
                    // previous spawn.
                    if (Time.timeSinceLevelLoad - lastWaveTime > item.time + 0.25f)
                    {
                        SpawnEnemyManager.ins.SpawnEnemyArena(item.type, indexDiff, item.level, false);
                        toSpawn.Remove(item);
                        // Rebases the clock so the next entry is measured from this spawn:
                        // item.time 1.0 spawned at 11.3 gives lastWaveTime 10.3, so an entry with
                        // time 1.5 waits until 12.05, i.e. the 0.5 s time difference plus the 0.25
                        // s margin after this spawn.
                        lastWaveTime = Time.timeSinceLevelLoad - item.time;
                    }
                }
                else
                {
                    // The next frame takes the else branch and loads the next checkpoint.
                    isWaveActive = false;
                    Debug.Log("done wave");
                }
            }
            else
            {
                // Once currentWave reaches 1 the checkpoint indexes cycle 1, 2, 1, 2, wrapping at
                // 3, so index 0 and indexes above 2 are not reached from here.
                if (currentWave >= 3)
                {
                    currentWave = 1;
                }
                GeneraSpawnListCheckPoint(currentWave);
                currentWave++;
            }
        }
        private void DoneSpawnWaveArena()
        {
        }
        /// <summary>
        /// Runs when a checkpoint list is empty. Every three calls raise levelArena by one:
        /// indexMap counts 4..6 while levelArena is 0-3 and 7..9 while it is 4-7, and levelMap goes
        /// 1 to 4 within each band. Bosses appear as levelArena reaches 2, 4, 6 and 8; at 8 all
        /// three reset to indexMap 4, levelMap 1, levelArena 0, so a full cycle takes 24 calls.
        /// </summary>
        private void DoneSpawnMapArena()
        {
            indexMap++;
            countWave++;
            if (levelArena < 2)
            {
                if (indexMap > 6)
                {
                    indexMap = 4;
                    levelArena++;
                    levelMap++;
                    Debug.Log(levelArena + "/////");
                    if (levelArena == 2)
                    {
                        SpawnEnemyManager.ins.SpawnEnemyArena(CONSTANTS.EnemyName.B10, CONSTANTS.Difficulty.Hard, 1, false);
                    }
                }
            }
            else if (levelArena < 4)
            {
                if (indexMap > 6)
                {
                    indexMap = 4;
                    levelArena++;
                    levelMap++;
                    if (levelArena == 4)
                    {
                        SpawnEnemyManager.ins.SpawnEnemyArena(CONSTANTS.EnemyName.B20, CONSTANTS.Difficulty.Hard, 1, false);
                        // Switches to the 7..9 map band and restarts levelMap for it.
                        indexMap = 7;
                        levelMap = 1;
                    }
                }
            }
            else if (levelArena < 6)
            {
                if (indexMap > 9)
                {
                    indexMap = 7;
                    levelArena++;
                    levelMap++;
                    if (levelArena == 6)
                    {
                        SpawnEnemyManager.ins.SpawnEnemyArena(CONSTANTS.EnemyName.B30, CONSTANTS.Difficulty.Hard, 1, false);
                    }
                }
            }
            else if (levelArena < 8)
            {
                if (indexMap > 9)
                {
                    indexMap = 7;
                    levelArena++;
                    levelMap++;
                    if (levelArena == 8)
                    {
                        SpawnEnemyManager.ins.SpawnEnemyArena(CONSTANTS.EnemyName.B40, CONSTANTS.Difficulty.Hard, 1, false);
                        indexMap = 4;
                        levelMap = 1;
                        levelArena = 0;
                    }
                }
            }
            // After the third finished map countWave is 4, so the score becomes 4000.
            waveText.text = countWave.ToString();
            totalScoreText.text = (countWave * 1000).ToString();
            score = countWave * 1000;
            // Loads the layout for the new indexes; if called from GeneraSpawnListCheckPoint, its
            // loop is already past the checkpoint index and assigns no further list.
            GenerateLevel();
        }
        /// <summary>
        /// Takes the entry at index checkpoint as the active spawn list; an index at or past
        /// spawnLevel.Count leaves toSpawn unchanged. The wave is marked active even with an empty
        /// list, so Update ends it on the next frame and moves to the next checkpoint.
        /// </summary>
        private void GeneraSpawnListCheckPoint(int checkpoint)
        {
            for (int i = 0; i < level.spawnLevel.Count; i++)
            {
                if (i == checkpoint)
                {
                    toSpawn = level.spawnLevel[i].spawnCheckPoint;
                    amnToSpawn = level.spawnLevel[i].spawnCheckPoint.Count;
                    if (toSpawn.Count == 0)
                    {
                        DoneSpawnMapArena();
                    }
                }

            }
            isWaveActive = true;

        }
        /// <summary>
        /// Builds a list of a single enemy type. Length is 10 plus waveLevel/2.5 truncated, and
        /// times start from 2.0 s, stepping by 0.5 s minus 0.01 s per unit of waveLevel%5. For
        /// waveLevel 7 that gives 12 entries at a 0.48 s step: 2.48, 2.96 and so on.
        /// </summary>
        private void GenerateSpawnList(int waveLevel)
        {
            // Unlike checkpoint lists, the spawn clock restarts here, so entry times count from
            // this call.
            lastWaveTime = Time.timeSinceLevelLoad;
            toSpawn.Clear();

            float time = DELAY_IN_BETWEEN_SPAWN * 4;
            int length = 10 + (int)(waveLevel / ADDTIONAL_ENEMY_LEVELDELTA);
            for (int i = 0; i < length; i++)
            {
                SpawnInfomation spawn = new SpawnInfomation();
                // The compound assignment stores the time after adding the step, so even the first
                // entry sits one step past 2.0.
                spawn.time = time += (DELAY_IN_BETWEEN_SPAWN + (waveLevel % 5) * -0.01f);
                spawn.type = (CONSTANTS.EnemyName)type;
                spawn.level = 3;
                toSpawn.Add(spawn);
            }
            isWaveActive = true;
            type++;
        }
        /// <summary>
        /// Elapsed time is whole seconds since the scene loaded, formatted by ToMinandSec, and
        /// score is the last value set by DoneSpawnMapArena.
        /// </summary>
        public override void Lose()
        {
            panelEnd.Show(allEnemy, Extensions.ToMinandSec((int)Time.timeSinceLevelLoad), score, coin, expBattle);
        }
        /// <summary>
        /// The gold label shows coin as it stands after the base handling of c.
        /// </summary>
        public override void EachCoin(int c)
        {
            base.EachCoin(c);
            totalGoldText.text = coin.ToString();
        }

        /// <summary>
        /// Method groups on heroPlayer bind to the hero that exists at this call, so a hero created
        /// later would not receive these clicks.
        /// </summary>
        protected override void InitListener()
        {
            btnHp.onClick.AddListener(UseBoostHP);
            btnRage.onClick.AddListener(UseBoostRage);

            InitSkillJump();
            btnSkill4.onClick.AddListener(heroPlayer.OnSkill4);

            btnFlash.onClick.AddListener(heroPlayer.OnFlash);
        }

    }
}
