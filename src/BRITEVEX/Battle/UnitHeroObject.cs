using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using BRITEVEX.Contans;
using BRITEVEX.DB;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// Most behaviour methods are virtual, and the FuncDemon2 region holds empty virtual hooks, so
    /// a subclass can replace individual attacks, skills or stat loading while keeping the shared
    /// timers and flags.
    /// </summary>
    public class UnitHeroObject : MonoBehaviour
    {
        private const string ParaResetSkill = "ResetSkill";

        /// <summary>
        /// Found with FindObjectOfType in OnGetComponent; only its horizontal InputDirection is
        /// read, by FixedUpdate and by Skill1, so movement comes from the joystick rather than the
        /// keyboard.
        /// </summary>
        protected VirtualJoystick joyStick;
        public Transform groundCheck;
        /// <summary>
        /// How long a push from OnForce keeps control away: Update adds deltaTime to timeForce and
        /// clears isForce once it reaches 0.5 seconds.
        /// </summary>
        float timeOnForce = 0.5f;
        public AudioSource audioSourceAttack;
        public AudioSource audioSourceHit;
        public AudioClip hitClip;
        /// <summary>
        /// Indexes 0 to 4 are played by the melee hit methods and OnCombo8, so the array must hold
        /// at least five entries or those calls throw.
        /// </summary>
        public AudioClip[] attackClip;
        public AudioClip appear;
        public AudioClip dieClip;
        public AudioClip attackRange;
        public AudioClip jumpAttackClip;
        public AudioClip endJumpAttackClip;
        public AudioClip flashClip;
        public AudioClip shootClip;
        public AudioClip jumpShootClip;
        public AudioClip jumpClip;
        public AudioClip reviveClip;
        /// <summary>
        /// Indexes 0 to 3 are played by skills 1 to 4 in order, so at least four clips are needed.
        /// </summary>
        public AudioClip[] skillClips;
        public AudioClip rankUpClip;

        /// <summary>
        /// Looked up with a saved level minus one, so every saved level used in LauchStatsHero must
        /// be at least 1 and no larger than the array length.
        /// </summary>
        public HeroDB[] herodblv;

        /// <summary>
        /// Played with AnimationName each time the hero takes real damage, and flipped together
        /// with the main skeleton in Flip; the skeleton branch of Flip needs it assigned.
        /// </summary>
        [SerializeField]
        protected SkeletonAnimation animLight;
        
        /// <summary>
        /// Muzzle effects for the two shot positions; Flip gives them the opposite FlipX of the
        /// hero, and Shotting1 and Shotting2 move their parents to the firing bone before playing
        /// them.
        /// </summary>
        [SerializeField]
        SkeletonAnimation effectShoot1;

        [SerializeField]
        SkeletonAnimation effectShoot2;

        /// <summary>
        /// Receives the facing and DamageSkill2 from TurnOnSkill2, so the damage of skill 2 is
        /// computed here but dealt by that component.
        /// </summary>
        [SerializeField]
        Skill2Scripts skill2;

        /// <summary>
        /// Optional; MakeDamageSkill3 plays War_Skill_03 on it after dealing damage, and a null
        /// value just skips the effect.
        /// </summary>
        [SerializeField]
        SkeletonAnimation skill3;
        /// <summary>
        /// Aim target for jump shots: TestJumpShoot fires along the vector from the Shoot1Postion
        /// bone to this transform.
        /// </summary>
        [SerializeField]
        public Transform posFireShoot;

        /// <summary>
        /// Shown while rage is active; JumpAttack hides it and EndJumpAttack shows it again if rage
        /// is still on, so it is not visible during the jump.
        /// </summary>
        public GameObject rageObj;

        public GameObject postionObj;

        /// <summary>
        /// Its sprite is loaded from Resources in OnFreeze and the object is shown until OffFreeze
        /// or Die hides it.
        /// </summary>
        public SpriteRenderer freezeObj;

        public string AnimationName;

        #region properties

        /// <summary>
        /// Main gate for input, timers and damage: set by OnAppear and one second after OnRevive,
        /// cleared by Die, MakeSkill4 and Win.
        /// </summary>
        public bool isAlive;
        /// <summary>
        /// One-frame request set by Die and consumed by the next Update, which resets the combo
        /// animator parameters and makes sure the Dead trigger is set.
        /// </summary>
        private bool isDie;

        public bool isFreeze;

        /// <summary>
        /// While true, Update and FixedUpdate skip ground checks, input and movement, so the
        /// velocity given by OnForce plays out under physics alone.
        /// </summary>
        public bool isForce;
        private float timeForce;

        public bool isFacingRight;

        /// <summary>
        /// Used as the upward velocity both for a normal jump in FixedUpdate and for the relaunch
        /// in JumpAttack.
        /// </summary>
        public float jumForce;

        [HideInInspector]
        public int numberSkillUnlock;

        public bool haveWeapon2;

        public bool haveFlash;

        /// <summary>
        /// Result of the OverlapCircle at groundCheck; any collider on groundLayer within
        /// groundCheckRadius counts as standing on ground.
        /// </summary>
        protected Collider2D groundCollider;

        protected float groundCheckRadius = 0.05f;

        public LayerMask groundLayer;
        public bool isGround;
        protected Animator anim;
        protected Rigidbody2D rigid;

        protected SpriteRenderer spriteRenderer;
        protected SkeletonAnimator skeletonAnimator;
        public UnitAnimation unitAnim;

        #endregion

        #region Weapon1

        /// <summary>
        /// Request set by OnJump and turned into velocity by FixedUpdate; FixedUpdate clears it
        /// once the animator is in the Jump state, so upward velocity is applied on each step until
        /// then.
        /// </summary>
        protected bool isJump;
        /// <summary>
        /// Set by OnFlash; FixedUpdate applies the dash velocity while it is true and clears it as
        /// soon as the animator enters the Flash state.
        /// </summary>
        protected bool isFlash;

        /// <summary>
        /// Always -1, 0 or 1 after OnMove, never the raw analog value; FixedUpdate multiplies it by
        /// runSpeed.
        /// </summary>
        [HideInInspector]
        public float hMove;

        /// <summary>
        /// Blocks a second jump attack in the same airtime and blocks flashing and ground shooting;
        /// Update clears it when the ground check finds ground.
        /// </summary>
        protected bool isJumpAttack;

        /// <summary>
        /// Khi down button Attack 
        /// </summary>
        protected bool isDowButton;

        /// <summary>
        /// Set on release of the melee button; Update resets the combo if no new press arrives
        /// within 0.25 seconds of timeEachAttack.
        /// </summary>
        protected bool isUpbutton;

        /// <summary>
        /// Hold timer for DownAttack: every 0.3 seconds of holding advances the combo one step.
        /// Setting it to 0.75 elsewhere makes the next held frame advance at once.
        /// </summary>
        protected float timeToHoldAttack;

        protected float timewaitCombo;
        /// <summary>
        /// True selects the melee weapon (animator layer 1 weight 0), false the shooting weapon
        /// (layer 1 weight 1); every melee and skill entry point switches back to true.
        /// </summary>
        protected bool isWeapon1 = true;

        /// <summary>
        /// Seconds since the last accepted melee press; OnDownAttack ignores presses until it
        /// reaches timePerAttack, 0.1 seconds.
        /// </summary>
        protected float timeToAttack;
        protected float timeEachAttack;

        protected float timeToJumpAttack1;
        protected float timeToJumpAttack2;


        protected float timePerAttack = 0.1f;
        /// <summary>
        /// Hit intervals during a jump attack: a melee hit every 0.15 seconds, a jump shot every
        /// 0.1 seconds.
        /// </summary>
        protected float timeEachJumpAttack1 = 0.15f;
        protected float timeEachJumpAttack2 = 0.1f;

        /// <summary>
        /// Flash cooldown: timeFlash counts up in Update and must reach timePerFlash; LauchHero
        /// starts it full so the first flash is ready at once.
        /// </summary>
        public float timeFlash;
        public float timePerFlash;

        /// <summary>
        /// Time.time when combo 8 began; Combo8Hit stops after timeToCombo8 seconds from it.
        /// </summary>
        private float timeCombo8;

        /// <summary>
        /// Combo length chosen by RandomCombo, 8 or 4; comboIndex counts the current step, with 0
        /// meaning no combo in progress.
        /// </summary>
        protected int comboParams;
        protected int comboIndex;
        protected float resetTimer;

        /// <summary>
        /// Random pattern 1 to 3, also sent to the animator as ComboNumber.
        /// </summary>
        protected int comboNumber;

        #endregion

        #region Skill
        public bool IsDead { get; set; }

        public float currenthitPoint;

        public float maxhitPoint;

        public float currentExp;
        public float maxExp;
        /// <summary>
        /// While true, Update calls Combo8Hit every frame.
        /// </summary>
        private bool isCombo8;

        private float timeToCombo8 = 0.55f;

        /// <summary>
        /// isSkill1 covers the whole of skill 1 and freezes normal movement in FixedUpdate;
        /// isSkill1_2 marks the damage phase started by OnMakeDamageSkill1, during which Update
        /// drives Skill1.
        /// </summary>
        protected bool isSkill1;
        private bool isSkill1_2;

        /// <summary>
        /// Seconds spent in the skill 1 damage phase; it ends at timeEndSkill1, 5 seconds.
        /// </summary>
        private float timeRealTimeSkill1;
        private float radiusEndJumpAttack = 1f;

        private float radiusCombo5Attack = 2.75f;

        /// <summary>
        /// Cooldown length and elapsed time for skill 1; the skill is usable when timeSkill1
        /// reaches timetoSkill1, and the same pattern holds for skills 2 to 4.
        /// </summary>
        public float timetoSkill1;
        public float timeSkill1;

        private float timeEndSkill1 = 5f;
        /// <summary>
        /// Skill 1 deals damage every 0.25 seconds; OnMakeDamageSkill1 primes the counter to this
        /// interval so the first tick happens on the first frame.
        /// </summary>
        private float timeEachSkill1 = 0.25f;
        private float _timeEachSkill1;
        /// <summary>
        /// Horizontal reach of skill 1; Skill1 also requires a vertical gap under 1 unit, so it
        /// hits a flat band rather than a circle.
        /// </summary>
        private float radiusSkill1 = 3.5f;

        protected bool isSkill2;

        public float timeSkill2;

        protected bool isSkill3;

        public float timeSkill3;

        protected bool isSkill4;

        public float timeSkill4;

        public float timeToAttack2;
        public float timeAttack2;

        /// <summary>
        /// Remaining ammo; every change is sent to BattleManager.SubBullet so the display follows
        /// it.
        /// </summary>
        private int currentBullet;

        /// <summary>
        /// Minimum time between starting ground shots; timeShot counts up in Update.
        /// </summary>
        private float timeBetweenBullets = 0.25f;

        private float timeShot;
        private bool isShoot;

        /// <summary>
        /// Replaced in LauchStatsHero by the weapon 2 bullet count plus valueSkill[11], so this
        /// starting value is not what the hero fires with.
        /// </summary>
        private int maxBullet = 1000;

        private float timeJumpBullet;

        /// <summary>
        /// timeRage holds Time.timeSinceLevelLoad when rage started; Update ends rage after
        /// timetoRage, 15 seconds.
        /// </summary>
        protected float timeRage;
        protected float timetoRage = 15f;
        public bool isRage;
        /// <summary>
        /// Marks that low-health rage has fired; nothing in this class clears it, so TakeDamage
        /// triggers that rage at most once for this object.
        /// </summary>
        private bool isRage20;

        /// <summary>
        /// Damage-over-time state set by OnPostion: a start timestamp, a per-second tick counter, a
        /// 5 second length and the total amount.
        /// </summary>
        protected bool isPostion;
        protected float timePostion;

        protected float timeEachPostion;

        protected float timeToPostion = 5f;

        protected float damagePostion;

        /// <summary>
        /// Ensures a jump attack with the gun costs one bullet, however many jump shots it fires.
        /// </summary>
        private bool countBulletJumpShoot;

        /// <summary>
        /// Rage raises weapon 1 damage by 70 percent, for example 100 becomes 170.
        /// </summary>
        private float totalDamageWeapon1
        {
            get
            {
                if (isRage)
                {
                    return damageWeapon1 + damageWeapon1 * (70 / 100f);
                }
                return damageWeapon1;
            }
        }

        /// <summary>
        /// Base for melee and skill damage, so every melee hit inherits the rage bonus through this
        /// property.
        /// </summary>
        protected float DamageWeapon1
        {
            get
            {
                return totalDamageWeapon1;
            }
        }

        /// <summary>
        /// Rage raises weapon 2 damage by 70 percent in the same way; used only by the projectile
        /// methods.
        /// </summary>
        private float totalDamageWeapon2
        {
            get
            {
                if (isRage)
                {
                    return damageWeapon2 + damageWeapon2 * (70 / 100f);
                }
                return damageWeapon2;
            }
        }

        protected float damageWeapon1;

        protected float damageWeapon2;

        private float DamegeCombo4Modified = 0.02f;

        /// <summary>
        /// Rage-boosted damage plus 2 percent of the unboosted value: with 100 and rage, 170 + 2 =
        /// 172.
        /// </summary>
        private float DamageCombo4
        {
            get
            {
                return DamageWeapon1 + damageWeapon1 * DamegeCombo4Modified;
            }
        }

        private float DamegeCombo6Modified = 0.03f;


        /// <summary>
        /// Same shape with 3 percent: 100 without rage gives 103. Used by AttackCombo5.
        /// </summary>
        private float DamageCombo6
        {
            get
            {
                return DamageWeapon1 + damageWeapon1 * DamegeCombo6Modified;
            }
        }

        protected float DamegeSkill1Modified;

        /// <summary>
        /// The modifier starts at 0.2 in LauchStatsHero and grows with skill values: with
        /// valueSkill[0] 10 and valueSkill[7] 5 it is 0.35, so 100 base damage gives 135 without
        /// rage.
        /// </summary>
        protected float DamageSkill1
        {
            get
            {
                return DamageWeapon1 + damageWeapon1 * DamegeSkill1Modified;
            }
        }

        protected float DamegeSkill2Modified;
        /// <summary>
        /// Base modifier 0.25 plus valueSkill[4] and valueSkill[7] percent.
        /// </summary>
        protected float DamageSkill2
        {
            get
            {
                return DamageWeapon1 + damageWeapon1 * DamegeSkill2Modified;
            }
        }

        protected float DamegeSkill3Modified;
        /// <summary>
        /// Base modifier 0.30 plus valueSkill[9] and valueSkill[7] percent.
        /// </summary>
        protected float DamageSkill3
        {
            get
            {
                return DamageWeapon1 + damageWeapon1 * DamegeSkill3Modified;
            }
        }

        /// <summary>
        /// defMissNumber is a dodge chance in percent compared with a 0 to 100 roll in TakeDamage;
        /// defNumber is the fraction of each hit that is removed.
        /// </summary>
        protected float defMissNumber;
        protected float defNumber;

        /// <summary>
        /// Crit chances in percent for weapon 1 (IsCrit) and weapon 2 (IsCrit2).
        /// </summary>
        protected float ispercentCrit1;

        protected float ispercentCrit2;

        protected float runSpeed;

        /// <summary>
        /// Combo counter interval that forces a melee crit: 10 normally, 5 when booster 5 is
        /// active.
        /// </summary>
        protected int numberComboToCrit;

        protected float radiusSkill3 = 6f;
        public float timetoSkill2 = 32f;
        public float timetoSkill3 = 30f;
        public float timetoSkill4 = 120f;

        /// <summary>
        /// Revives used so far; OnDeath allows revival while this is at most 1, so outside the
        /// arena the hero can be revived twice: 0 and 1 revive, 2 loses.
        /// </summary>
        private int countRevive = 0;
        /// <summary>
        /// Extra percent of max health given on revive; 0 here, so revives give exactly 30 or 50
        /// percent.
        /// </summary>
        protected float modifiedRevive = 0f;

        /// <summary>
        /// Highest number of enemies killed by a single LauchAttack call; only raised, never
        /// lowered.
        /// </summary>
        public int countKillOneHit = 0;

        /// <summary>
        /// Copied from BattleManager in Start; Update keeps the hero within this horizontal
        /// distance of the main camera.
        /// </summary>
        protected float offsetCamera;
        protected float offsetMinY;

        /// <summary>
        /// Snapshot of alive enemies taken when a flash starts; FixedUpdate damages those near the
        /// hero during the Flash state.
        /// </summary>
        protected List<UnitEnemyObject> listFlash;

        /// <summary>
        /// Holds at most the last enemy hit; each damage call passes whether the target is that
        /// same enemy, then replaces the entry.
        /// </summary>
        protected List<UnitEnemyObject> enemyTakeDown = new List<UnitEnemyObject>();

        public int level = 1;

        /// <summary>
        /// World position of the head bone, or one unit above the pivot when the bone is missing.
        /// </summary>
        public Vector3 HeadPosition
        {
            get
            {
                if (unitAnim.HeadBone != null)
                    return unitAnim.HeadBone.GetWorldPosition(unitAnim.transform);
                return transform.position + Vector3.up;
            }
        }

        /// <summary>
        /// Centre of the OverlapBox used by LauchAttack; falls back to the pivot when the bone is
        /// missing.
        /// </summary>
        public Vector3 SwordPostion
        {
            get
            {
                if (unitAnim.SwordBone != null)
                    return unitAnim.SwordBone.GetWorldPosition(unitAnim.transform);
                return transform.position;
            }
        }

        /// <summary>
        /// Centre of the small hit box used by Combo8Hit.
        /// </summary>
        public Vector3 Combo5Postion
        {
            get
            {
                if (unitAnim.Combo5Bone != null)
                    return unitAnim.Combo5Bone.GetWorldPosition(unitAnim.transform);
                return transform.position;
            }
        }

        /// <summary>
        /// Spawn points for ground projectiles and muzzle effects from Shotting1 and Shotting2;
        /// Shoot1 is also the origin of the jump-shot aim.
        /// </summary>
        public Vector3 Shoot1Postion
        {
            get
            {
                if (unitAnim.ShootBone1 != null)
                    return unitAnim.ShootBone1.GetWorldPosition(unitAnim.transform);
                return transform.position;
            }
        }

        public Vector3 Shoot2Postion
        {
            get
            {
                if (unitAnim.ShootBone2 != null)
                    return unitAnim.ShootBone2.GetWorldPosition(unitAnim.transform);
                return transform.position;
            }
        }

        public Vector3 Attack1PostionDemon2
        {
            get
            {
                if (unitAnim.Demon2_1_4Bone != null)
                    return unitAnim.Demon2_1_4Bone.GetWorldPosition(unitAnim.transform);
                return transform.position;
            }
        }

        public Vector3 Attack2PostionDemon2
        {
            get
            {
                if (unitAnim.Demon2_2_4Bone != null)
                    return unitAnim.Demon2_2_4Bone.GetWorldPosition(unitAnim.transform);
                return transform.position;
            }
        }

        public Vector3 Attack3PostionDemon2
        {
            get
            {
                if (unitAnim.Demon2_3_4Bone != null)
                    return unitAnim.Demon2_3_4Bone.GetWorldPosition(unitAnim.transform);
                return transform.position;
            }
        }

        public Vector3 Skill1Ball
        {
            get
            {
                if (unitAnim.BallSkillBone != null)
                    return unitAnim.BallSkillBone.GetWorldPosition(unitAnim.transform);
                return transform.position;
            }
        }
        #endregion
        /// <summary>
        /// Runs before Start, so valueSkill and all stats exist before OnGetComponent calls
        /// LauchHero; LauchSkill must come first because LauchStatsHero reads valueSkill.
        /// </summary>
        private void Awake()
        {
            LauchSkill();
            LauchStatsHero();
        }

        // Use this for initialization
        void Start()
        {
            OnGetComponent();
            // Shows the rank-up text and sound whenever Perloader raises OnRankUp; OnDestroy
            // removes the listener.
            Perloader.ins.OnRankUp.AddListener(SpawnRankUp);
            offsetCamera = BattleManager.ins.offSetCamera;
        }

        private void OnDestroy()
        {
            // Perloader may already be gone when the scene is torn down, so the listener is
            // removed only if it still exists.
            if (Perloader.ins != null)
            {
                Perloader.ins.OnRankUp.RemoveListener(SpawnRankUp);
            }
        }

        /// <summary>
        /// Per-skill values for the current hero at their saved levels, indexed by skill slot; the
        /// stat and cooldown code reads fixed slots from it.
        /// </summary>
        protected int[] valueSkill;
        /// <summary>
        /// Picks each skill's value at its saved level: level 3 reads ValueSkill[2], while levels 1
        /// and 0 both read ValueSkill[0]. Hero 0 reads entries 0 up to Count minus 22 into a
        /// 17-slot array; hero 1 reads entries from 17 to the end into a 21-slot array at offset i
        /// minus 17. Any other indexHero leaves valueSkill null, so later stat code relies on it
        /// being 0 or 1.
        /// </summary>
        private void LauchSkill()
        {
            if (Perloader.ins.indexHero == 0)
            {
                valueSkill = new int[17];
                for (int i = 0; i < Perloader.ins.skillInfomations.Count - 21; i++)
                {
                    valueSkill[i] = Perloader.ins.skillInfomations[i].ValueSkill[Perloader.ins.SkillLevel[i] > 0 ? Perloader.ins.SkillLevel[i] - 1 : Perloader.ins.SkillLevel[i]];
                }
            }
            else if (Perloader.ins.indexHero == 1)
            {
                valueSkill = new int[17 + 4];
                for (int i = 17; i < Perloader.ins.skillInfomations.Count; i++)
                {
                    valueSkill[i - 17] = Perloader.ins.skillInfomations[i].ValueSkill[Perloader.ins.SkillLevelHero2[i - 17] > 0 ? Perloader.ins.SkillLevelHero2[i - 17] - 1 : Perloader.ins.SkillLevelHero2[i - 17]];
                }
            }
        }

        /// <summary>
        /// Later checks overwrite earlier ones, so the highest unlocked tier wins: SkillLevel[4] at
        /// 0 and SkillLevel[9] above 0 gives 3. It reads the first hero's SkillLevel array only.
        /// </summary>
        public virtual void GetNumberSkillUnclock()
        {
            numberSkillUnlock = 1;
            if (Perloader.ins.SkillLevel[4] > 0)
                numberSkillUnlock = 2;
            if (Perloader.ins.SkillLevel[9] > 0)
                numberSkillUnlock = 3;
            if (Perloader.ins.SkillLevel[16] > 0)
                numberSkillUnlock = 4;
        }

        /// <summary>
        /// Builds every stat from saved levels, then adds skill percentages and boosters. Example
        /// for health: a base of 1000 with valueSkill[1] 20 gives 1200, which also becomes the
        /// starting health.
        /// </summary>
        public virtual void LauchStatsHero()
        {
            level = Perloader.ins.level;

            maxhitPoint = herodblv[Perloader.ins.levelHealth - 1].health;
            maxhitPoint = maxhitPoint + maxhitPoint * (valueSkill[1] / 100f);
            currenthitPoint = maxhitPoint;
            // Levels past the end of ExpLevel reuse its last entry, so maxExp never indexes out of
            // range for a level of at least 1.
            maxExp = CONSTANTS.ExpLevel[Mathf.Min(level, CONSTANTS.ExpLevel.Length) - 1];
            currentExp = Perloader.ins.Exp;

            // Skill bonus first, then booster 2 on the result: base 100 with valueSkill[5] 10
            // gives 110, and the booster adds 30 percent of that for 143.
            damageWeapon1 = herodblv[Perloader.ins.levelWeapon1 - 1].damage;
            damageWeapon1 = damageWeapon1 + damageWeapon1 * (valueSkill[5] / 100f);
            damageWeapon1 = damageWeapon1 + (LevelManager.ins.boosterCanUse[2] ? damageWeapon1 * 0.3f : 0f);

            damageWeapon2 = herodblv[Perloader.ins.levelWeapon2 - 1].damage2;
            damageWeapon2 = damageWeapon2 + damageWeapon2 * (valueSkill[6] / 100f);

            // Speed comes from the level table through Extensions.MoveSpeed; booster 4 adds 30
            // percent, for example 5 becomes 6.5.
            runSpeed = (Extensions.MoveSpeed(herodblv[Perloader.ins.levelSpeed - 1].moveSpeed));
            runSpeed = runSpeed + ((LevelManager.ins.boosterCanUse[4]) ? runSpeed * 0.3f : 0f);

            ispercentCrit1 = herodblv[Perloader.ins.levelWeapon1 - 1].isCrit1;

            ispercentCrit2 = herodblv[Perloader.ins.levelWeapon2 - 1].isCrit2;
            // Truncated to an integer, then valueSkill[11] extra bullets are added.
            maxBullet = (int)herodblv[Perloader.ins.levelWeapon2 - 1].bullet;
            maxBullet = maxBullet + valueSkill[11];
            // Armor raises the dodge chance by valueSkill[2] percent of itself, and the same skill
            // value also sets the damage reduction: 15 gives defNumber 0.15.
            defMissNumber = herodblv[Perloader.ins.levelArmor - 1].isDef;
            defMissNumber = defMissNumber + defMissNumber * (valueSkill[2] / 100f);
            defNumber = valueSkill[2] / 100f;

            DamegeSkill1Modified = 0.2f;
            DamegeSkill2Modified = 0.25f;
            DamegeSkill3Modified = 0.30f;

            // valueSkill[7] raises all three skill modifiers, while 0, 4 and 9 raise one skill
            // each.
            DamegeSkill1Modified = DamegeSkill1Modified + (valueSkill[0] + valueSkill[7]) / 100f;
            DamegeSkill2Modified = DamegeSkill2Modified + (valueSkill[4] + valueSkill[7]) / 100f;
            DamegeSkill3Modified = DamegeSkill3Modified + (valueSkill[9] + valueSkill[7]) / 100f;


            numberComboToCrit = LevelManager.ins.boosterCanUse[5] ? 5 : 10;

        }

        #region Getcomponent 

        /// <summary>
        /// Gets the component.
        /// </summary>
        protected void OnGetComponent()
        {
            // Components are looked up on children as well, so the Animator, SpriteRenderer,
            // SkeletonAnimator and UnitAnimation may sit on child objects.
            anim = GetComponentInChildren<Animator>();

            rigid = GetComponent<Rigidbody2D>();

            spriteRenderer = GetComponentInChildren<SpriteRenderer>();

            skeletonAnimator = GetComponentInChildren<SkeletonAnimator>();

            unitAnim = GetComponentInChildren<UnitAnimation>();

            joyStick = FindObjectOfType<VirtualJoystick>();

            // RandomCombo writes to the animator, so it must follow the Animator lookup; LauchHero
            // runs last because it needs every earlier value.
            RandomCombo();

            LauchHero();

        }

        /// <summary>
        /// Shortens every cooldown by valueSkill[15] percent, for example 32 seconds with 25
        /// becomes 24, then starts each timer full so every skill and the flash are ready at once.
        /// Ammo is filled and reported, and OffEffectSkill resets enemy action flags and animation
        /// speed.
        /// </summary>
        public virtual void LauchHero()
        {
            timetoSkill1 -= timetoSkill1 * (valueSkill[15] / 100f);

            timetoSkill2 -= timetoSkill2 * (valueSkill[15] / 100f);
            timetoSkill3 -= timetoSkill3 * (valueSkill[15] / 100f);
            timetoSkill4 -= timetoSkill4 * (valueSkill[15] / 100f);

            timeSkill1 = timetoSkill1;
            timeSkill2 = timetoSkill2;
            timeSkill3 = timetoSkill3;
            timeSkill4 = timetoSkill4;
            timeFlash = timePerFlash;
            currentBullet = maxBullet;
            BattleManager.ins.SubBullet(currentBullet);
            OffEffectSkill();
        }

        #endregion

        #region Update
        // Update is called once per frame
        void Update()
        {
            // Until tutorial step 2 is marked done, the hero does nothing at all, not even
            // advancing timers.
            if (Perloader.ins.Tutorials[2] == 0)
                return;
            // Runs once after Die: zeroes the combo parameters, fires Dead only if the animator is
            // not already in Die, then clears the request.
            if (isDie)
            {
                anim.SetInteger("AttackNumber", 0);
                anim.SetTrigger("ResetCombo");
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Die"))
                {
                    anim.SetTrigger("Dead");
                }
                isDie = false;
                return;
            }

            // Dead, reviving or not yet appeared: timers stay frozen, so cooldowns do not advance
            // while the hero is inactive.
            if (!isAlive)
                return;

            // Timers advance before the freeze and force checks, so cooldowns keep running while
            // the hero is frozen or pushed.
            timeToAttack += Time.deltaTime;

            timeFlash += Time.deltaTime;

            timeToJumpAttack1 += Time.deltaTime;
            timeToJumpAttack2 += Time.deltaTime;
            timeSkill1 += Time.deltaTime;
            timeSkill2 += Time.deltaTime;
            timeSkill3 += Time.deltaTime;
            timeSkill4 += Time.deltaTime;

            timeShot += Time.deltaTime;

            timeJumpBullet += Time.deltaTime;

            // Keeps x within offsetCamera of the camera and y within -3 to 3: with the camera at x
            // 10 and offset 4, x stays between 6 and 14. It runs even while frozen.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x - offsetCamera, Camera.main.transform.position.x + offsetCamera), Mathf.Clamp(transform.position.y, -3, 3), transform.position.z);
            if (isFreeze)
            {
                return;
            }

            // A push lasts timeOnForce; until then the ground check, input and attacks are
            // skipped, and the timer resets only when the push ends.
            if (isForce)
            {
                timeForce += Time.deltaTime;
                if (timeForce >= timeOnForce)
                {
                    isForce = false;
                    timeForce = 0f;
                }
                return;
            }

            // Landing clears isJumpAttack, which is what allows the next jump attack, flash or
            // ground shot.
            groundCollider = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);

            if (groundCollider != null)
            {
                if (isJumpAttack)
                {
                    isJumpAttack = false;
                }
                isGround = true;
            }
            else
            {
                isGround = false;
            }

            anim.SetBool("IsGround", isGround);

            // Three gravity levels: normal while rising, high while falling for a quicker descent,
            // low on the ground.
            if (!isGround)
            {
                if (rigid.velocity.y > 0)
                {
                    rigid.gravityScale = CONSTANTS.normalGravity;
                }
                else
                {
                    rigid.gravityScale = CONSTANTS.hightGravity;
                }
            }
            else
            {
                rigid.gravityScale = CONSTANTS.lowGravity;
            }

            //InputController

            if (Input.GetButtonDown("Jump"))
            {
                // Keyboard shortcuts drive the same entry points as the on-screen controls: Jump,
                // B to flash, L pressed and released for melee.
                OnJump();
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                OnFlash();
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                OnDownAttack();
            }


            if (Input.GetKeyUp(KeyCode.L))
            {
                OnUpAttack();
            }

            // While the melee button is held, DownAttack runs every frame to advance the combo on
            // a hold.
            if (isDowButton)
            {
                DownAttack();
            }

            // While dashing, the rest of Update is skipped, so jump-attack hits, skill 1 ticks,
            // the combo reset and the rage and postion expiry all wait for the dash to end.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash") || anim.GetCurrentAnimatorStateInfo(1).IsName("Flash"))
            {
                return;
            }

            // Melee jump attack: each 0.15 seconds in the JumpAttack state hits the box at the
            // sword with half weapon 1 damage.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("JumpAttack"))
            {
                timeToJumpAttack2 += Time.deltaTime;
                if (isWeapon1 && (timeToJumpAttack1 >= timeEachJumpAttack1))
                {
                    LauchAttack(DamageWeapon1 / 2f, 2f, 2f);
                    timeToJumpAttack1 = 0;
                }

            }

            // Gun jump attack: JumpAttack sets timeToJumpAttack2 to -0.2 to delay the first shot;
            // after that a shot fires each time it reaches 0.1. Only the first shot of the jump
            // uses a bullet.
            if (anim.GetCurrentAnimatorStateInfo(1).IsName("JumpAttack"))
            {

                timeToJumpAttack2 += Time.deltaTime;
                if (!isWeapon1 && (timeToJumpAttack2 >= timeEachJumpAttack2))
                {
                    if (countBulletJumpShoot)
                    {
                        currentBullet--;
                        BattleManager.ins.SubBullet(currentBullet);
                        countBulletJumpShoot = false;
                    }
                    timeToJumpAttack2 = 0;
                    TestJumpShoot();
                }

            }

            if (isCombo8)
            {
                Combo8Hit();
            }

            // Skill 1 damage phase; when 5 seconds have passed it ends the skill and returns, so
            // the rest of Update is skipped for that frame.
            if (isSkill1_2)
            {
                timeRealTimeSkill1 += Time.deltaTime;
                if (timeRealTimeSkill1 >= timeEndSkill1)
                {
                    isSkill1 = false;
                    isSkill1_2 = false;
                    anim.SetTrigger("ResetSkill");
                    timeRealTimeSkill1 = 0f;
                    return;
                }
                Skill1();
            }

            // After release, the combo resets only if no new press arrives within 0.25 seconds; a
            // new press clears isUpbutton and keeps the chain going.
            if (isUpbutton)
            {
                if (Time.time - timeEachAttack > 0.25f)
                {
                    isUpbutton = false;
                    comboIndex = 0;
                    anim.SetInteger("AttackNumber", comboIndex);
                    anim.SetTrigger("ResetCombo");
                    Debug.Log("test Up button");
                }
            }


            // Reset combo for animation
            if (comboIndex < comboParams && comboIndex > 0)
            {
                // When the animator reaches ComboLast mid-chain, the count restarts at 0, and
                // setting the hold timer to 0.75 lets a held button start the next chain on its
                // next DownAttack.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("ComboLast"))
                {
                    comboIndex = 0;
                    anim.SetInteger("AttackNumber", comboIndex);
                    timeToHoldAttack = 0.75f;
                }
            }

            if (isRage)
            {
                // Rage lasts timetoRage seconds measured from OnRage; calling OnRage again
                // restarts the window.
                if (Time.timeSinceLevelLoad - timeRage > timetoRage)
                {
                    isRage = false;
                    if (rageObj != null)
                    {
                        rageObj.SetActive(false);
                    }
                }
            }
            if (isPostion)
            {
                // Deals a fifth of the stored amount each time more than a second has built up,
                // until the 5 second window closes: an amount of 100 gives hits of 20. Ticks go
                // through TakeDamage, so they can miss and are reduced by defence.
                if (Time.timeSinceLevelLoad - timePostion > timeToPostion)
                {
                    isPostion = false;
                    if (postionObj != null)
                    {
                        postionObj.SetActive(false);
                    }
                }
                else
                {
                    timeEachPostion += Time.deltaTime;
                    if (timeEachPostion > 1f)
                    {
                        timeEachPostion = 0f;
                        TakeDamage(damagePostion / 5f, false);
                    }

                }
            }


        }
        #endregion

        #region FixedUpdated
        /// <summary>
        /// Physics-step movement; the early returns give the priority order: tutorial, alive,
        /// freeze, force, active skill, skill or ComboLast animation, then dash, jump and walk.
        /// </summary>
        void FixedUpdate()
        {
            if (Perloader.ins.Tutorials[2] == 0)
                return;
            if (!isAlive)
                return;
            if (isFreeze)
            {
                return;
            }
            if (isForce)
            {
                return;
            }
            if (isSkill1 || isSkill2 || isSkill3 || isSkill4)
                return;



            // No velocity is written while a skill-tagged state or ComboLast plays, so the body
            // keeps whatever velocity it already had.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill") || anim.GetCurrentAnimatorStateInfo(0).IsName("ComboLast"))
                return;

            // During the Flash state the x velocity drops by a facing-signed amount each step and
            // y becomes 0, since the y component subtracts itself: runSpeed 5 with a 0.02 step
            // removes 1.4. Nearby snapshot enemies, except types T1 and F6, take a fifth of weapon
            // 1 damage on every step they stay within 0.35 units.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash") || anim.GetCurrentAnimatorStateInfo(1).IsName("Flash"))
            {
                isFlash = false;
                anim.SetBool("Flash", isFlash);
                rigid.velocity = rigid.velocity - new Vector2(isFacingRight ? (runSpeed * 14f * Time.deltaTime) : -(runSpeed * 14f * Time.deltaTime), rigid.velocity.y);
                for (int i = 0; i < listFlash.Count; i++)
                {
                    if (listFlash[i].nameEnemy != CONSTANTS.EnemyName.T1 && listFlash[i].nameEnemy != CONSTANTS.EnemyName.F6)
                    {
                        if (Vector3.Distance(transform.position, listFlash[i].transform.position) < 0.35f)
                        {
                            listFlash[i].HitDownDamage(DamageWeapon1 / 5f);
                        }
                    }

                }

                return;
            }
            // Once the animator is in Jump, the request is cleared so the jump velocity is not
            // applied again.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(1).IsName("Jump"))
            {
                isJump = false;
                anim.SetBool("Jump", isJump);
            }

            // hMove is refreshed before the Appear and End_JumpAttack checks, so turning works
            // there even though walking does not.
            OnMove(joyStick.InputDirection.x);
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Appear"))
            {
                return;
            }
            // After a jump attack lands, the hero may turn to face the stick but its velocity is
            // not set.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("End_JumpAttack"))
            {
                if (hMove < 0 && isFacingRight)
                {
                    Flip();

                }
                else if (hMove > 0 && !isFacingRight)
                {
                    Flip();
                }
                return;
            }

            // A jump also cancels any combo in progress by setting comboIndex to 0.
            if (isJump)
            {
                rigid.velocity = new Vector2(rigid.velocity.x, jumForce);
                anim.SetBool("Jump", isJump);
                comboIndex = 0;
            }

            // The dash runs at seven times run speed in the facing direction, for example 5 gives
            // 35 units per second; the walk code below is skipped.
            if (isFlash)
            {
                anim.SetFloat("Speed", 0f);
                anim.SetBool("Flash", isFlash);
                rigid.velocity = new Vector2((isFacingRight ? (runSpeed * 7f) : (-(runSpeed) * 7f)), rigid.velocity.y);
                Debug.Log("Dit me thang Khoa");
                return;
            }




            if (hMove < 0 && isFacingRight)
            {
                Flip();

            }
            else if (hMove > 0 && !isFacingRight)
            {
                Flip();
            }
            anim.SetFloat("Speed", Mathf.Abs(hMove));


            // Mid-combo the hero creeps at a tenth of run speed: 5 becomes 0.5.
            if (comboIndex <= 0)
            {
                rigid.velocity = new Vector2(hMove * runSpeed, rigid.velocity.y);
            }
            else
            {
                rigid.velocity = new Vector2(hMove * runSpeed * 0.1f, rigid.velocity.y);
            }
        }
        #endregion

        #region Appear

        /// <summary>
        /// Shakes the camera, plays the appear sound and enables the hero; nothing reacts to input
        /// before this.
        /// </summary>
        public void OnAppear()
        {

            CameraExtension.Shake(Camera.main, CameraShake.Types.LOW, CameraShake.TypesAxis.All);
            PlaySoundAttack(appear);
            isAlive = true;
        }
        #endregion

        #region Flip
        /// <summary>
        /// Uses the SpriteRenderer when one exists, otherwise flips the skeletons; the muzzle
        /// effects get the opposite flag from the hero.
        /// </summary>
        public virtual void Flip()
        {
            isFacingRight = !isFacingRight;
            if (spriteRenderer != null)
            {
                spriteRenderer.flipX = isFacingRight;
            }
            else if (skeletonAnimator != null)
            {
                skeletonAnimator.skeleton.FlipX = isFacingRight;
                animLight.skeleton.FlipX = isFacingRight;

                if (effectShoot1 != null && effectShoot2 != null)
                {
                    effectShoot1.skeleton.FlipX = !isFacingRight;
                    effectShoot2.skeleton.FlipX = !isFacingRight;
                }
            }
        }

        #endregion

        #region JumpAttack
        /// <summary>
        /// On Jump Attack.Dựa And  event ở animation 
        /// </summary>
        public virtual void JumpAttack()
        {
            if (!isAlive)
                return;
            if (isJumpAttack)
            {
                return;
            }

            // Relaunches upward even if already falling, marks one bullet to charge for a gun
            // jump, and hides the rage object until EndJumpAttack.
            rigid.velocity = new Vector2(rigid.velocity.x, jumForce);
            isJumpAttack = true;
            countBulletJumpShoot = true;

            timeToJumpAttack2 = -0.2f;

            if (isWeapon1)
            {
                PlaySoundAttack(jumpAttackClip);
            }
            else
            {
                PlaySoundAttack(jumpShootClip);
            }
            anim.SetTrigger("AttackJump");

            if (rageObj != null)
            {
                rageObj.SetActive(false);
            }
        }

        #endregion

        #region Move
        /// <summary>
        /// Turns analog input into -1, 0 or 1, for example 0.2 gives 1; input is ignored while
        /// dashing so the dash keeps its direction.
        /// </summary>
        public void OnMove(float h)
        {
            if (isFlash)
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }

            if (h > 0)
            {
                hMove = 1;
            }
            else
            {
                if (h < 0)
                {
                    hMove = -1;
                }
                else
                {
                    hMove = 0;
                }
            }
        }


        #endregion

        #region Jump

        /// <summary>
        /// Only requests the jump; FixedUpdate applies it, and an airborne or skill-using hero
        /// cannot jump.
        /// </summary>
        public void OnJump()
        {
            if (!isAlive)
                return;
            if (isSkill1 || isSkill2 || isSkill3 || isSkill4)
                return;
            if (isGround)
            {
                isJump = true;
                PlaySoundAttack(jumpClip);
            }
        }

        #endregion

        #region Flash
        /// <summary>
        /// A flash is refused mid-combo, during an attack animation or a jump attack, and before
        /// the cooldown is over; accepting it resets the cooldown and snapshots the alive enemies
        /// for the dash damage.
        /// </summary>
        public void OnFlash()
        {
            if (!isAlive)
                return;
            if (isSkill1 || isSkill2 || isSkill3 || isSkill4)
                return;
            if (comboIndex > 0)
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            {
                return;
            }

            if (isJumpAttack)
            {
                return;
            }

            if (timeFlash >= timePerFlash)
            {
                isFlash = true;
                timeFlash = 0;
                PlaySoundAttack(flashClip);

                BattleManager.ins.OnFlash();
                listFlash = SpawnEnemyManager.ins.GetEnemyAlive();
            }
        }

        #endregion

        #region Attack1
        /// <summary>
        /// Switches to the melee weapon, then accepts at most one press per 0.1 seconds. In the air
        /// the press becomes a jump attack. On the ground each press advances the combo and sends
        /// the new step to the animator; with comboParams 4, presses give steps 1, 2, 3 and 4, and
        /// after 4 is sent the count wraps to 0.
        /// </summary>
        public virtual void OnDownAttack()
        {
            if (!isAlive)
                return;
            if (isFreeze)
            {
                return;
            }
            if (!isWeapon1)
            {
                isWeapon1 = true;
                anim.SetLayerWeight(1, 0);
            }
            {
                if (timeToAttack >= timePerAttack)
                {
                    timeToAttack = 0;
                    isDowButton = true;
                    if (isUpbutton)
                    {
                        isUpbutton = false;
                    }
                    if (!isGround)
                    {
                        JumpAttack();
                        return;
                    }
                    if (comboIndex < comboParams)
                    {
                        comboIndex++;
                        anim.SetInteger("AttackNumber", comboIndex);
                        resetTimer = 0f;
                        if (comboIndex == comboParams)
                        {
                            comboIndex = 0;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Starts the 0.25 second window that Update uses to reset the combo, and fires ResetCombo
        /// right away.
        /// </summary>
        public virtual void OnUpAttack()
        {
            if (isDowButton)
            {
                isUpbutton = true;
                isDowButton = false;
                timeToHoldAttack = 0;
                anim.SetTrigger("ResetCombo");
                timeEachAttack = Time.time;
            }

        }

        /// <summary>
        /// Advances the combo every 0.3 seconds of holding, but only between attack or skill
        /// animations. Unlike OnDownAttack it does not wrap, so at comboParams it stops advancing
        /// until something resets comboIndex to 0.
        /// </summary>
        public virtual void DownAttack()
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            {
                return;
            }
            if (isFreeze)
            {
                return;
            }
            timeToHoldAttack += Time.deltaTime;
            if (comboIndex < comboParams && timeToHoldAttack >= 0.3f)
            {
                comboIndex++;
                anim.SetInteger("AttackNumber", comboIndex);
                resetTimer = 0f;
                timeToHoldAttack = 0;

            }
        }
        #endregion

        #region TakeDamage
        /// <summary>
        /// Takes the damage.
        /// </summary>
        /// <param name="amount">Amount.</param>
        /// <param name="critical">If set to <c>true</c> critical.</param>
        public void TakeDamage(float amount, bool critical = false)
        {
            if (!isAlive)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                return;
            // Range with integers excludes 101, so the roll is 0 to 100: defMissNumber 10 dodges
            // on 0 to 9, 10 chances in 101.
            if (UnityEngine.Random.Range(0, 101) < defMissNumber)
            {
                CombatTextManager.ins.Show("Miss", 32, critical ? Color.red : Color.yellow, new Vector3(transform.position.x + Random.Range(-0.25f, 0.25f),
                transform.position.y + Random.Range(1.25f, 2f), 0f), CONSTANTS.TwoY, 0.75f);
                return;
            }

            // Removes the hit minus defence, clamped at 0: 100 with defNumber 0.15 removes 85. The
            // floating text still shows the unreduced amount.
            if (currenthitPoint > amount - amount * defNumber)
            {
                currenthitPoint -= amount - amount * defNumber;
            }
            else
            {
                currenthitPoint = 0f;
            }

            BattleManager.ins.BarHitPoint();
            // Falling to a fifth of max health, for example 240 of 1200, starts rage once.
            if (currenthitPoint <= maxhitPoint / 5f && !isRage20)
            {
                OnRage();
                isRage20 = true;
            }
            CombatTextManager.ins.ShowImageHero(Mathf.RoundToInt(amount), new Vector3(transform.position.x + Random.Range(-0.25f, 0.25f),
                transform.position.y + Random.Range(1.25f, 2f), 0f), CONSTANTS.TwoY, 0.75f);
            unitAnim.OnFlashRoutine();
            // The hit reaction only plays from an Idel-tagged state, so attacks and movement are
            // not interrupted by hits.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idel"))
            {
                anim.SetTrigger("BeHit");
            }
            animLight.AnimationState.SetAnimation(0, AnimationName, false);
            PlaySoundHit(hitClip);
            if (currenthitPoint <= 0f)
            {
                Die();
            }

        }



        #endregion

        #region OnRage

        /// <summary>
        /// Starts or restarts the 15 second rage window and shows the rage object.
        /// </summary>
        public  void OnRage()
        {
            timeRage = Time.timeSinceLevelLoad;
            isRage = true;

            if (rageObj != null)
            {
                rageObj.SetActive(true);
            }
        }

        /// <summary>
        /// A new call replaces the amount and restarts the 5 second window, so effects do not
        /// stack.
        /// </summary>
        public  void OnPostion(float amount)
        {
            timePostion = Time.timeSinceLevelLoad;
            isPostion = true;
            damagePostion = amount;
            timeEachPostion = 0;
            if (postionObj != null)
            {
                postionObj.SetActive(true);
            }
        }
        #endregion

        #region Freeze
        /// <summary>
        /// Refused during any skill. Freezing ends the combo and shows the freeze sprite; Update
        /// still advances timers and clamps position but skips everything else, and FixedUpdate
        /// stops, until OffFreeze.
        /// </summary>
        public void OnFreeze()
        {
            if (!isAlive)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                return;
            if (isSkill1 || isSkill1_2 || isSkill2 || isSkill3 || isSkill4)
                return;

            isFreeze = true;

            comboIndex = 0;
            anim.SetInteger("AttackNumber", comboIndex);
            timeToHoldAttack = 0.75f;
            freezeObj.sprite = CreateFreeze();
            freezeObj.gameObject.SetActive(true);
            BattleManager.ins.BeFreeze();
        }

        public void OffFreeze()
        {
            isFreeze = false;
            freezeObj.gameObject.SetActive(false);
        }


        /// <summary>
        /// Sets horizontal velocity to amount and hands control to physics for timeOnForce seconds;
        /// calling again during a push keeps the running timer.
        /// </summary>
        public void OnForce(float amount)
        {
            if (!isAlive)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                return;
            isForce = true;
            rigid.velocity = new Vector2(amount, rigid.velocity.y);
        }
        /// <summary>
        /// Loads the sprite from Resources on every freeze rather than caching it.
        /// </summary>
        private Sprite CreateFreeze()
        {
            return Resources.Load<Sprite>("Prefabs/Freeze/bang");
        }
        public bool IsFreeze()
        {
            return isFreeze;
        }


        #endregion

        #region Die
        /// <summary>
        /// Die this instance.
        /// </summary>
        public virtual void Die()
        {
            anim.SetLayerWeight(1, 0);
            // Slows shared animation speed to 0.2 through the BattleManager event; OnRevive sets
            // it back to 1.
            BattleManager.ins.SpeedAnimation.Invoke(0.2f);
            anim.SetFloat("Speed", 0);
            anim.SetTrigger("Dead");
            isAlive = false;
            // isDie lets the next Update finish the death animation handling, while isAlive false
            // stops all input and damage.
            isDie = true;
            PlaySoundHit(dieClip);
            Debug.Log("Test Die");
            if (rageObj != null)
            {
                rageObj.SetActive(false);
            }
            if (postionObj != null)
            {
                postionObj.SetActive(false);
            }
            if (freezeObj != null)
            {
                freezeObj.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Arena battles never revive; elsewhere BattleManager handles the revive offer until two
        /// revives are used.
        /// </summary>
        public void OnDeath()
        {
            if (countRevive > 1 || BattleManager.ins.typeManager == CONSTANTS.TypeManager.Arena)
            {
                ReallyDeath();
            }
            else
            {
                BattleManager.ins.OnRevive();
            }
        }

        /// <summary>
        /// A gold revive restores 30 percent of max health, the other path 50 percent: with 1200
        /// max that is 360 or 600. The hero stays inactive for one more second through WaitRevive
        /// while Appear plays.
        /// </summary>
        public void OnRevive(bool isGold)
        {
            BattleManager.ins.SpeedAnimation.Invoke(1f);
            anim.Play("Appear");
            if (isGold)
            {
                currenthitPoint = maxhitPoint * (0.3f + modifiedRevive / 100f);
            }

            else
            {
                currenthitPoint = maxhitPoint * (0.5f + modifiedRevive / 100f);
            }
            countRevive++;
            BattleManager.ins.BarHitPoint();
            StartCoroutine(WaitRevive());
            PlaySoundAttack(reviveClip);
            isDie = false;

        }

        IEnumerator WaitRevive()
        {
            yield return new WaitForSeconds(1);
            isAlive = true;
        }
        public void ReallyDeath()
        {
            BattleManager.ins.Lose();
        }
        #endregion

        public void SetSpeedAnimation(float speed)
        {
            // Looks the component up again, so it works even if called before Start has cached
            // unitAnim.
            unitAnim = GetComponentInChildren<UnitAnimation>();
            unitAnim.SetSpeedAnimation(speed);
        }


        /// <summary>
        /// Deals damage in two passes. First every alive enemy within 0.75 units of the hero is hit
        /// and remembered; then enemy-layer colliders in an x by y box at the sword are hit unless
        /// already hit in the first pass. A crit adds 40 percent, so 100 becomes 140. Only when the
        /// box finds no enemy is an AdsNative collider in the same box opened.
        /// </summary>
        public virtual void LauchAttack(float damage, float x, float y)
        {

            // multiKill counts the enemies killed by this one swing, and that count feeds
            // countKillOneHit.
            int multiKill = 0;
            List<UnitEnemyObject> listEnemyHit = new List<UnitEnemyObject>();
            var listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {

                if (Vector3.Distance(transform.position, listEnemy[i].transform.position) < 0.75f)
                {
                    var crit = IsCrit();
                    var hitDamage = crit ? damage + damage * 0.4f : damage;
                    if (listEnemy[i].TakeDamage(hitDamage, crit, enemyTakeDown.Contains(listEnemy[i]), false))
                    {
                        multiKill++;
                    }
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(listEnemy[i]);
                    listEnemyHit.Add(listEnemy[i]);
                }
            }

            var targets = Physics2D.OverlapBoxAll(SwordPostion, new Vector2(x, y), 0f, LayerMask.GetMask("Enemy"));
            if (targets.Length > 0)
            {

                foreach (var target in targets)
                {
                    bool alreadyHit = false;
                    for (int i = 0; i < listEnemyHit.Count; i++)
                    {
                        if (listEnemyHit[i] == target.GetComponent<UnitEnemyObject>())
                        {
                            alreadyHit = true;
                            break;
                        }
                    }
                    if (alreadyHit)
                    {
                        continue;
                    }
                    var enemy = target.GetComponent<UnitEnemyObject>();
                    var crit = IsCrit();
                    var hitDamage = crit ? damage + damage * 0.4f : damage;
                    if (enemy.TakeDamage(hitDamage, crit, enemyTakeDown.Contains(enemy), false))
                    {
                        multiKill++;
                    }
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(enemy);
                }

            }
            if (multiKill > countKillOneHit)
            {
                countKillOneHit = multiKill;
            }


            // Any enemy collider in the box means the swing was aimed at enemies, so the ads check
            // below is skipped.
            if (targets.Length > 0)
            {
                return;
            }

            var adsNative = Physics2D.OverlapBox(SwordPostion, new Vector2(x, y), 0f, LayerMask.GetMask("AdsNative"));
            if (adsNative != null)
            {
                adsNative.GetComponent<NativeAdsScript>().OnOpen();
            }


        }

        /// <summary>
        /// Hits every alive enemy within 2.75 units of a point two halfOneX ahead of the hero,
        /// using DamageCombo6 and a 40 percent crit bonus. It does not go through LauchAttack, so
        /// it does not update countKillOneHit.
        /// </summary>
        public void AttackCombo5()
        {
            CameraExtension.Shake(Camera.main, CameraShake.Types.LOW, CameraShake.TypesAxis.All);
            var listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            PlaySoundAttack(attackRange);
            for (int i = 0; i < listEnemy.Count; i++)
            {
                if (Vector3.Distance(transform.position + (isFacingRight ? (CONSTANTS.halfOneX * 2) : (-CONSTANTS.halfOneX * 2)), listEnemy[i].transform.position) < radiusCombo5Attack)
                {

                    var crit = IsCrit();
                    float Damage;
                    if (crit)
                    {
                        Damage = DamageCombo6 + DamageCombo6 * 0.4f;
                    }
                    else
                    {
                        Damage = DamageCombo6;
                    }

                    listEnemy[i].TakeDamage(Damage, crit, enemyTakeDown.Contains(listEnemy[i]), false);
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(listEnemy[i]);
                }
            }

        }

        /// <summary>
        /// Starts the 0.55 second window during which Update calls Combo8Hit every frame.
        /// </summary>
        public void OnCombo8()
        {
            isCombo8 = true;
            timeCombo8 = Time.time;
            PlaySoundAttack(attackClip[3]);
            Debug.Log("test combo 8");
        }

        /// <summary>
        /// Deals a quarter of weapon 1 damage to every enemy collider in a 0.5 by 1 box at the
        /// combo bone on every frame of the window, so the total depends on frame rate: at 60
        /// frames per second about 33 frames deal roughly 8 times weapon 1 damage to an enemy that
        /// stays inside.
        /// </summary>
        private void Combo8Hit()
        {

            var targets = Physics2D.OverlapBoxAll(Combo5Postion, new Vector2(0.5f, 1), 0f, LayerMask.GetMask("Enemy"));
            if (targets.Length > 0)
            {

                foreach (var target in targets)
                {

                    target.GetComponent<UnitEnemyObject>().TakeDamage(DamageWeapon1 / 4f, false, false, false);
                }

            }

            if (Time.time - timeCombo8 >= timeToCombo8)
            {
                isCombo8 = false;
            }
            Debug.Log("test combo  //////");
        }

        /// <summary>
        /// Landing slam: every alive enemy within 1 unit of a point halfOneX ahead takes a third of
        /// weapon 1 damage with no crit roll; the rage object hidden by JumpAttack is shown again
        /// if rage is still on.
        /// </summary>
        public void EndJumpAttack()
        {
            PlaySoundAttack(endJumpAttackClip);

            CameraExtension.Shake(Camera.main, CameraShake.Types.LOW, CameraShake.TypesAxis.All);

            var listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {
                if (Vector3.Distance(transform.position + (isFacingRight ? (CONSTANTS.halfOneX ) : (-CONSTANTS.halfOneX)), listEnemy[i].transform.position) < radiusEndJumpAttack)
                {

                    listEnemy[i].TakeDamage(DamageWeapon1 / 3f, false, enemyTakeDown.Contains(listEnemy[i]), false);
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(listEnemy[i]);
                }
            }
            if (isRage)
            {
                if (rageObj != null)
                {
                    rageObj.SetActive(true);
                }
            }
        }

        /// <summary>
        /// The melee hit methods differ only in damage source, box width and height, and sound: 1.5
        /// by 2 here, up to 7 by 2 for OnHitAttack4.
        /// </summary>
        public virtual void OnHitAttack()
        {
            LauchAttack(DamageWeapon1, 1.5f, 2f);
            PlaySoundAttack(attackClip[0]);
        }

        public virtual void OnHitAttack2_4()
        {
            LauchAttack(DamageWeapon1, 2f, 2.5f);
            PlaySoundAttack(attackClip[0]);
        }

        /// <summary>
        /// Widest regular swing, 5.5 by 2, at normal weapon 1 damage.
        /// </summary>
        public virtual void OnHitAttack5()
        {
            LauchAttack(DamageWeapon1, 5.5f, 2f);

            PlaySoundAttack(attackClip[2]);
        }

        /// <summary>
        /// Uses the 2 percent combo 4 bonus with a 7 by 2 box and plays no sound.
        /// </summary>
        public virtual void OnHitAttack4()
        {
            LauchAttack(DamageCombo4, 7f, 2f);
        }

        public virtual void OnHitAttack2()
        {
            LauchAttack(DamageWeapon1, 2.5f, 2.5f);
            PlaySoundAttack(attackClip[1]);
        }

        public void OnHitAttack2_10()
        {
            LauchAttack(DamageWeapon1, 2f, 2.5f);
            PlaySoundAttack(attackClip[4]);
        }

        /// <summary>
        /// Same box as OnHitAttack2_10 without the sound, for a second hit of the same move.
        /// </summary>
        public void OnHitAttack2_10_2()
        {
            LauchAttack(DamageWeapon1, 2f, 2.5f);
        }

        #region Skill1

        /// <summary>
        /// Needs the cooldown to be over and no skill animation playing, and is refused while
        /// jumping or flashing. Starting it switches to the melee weapon, resets the cooldown,
        /// freezes enemies through OnEffectSkill and stops the hero.
        /// </summary>
        public virtual void OnSkill1()
        {
            if (!isAlive)
                return;
            if (isFreeze)
            {
                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }

            if (timeSkill1 >= timetoSkill1)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    if (!isWeapon1)
                    {
                        isWeapon1 = true;
                        anim.SetLayerWeight(1, 0);
                    }
                    isSkill1 = true;
                    timeSkill1 = 0f;
                    BattleManager.ins.OnSkill1();
                    anim.SetTrigger("Skill1");
                    OnEffectSkill();
                    FixMoveWhenUseSkill();
                }
            }


        }

        /// <summary>
        /// Begins the damage phase: enemies and animation speed are released, and the tick counter
        /// is primed so the first hit lands at once.
        /// </summary>
        public virtual void OnMakeDamageSkill1()
        {
            PlaySoundAttack(skillClips[0]);
            OffEffectSkill();
            isSkill1_2 = true;
            _timeEachSkill1 = timeEachSkill1;
        }

        /// <summary>
        /// The hero can walk at 1.37 times run speed during the phase, for example 5 becomes 6.85.
        /// Every 0.25 seconds each alive enemy within 3.5 units horizontally and 1 unit vertically
        /// takes DamageSkill1, about 20 ticks over the 5 seconds.
        /// </summary>
        private void Skill1()
        {
            var listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            _timeEachSkill1 += Time.deltaTime;
            OnMove(joyStick.InputDirection.x);
            rigid.velocity = new Vector2(hMove * (runSpeed * 1.37f), rigid.velocity.y);
            if (_timeEachSkill1 >= timeEachSkill1)
            {
                for (int i = 0; i < listEnemy.Count; i++)
                {
                    if (Mathf.Abs(transform.position.x - listEnemy[i].transform.position.x) < radiusSkill1)
                    {
                        if (Mathf.Abs(transform.position.y - listEnemy[i].transform.position.y) < 1f)
                        {
                            listEnemy[i].TakeDamage(DamageSkill1, false, false, false);
                        }
                    }
                }
                _timeEachSkill1 = 0f;
            }

        }
        #endregion

        #region Skill2

        /// <summary>
        /// Same gates and start-up as skill 1, plus the unlock tier of at least 2.
        /// </summary>
        public virtual void OnSkill2()
        {
            if (!isAlive)
                return;
            if (isFreeze)
            {
                return;
            }
            if (numberSkillUnlock < 2)
            {
                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }
            if (timeSkill2 >= timetoSkill2)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    if (!isWeapon1)
                    {
                        isWeapon1 = true;
                        anim.SetLayerWeight(1, 0);
                    }
                    isSkill2 = true;
                    timeSkill2 = 0f;
                    BattleManager.ins.OnSkill2();
                    FixMoveWhenUseSkill();
                    anim.SetTrigger("Skill2");
                    OnEffectSkill();
                }
            }


        }

        /// <summary>
        /// Hands facing and damage to the skill 2 component, ends the skill state and releases
        /// enemies and animation speed.
        /// </summary>
        public virtual void TurnOnSkill2()
        {
            PlaySoundAttack(skillClips[1]);
            skill2.SetAnim(isFacingRight, DamageSkill2);
            isSkill2 = false;
            OffEffectSkill();
        }


        /// <summary>
        /// Ends skill 2 without dealing damage or releasing the skill effect.
        /// </summary>
        public virtual void TurnOffSkill2()
        {
            isSkill2 = false;
        }

        void Skill2()
        {

        }
        #endregion

        #region Skill3

        /// <summary>
        /// Same gates as the other skills with unlock tier 3; the skill sound plays at start rather
        /// than on impact.
        /// </summary>
        public virtual void OnSkill3()
        {
            if (!isAlive)
                return;
            if (isFreeze)
            {
                return;
            }
            Debug.Log(numberSkillUnlock);

            if (numberSkillUnlock < 3)
            {
                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }

            if (timeSkill3 >= timetoSkill3)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    if (!isWeapon1)
                    {
                        isWeapon1 = true;
                        anim.SetLayerWeight(1, 0);
                    }
                    isSkill3 = true;
                    timeSkill3 = 0f;

                    anim.SetTrigger("Skill3");
                    BattleManager.ins.OnSkill3();
                    PlaySoundAttack(skillClips[2]);
                    FixMoveWhenUseSkill();
                    OnEffectSkill();
                    Debug.Log("test Skill 3 ");
                }
            }


        }

        /// <summary>
        /// Releases the skill effect first, then hits every alive enemy within 6 units with
        /// DamageSkill3 and no crit roll.
        /// </summary>
        public virtual void MakeDamageSkill3()
        {
            OffEffectSkill();
            var listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {
                if (Vector3.Distance(transform.position, listEnemy[i].transform.position) < radiusSkill3)
                {
                    listEnemy[i].TakeDamage(DamageSkill3, false, false, false);
                }
            }
            if (skill3 != null)
            {
                skill3.AnimationState.SetAnimation(0, "War_Skill_03", false);
            }
            isSkill3 = false;
        }



        #endregion

        #region Skill4
        /// <summary>
        /// Same gates with unlock tier 4; the longest cooldown, 120 seconds before reductions.
        /// </summary>
        public virtual void OnSkill4()
        {
            if (!isAlive)
                return;
            if (isFreeze)
            {
                return;
            }
            if (numberSkillUnlock < 4)
            {
                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }
            if (timeSkill4 >= timetoSkill4)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    if (!isWeapon1)
                    {
                        isWeapon1 = true;
                        anim.SetLayerWeight(1, 0);
                    }
                    isSkill4 = true;
                    timeSkill4 = 0f;
                    anim.SetTrigger("Skill4");
                    BattleManager.ins.OnSkill4();
                    FixMoveWhenUseSkill();
                    OnEffectSkill();
                    PlaySoundAttack(skillClips[3]);
                }
            }

        }

        /// <summary>
        /// Releases the skill effect, asks BattleManager to change form and disables this hero by
        /// clearing isAlive.
        /// </summary>
        public void MakeSkill4()
        {
            OffEffectSkill();
            BattleManager.ins.WhenChangeDemon();
            isAlive = false;
            isSkill4 = false;
        }



        #endregion

        /// <summary>
        /// Stops the walk animation and all motion so the skill starts from a standstill.
        /// </summary>
        public void FixMoveWhenUseSkill()
        {
            anim.SetFloat("Speed", 0);
            rigid.velocity = Vector2.zero;
            hMove = 0;
        }
        #region Shooting

        #region Control Shootting

        /// <summary>
        /// Switches to the gun layer even when out of ammo. In the air it starts a jump attack. On
        /// the ground, in the War_Jump_Gun state it fires Shotting1 directly; otherwise it sets
        /// IsShoot for the animator once the shot interval has passed. isShoot stays true until
        /// OnUpAttack2.
        /// </summary>
        public virtual void OnDownAttack2()
        {
            if (!isAlive)
                return;
            if (isFreeze)
            {
                return;
            }
            if (isJumpAttack)
            {
                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
            {
                return;
            }


            if (isWeapon1)
            {
                isWeapon1 = false;
                anim.SetLayerWeight(1, 1);
            }


            if (currentBullet <= 0)
            {
                return;
            }
            if (!isGround)
            {
                JumpAttack();
                return;
            }
            if (!isShoot)
            {
                if (anim.GetCurrentAnimatorStateInfo(1).IsName("War_Jump_Gun"))
                {
                    if (timeShot >= timeBetweenBullets)
                    {
                        Shotting1();
                        isShoot = true;
                        timeShot = 0;
                        Debug.Log("Jump shoot");
                        return;
                    }

                }

            }
            if (!isShoot)
            {

                if (timeShot >= timeBetweenBullets)

                {
                    isShoot = true;
                    anim.SetBool("IsShoot", isShoot);
                    timeShot = 0;
                }
            }
        }



        /// <summary>
        /// Releasing the fire button clears IsShoot so the shooting animation stops.
        /// </summary>
        public virtual void OnUpAttack2()
        {
            if (isShoot)
            {
                isShoot = false;
                anim.SetBool("IsShoot", isShoot);
            }

        }

        #endregion

        /// <summary>
        /// Aims from the first shot bone toward posFireShoot; Atan2 gives radians converted to
        /// degrees, so a direction of (1, 1) gives 45 degrees. The projectile and effect get that
        /// rotation.
        /// </summary>
        public void TestJumpShoot()
        {
            Vector2 direction = posFireShoot.position - Shoot1Postion;
            Quaternion rot = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI, Vector3.forward);
            CreateShootInJump(direction, posFireShoot.position, rot, true);
            CreateEffectShoot(posFireShoot.position, rot);
        }
        /// <summary>
        /// Consumes one bullet, plays the muzzle effect at the first bone, moved back by halfOneX
        /// when facing left, and fires horizontally in the facing direction.
        /// </summary>
        public void Shotting1()
        {


            if (currentBullet <= 0)
            {
                return;
            }
            currentBullet--;


            BattleManager.ins.SubBullet(currentBullet);


            effectShoot1.AnimationState.SetAnimation(0, "animation", false);
            effectShoot1.transform.parent.position = isFacingRight ? Shoot1Postion : Shoot1Postion - CONSTANTS.halfOneX;
            CreateShootProjectile(true, isFacingRight ? Vector2.right : Vector2.left);
        }

        /// <summary>
        /// Same as Shotting1 for the second shot bone and effect.
        /// </summary>
        public void Shotting2()
        {

            if (currentBullet <= 0)
            {
                return;
            }

            
            currentBullet--;
            BattleManager.ins.SubBullet(currentBullet);

            effectShoot2.AnimationState.SetAnimation(0, "animation", false);
            effectShoot2.transform.parent.position = isFacingRight ? Shoot2Postion : Shoot2Postion - CONSTANTS.halfOneX;
            CreateShootProjectile(false, isFacingRight ? Vector2.right : Vector2.left);

        }


        #region CreateShootProjectile

        /// <summary>
        /// Damage is rage-boosted weapon 2 damage plus 40 percent on a weapon 2 crit. The
        /// projectile gets a force of 180 along the direction and is then placed at the chosen
        /// bone.
        /// </summary>
        private void CreateShootProjectile(bool isPos1, Vector3 dic)
        {

            var shoptPointer = BattleManager.ins.CreateProjectile("ShotGun");
            var crit = IsCrit2();
            float Damage;
            if (crit)
            {
                Damage = totalDamageWeapon2 + totalDamageWeapon2 * 0.4f;
            }
            else
            {
                Damage = totalDamageWeapon2;
            }
            shoptPointer.GetComponent<ShotProjectileObject>().LauchProjectile(dic, isFacingRight , Damage, crit);
            shoptPointer.GetComponent<Rigidbody2D>().AddForce(dic * 180f);
            shoptPointer.transform.position = isPos1 ? Shoot1Postion : Shoot2Postion;
            PlaySoundAttack(shootClip);
        }

        /// <summary>
        /// Like CreateShootProjectile but with the given position and rotation, a force of 250 and
        /// no sound; the direction is not normalized, so the force scales with the aim vector's
        /// length.
        /// </summary>
        private void CreateShootInJump(Vector3 dic, Vector3 pos, Quaternion rotation, bool isRight)
        {
            var shoptPointer = BattleManager.ins.CreateProjectile("ShotGun");
            var crit = IsCrit2();
            float Damage;
            if (crit)
            {
                Damage = totalDamageWeapon2 + totalDamageWeapon2 * 0.4f;
            }
            else
            {
                Damage = totalDamageWeapon2;
            }
            shoptPointer.GetComponent<ShotProjectileObject>().LauchProjectile(dic, isRight, Damage, crit);
            shoptPointer.GetComponent<Rigidbody2D>().AddForce(dic * 250f);
            shoptPointer.transform.position =pos;
            shoptPointer.transform.rotation = rotation;

        }

        /// <summary>
        /// Places a gun effect from BattleManager at the muzzle with the aim rotation and parents
        /// it under BattleManager.
        /// </summary>
        private void CreateEffectShoot(Vector3 pos, Quaternion rot)
        {
            var shoptPointer = BattleManager.ins.CreateVFX("EffectGun");
            shoptPointer.GetComponent<EffectHitScripts>().LauchEffect();
            shoptPointer.transform.position = pos;
            shoptPointer.transform.rotation = rot;
            shoptPointer.transform.SetParent(BattleManager.ins.transform);
        }

        #endregion

        #endregion

        /// <summary>
        /// Sets the stats.
        /// </summary>
        /// <param name="hitpoint">Hit point.</param>
        /// <param name="maxhitPoint">Hit point max.</param>
        public void SetStats(float hitpoint, float maxhitPoint)
        {
            currenthitPoint = hitpoint;
            this.maxhitPoint = maxhitPoint;
        }
        /// <summary>
        /// Null clips are skipped; PlayOneShot lets overlapping clips play on the same source.
        /// </summary>
        public void PlaySoundAttack(AudioClip clip)
        {
            if (clip != null)
                audioSourceAttack.PlayOneShot(clip);
        }
        public void PlaySoundHit(AudioClip clip)
        {
            if (clip != null)
                audioSourceHit.PlayOneShot(clip);
        }

        /// <summary>
        /// On effect skill set local Time.scale =0f. When Local ==0 Atk,Move it die only anim SKill be not stop,During skill playing anim =1
        /// Enemies be Can't Work. 
        /// </summary>
        protected void OnEffectSkill()
        {
            BattleManager.ins.SpeedAnimation.Invoke(0f);
            anim.speed = 1;
            var listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {
                // Only enemies alive at this moment are stopped; the flag is set per enemy from
                // this snapshot.
                listEnemy[i].isCanDo = false;
            }
            BattleManager.ins.OpenEffectSkill();
        }

        /// <summary>
        /// When end skill Local Time.scale=1and Enemy also continue work. Or when skill don't done, 
        /// </summary>
        protected void OffEffectSkill()
        {
            // Also called from LauchHero, so every battle starts with animation speed 1 and all
            // alive enemies able to act.
            BattleManager.ins.SpeedAnimation.Invoke(1f);
            var listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {
                listEnemy[i].isCanDo = true;
            }
            BattleManager.ins.OffEffectSkill();
        }


        public void BeAttackByE7()
        {

        }



        /// <summary>
        /// Adds experience and levels up at most once per call, even when the gain would cover
        /// several levels.
        /// </summary>
        public void AddExp(int exp)
        {
            currentExp += exp;
            // Extra experience is lost when the hero levels up. With 90/100 and a gain of 30, the
            // next level starts at 0, not 20. The last rank keeps the last bound.
            if (currentExp >= maxExp)
            {
                currentExp = 0;
                level++;
                maxExp = CONSTANTS.ExpLevel[Mathf.Min(level, CONSTANTS.ExpLevel.Length) - 1];
                BattleManager.ins.BarExpFristTime();
            }
        }

        /// <summary>
        /// Heals a percentage of max health, boosted by valueSkill[14], capped at max: health 10
        /// with 5 from the skill on 1200 max heals 180. Ignored while the hero is inactive.
        /// </summary>
        public virtual void AddHealth(int health)
        {
            if (isAlive)
            {
                currenthitPoint = currenthitPoint + maxhitPoint * ((health + valueSkill[14]) / 100f);
                if (currenthitPoint >= maxhitPoint)
                {
                    currenthitPoint = maxhitPoint;
                }
                BattleManager.ins.BarHitPoint();
            }
        }

        public bool IsCrit()
        {
            // && binds tighter than ||, so the roll alone or the combo rule gives a crit. With
            // numberComboToCrit 5, combo counts 5, 10, 15 are crits, while 0 is excluded by the
            // second check.
            if (UnityEngine.Random.Range(1f, 100f) <= ispercentCrit1 || BattleManager.ins.comboEnemy % numberComboToCrit == 0 && BattleManager.ins.comboEnemy >= numberComboToCrit)
            {
                return true;
            }
            return false;
        }

        public bool IsCrit2()
        {

            // Same rule for the gun, with the combo interval fixed at 10 regardless of boosters.
            if (UnityEngine.Random.Range(1f, 100f) <= ispercentCrit2 || BattleManager.ins.comboEnemy % 10 == 0 && BattleManager.ins.comboEnemy >= 10)
            {
                return true;
            }
            return false;
        }



        public virtual void RandomCombo()
        {
            // Integer Range excludes the upper bound, so comboNumber is 1, 2 or 3; pattern 1 is an
            // 8-step combo, the other two are 4 steps.
            comboNumber = Random.Range(1, 4);

            if (comboNumber == 1)
            {
                comboParams = 8;
            }
            else if (comboNumber == 2)
            {
                comboParams = 4;
            }
            else
                comboParams = 4;
            anim.SetInteger("ComboNumber", comboNumber);

            Debug.Log(comboNumber + "////");
        }

        /// <summary>
        /// Shows rank-up text slightly above the hero at a random offset and plays the rank-up
        /// sound on the hit source.
        /// </summary>
        protected void SpawnRankUp()
        {
            CombatTextManager.ins.ShowRankUp(new Vector3(transform.position.x + Random.Range(-0.25f, 0.25f),
                    transform.position.y + Random.Range(1.25f, 2f), 0f), CONSTANTS.TwoY, 2f);
            PlaySoundHit(rankUpClip);
        }

        /// <summary>
        /// Plays the win animation, disables the hero and stops any attack sound still playing.
        /// </summary>
        public void Win()
        {
            anim.SetTrigger("Win");
            isAlive = false;
            audioSourceAttack.Stop();
            Debug.Log("Hero Win");
        }

        #region FuncDemon2
        /// <summary>
        /// Empty in this class; being virtual, a subclass can supply these attack and skill steps.
        /// </summary>
        public virtual void AttackCombo3Demon()
        {

        }

        public virtual void Skill1Demon()
        {

        }

        public virtual void Skill2Demon()
        {

        }

        public virtual void Skill3Demon()
        {

        }

        /// <summary>
        /// Empty here; a subclass can override it to react when the active hero changes.
        /// </summary>
        public virtual void WhenChangeHero()
        {

        }

        #endregion
    }
}
