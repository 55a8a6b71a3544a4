/*
 * Drives a two-phase boss. In phase one it chases the hero and melees. A swing that lands, or
 * failing that the second swing, starts Step2: the boss hides, reappears near the hero inside the
 * hero's gate span and fires 2 or 3 Attack2 volleys; two volley hits end in a charge (Attack_Run).
 * When a hit leaves health below half, TakeDamage triggers State2, and PullOn then hands the
 * animator to layer 1, stops all coroutines and latches IsRage. In phase two a landed swing runs
 * Step3 and then CreateProjectile, an 11-shot laser volley that ends in a charge or a teleport
 * onto the hero, while isAttack2 and isAttack2Rage keep MoveAndAttack idle during these sequences.
 */
using BRITEVEX.Contans;
using BRITEVEX.DB;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class B20Enemy : UnitEnemyObject
    {
        [SerializeField] AudioClip[] clipRunAttack;
        [SerializeField] AudioClip clipSkillAttack;
        [SerializeField] AudioClip attackLazer;
        /// <summary>
        /// Per-level stat rows; LauchEnemy reads row lv - 1, so the 1-based level from CalcuLevel
        /// must not exceed the array length.
        /// </summary>
        [SerializeField] B20DB[] dblv;

        IEnumerator coroutine;

        float timeRunAttack = 0f;

        string nameWeapon;
        float damage2;
        float speedAttack2;
        float damage3;
        float damage4;
        float speedLazer;
        /// <summary>
        /// isAttack2 is true while a Step2 sequence runs and makes phase-one MoveAndAttack return
        /// early; the end of Step2 or a second hit in the parameterless ProjectOnHit clears it.
        /// </summary>
        bool isAttack2;
        bool isAttack2Rage;
        /// <summary>
        /// countStep1 counts phase-one swing events since the last Step2, and countStep2 counts
        /// Step2 projectile hits since the last charge; both go back to 0 when they reach 2.
        /// </summary>
        int countStep1;
        int countStep2;
        /// <summary>
        /// IsRage is the latched phase flag, set only in PullOn, while isRage below is recomputed
        /// from health on every read; TakeDamage triggers State2 while health is below half but
        /// IsRage is still false.
        /// </summary>
        bool IsRage;
        float timeAttackRun = 0f;
        bool isLaserHit;

        /// <summary>
        /// True while current health is below half of hitPoint, e.g. 400 of 1000 gives 0.4.
        /// </summary>
        bool isRage
        {
            get
            {
                return currentHitPoint / hitPoint < 0.5f;
            }
        }

        /// <summary>
        /// Each damage getter adds 20% while the health-based isRage holds, so a base of 50 becomes
        /// 60.
        /// </summary>
        float Damage1
        {
            get
            {
                if (isRage)
                {
                    return damage + damage * 0.2f;
                }

                return damage;
            }
        }

        float Damage2
        {
            get
            {
                if (isRage)
                {
                    return damage2 + damage2 * 0.2f;
                }

                return damage2;
            }
        }

        float Damage3
        {
            get
            {
                if (isRage)
                {
                    return damage3 + damage3 * 0.2f;
                }

                return damage3;
            }
        }

        float Damage4
        {
            get
            {
                if (isRage)
                {
                    return damage4 + damage4 * 0.2f;
                }

                return damage4;
            }
        }

        /// <summary>
        /// Adds 5% in rage, so 4 becomes 4.2; only the charge reads this, while Move uses the plain
        /// runSpeed.
        /// </summary>
        float RunSpeed
        {
            get
            {
                if (isRage)
                {
                    return runSpeed + runSpeed * 0.05f;
                }

                return runSpeed;
            }
        }

        public override void LauchEnemy(int level, CONSTANTS.Difficulty diff, bool isSpawnHealth, Vector3 pos)
        {
            // Speeds go through Extensions.MoveSpeed, while damages and health are copied as
            // stored in the row.
            int lv = CalcuLevel(level, diff);

            hitPoint = dblv[lv - 1].health;
            runSpeed = Extensions.MoveSpeed(dblv[lv - 1].moveSpeed);
            damage = dblv[lv - 1].damage1;
            damage2 = dblv[lv - 1].damage2;
            speedAttack2 = Extensions.MoveSpeed(dblv[lv - 1].speedAttackFar);
            // Here attackPersecond takes timeperAttackFar unchanged, so the cooldown test 1f /
            // attackPersecond gives 2 s for a value of 0.5.
            attackPersecond = dblv[lv - 1].timeperAttackFar;
            damage3 = dblv[lv - 1].damage3;
            damage4 = dblv[lv - 1].damage4;
            speedLazer = Extensions.MoveSpeed(dblv[lv - 1].speedLaser);

            base.LauchEnemy(lv, diff, isSpawnHealth, pos);

            ShowBarHitPoint();

            // Keeps a Step2 handle so ProjectOnHit can stop it; OnHitAttack points it at each Step2
            // it starts.
            coroutine = Step2();
        }

        /// <summary>
        /// Closes the x gap only while it is at least AttackRange - 1.25, so the boss stops a
        /// little inside attack range and keeps its own y; it is held still only when both animator
        /// layers are in Attack-tagged states.
        /// </summary>
        public override void Move()
        {
            float distance = heroPlayer.transform.position.x - transform.position.x;

            float _speed = runSpeed * Time.deltaTime;

            if (Mathf.Abs(distance) >= AttackRange - 1.25f)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || !anim.GetCurrentAnimatorStateInfo(1).IsTag("Attack"))
                {
                    transform.position = Vector2.MoveTowards(transform.position, new Vector2(heroPlayer.transform.position.x, transform.position.y), _speed);
                    anim.SetFloat("Move", Mathf.Abs(distance));
                }
            }
        }

        public override void MoveAndAttack()
        {
            _distance = heroPlayer.transform.position.x - transform.position.x;

            float distanceVer = Mathf.Abs(transform.position.y - heroPlayer.transform.position.y);

            #region Phase 1

            // The branch follows the latched IsRage, not health, so phase-one behavior continues
            // between the State2 trigger and PullOn.
            if (!IsRage)
            {
                // During the ChangeState2 transition the boss neither moves nor attacks.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("ChangeState2"))
                {
                    return;
                }

                if (isAttack2)
                {
                    return;
                }

                // While the charge animation plays, the boss runs toward the hero at RunSpeed + 1
                // (e.g. 4 + 1 = 5 units/s). Within AttackRange - 1.5 it deals Damage3 and sets
                // DoneAttackRun to leave the charge, and the return keeps the normal range logic
                // out of that frame.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack_Run"))
                {
                    timeAttackRun += Time.deltaTime;

                    float speed = (RunSpeed + 1f) * Time.deltaTime;

                    float distance = heroPlayer.transform.position.x - transform.position.x;

                    if (Mathf.Abs(distance) > AttackRange - 1.5f)
                    {
                        transform.position = Vector2.MoveTowards(transform.position, new Vector2(heroPlayer.transform.position.x, transform.position.y), speed);
                    }
                    else
                    {
                        heroPlayer.TakeDamage(Damage3);

                        anim.SetTrigger("DoneAttackRun");
                    }

                    return;
                }

                if (Mathf.Abs(_distance) <= AttackRange)
                {
                    // An attack needs the x gap within AttackRange, a vertical gap of at most 0.5
                    // for land enemies (fly enemies skip that test) and timeToAttack past the
                    // cooldown; otherwise Move is zeroed so the boss idles in place.
                    if (((type == CONSTANTS.EnemyType.Land && distanceVer <= 0.5f) || (type == CONSTANTS.EnemyType.Fly)) && timeToAttack >= 1f / attackPersecond)
                    {
                        if (audioSource.isPlaying)
                        {
                            audioSource.Stop();
                        }

                        DoAttack();
                    }
                    else
                    {
                        anim.SetFloat("Move", 0f);
                    }
                }
                else
                {
                    // Out of range it chases and keeps the looping movement sound playing.
                    Move();

                    if (!audioSource.isPlaying)
                    {
                        audioSource.Play();
                    }
                }
            }
            #endregion

            #region Phase 2
            else
            {
                // Phase 2 waits while the Step3 and laser sequence runs; isAttack2Rage is cleared
                // when the volley ends in a charge or the boss reappears.
                if (isAttack2Rage)
                    return;

                // Same charge as in phase one, but read from animator layer 1, which PullOn leaves
                // as the only weighted layer.
                if (anim.GetCurrentAnimatorStateInfo(1).IsName("Attack_Run"))
                {
                    timeAttackRun += Time.deltaTime;

                    float speed = (RunSpeed+ 1f) * Time.deltaTime;

                    float distance = heroPlayer.transform.position.x - transform.position.x;

                    if (Mathf.Abs(distance) > AttackRange - 1.5f)
                    {
                        transform.position = Vector2.MoveTowards(transform.position, new Vector2(heroPlayer.transform.position.x, transform.position.y), speed);
                    }
                    else
                    {
                        heroPlayer.TakeDamage(Damage3);

                        anim.SetTrigger("DoneAttackRun");
                    }

                    return;
                }

                // normally attack
                if (Mathf.Abs(_distance) <= AttackRange)
                {
                    if (((type == CONSTANTS.EnemyType.Land && distanceVer <= 0.5f) || (type == CONSTANTS.EnemyType.Fly)) && timeToAttack >= 1f / attackPersecond)
                    {
                        // Phase two attacks through AttackRage instead of DoAttack, and its chase
                        // starts no movement sound.
                        AttackRage();
                    }
                    else
                    {
                        anim.SetFloat("Move", 0f);
                    }
                }
                else
                {
                    Move();
                }
            }
            #endregion
        }
        /// <summary>
        /// Does nothing while layer 1 is already in an Attack-tagged state, so a running attack is
        /// not retriggered; resetting timeToAttack restarts the cooldown.
        /// </summary>
        void AttackRage()
        {
            if (anim.GetCurrentAnimatorStateInfo(1).IsTag("Attack")) return;

            anim.SetTrigger("AttackRage");
            timeToAttack = 0f;
        }

        public override void OnHitAttack()
        {
            if (heroPlayer == null)
            {
                return;
            }
            // Reach here uses the full distance plus 0.25, not the x-only gap that MoveAndAttack
            // tests, so a hero who has stepped away before the hit frame is missed.
            float distance = Vector3.Distance(transform.position, heroPlayer.transform.position);
            float distanceVer = Mathf.Abs(transform.position.y - heroPlayer.transform.position.y);

            if (!IsRage)
            {
                // Every phase-one swing event counts. A swing that connects starts Step2 at once;
                // otherwise the second swing starts it anyway (miss gives 1, miss gives 2, Step2
                // starts and the count returns to 0).
                countStep1++;

                if (distance <= AttackRange + 0.25f)
                {
                    if ((type == CONSTANTS.EnemyType.Land && distanceVer <= 0.5f) || (type == CONSTANTS.EnemyType.Fly))
                    {
                        // hit
                        heroPlayer.TakeDamage(damage);

                        // attack
                        isAttack2 = true;
                        countStep1 = 0;

                        StartCoroutine(coroutine = Step2());
                        // This return also skips the attack sound at the end of the method.
                        return;
                    }
                }

                if (countStep1 == 2)
                {
                    isAttack2 = true;
                    countStep1 = 0;

                    StartCoroutine(coroutine = Step2());
                }
            }
            else
            {
                // In phase two only a connecting swing leads to Step3, and isAttack2Rage then
                // holds MoveAndAttack off until CreateProjectile finishes.
                if (distance <= AttackRange + 0.25f)
                {
                    if ((type == CONSTANTS.EnemyType.Land && distanceVer <= 0.5f) || (type == CONSTANTS.EnemyType.Fly))
                    {
                        // hit
                        heroPlayer.TakeDamage(damage);

                        // attack
                        StartCoroutine(Step3());
                        isAttack2Rage = true;
                    }
                }
            }

            PlaySound(attackClip);
        }

        /// <summary>
        /// Hides, waits 1.5 s, then moves the boss along x from its own position, inside whichever
        /// of the three gate spans holds the hero. Random.Range(3, 5) on ints yields 3 or 4. Facing
        /// left, the boss moves right by that amount, clamped 0.5 inside the span's right edge (x
        /// 10 + 4 = 14 with a right edge of 12 becomes 11.5); facing right, it moves left and is
        /// clamped 0.5 inside the left edge. If the hero is in none of the spans, _pos stays 0 and
        /// the boss is placed at x 0.
        /// </summary>
        IEnumerator Step2()
        {
            // In rage this waits one frame and then runs the same sequence.
            if (IsRage) yield return null;

            anim.SetTrigger("Hide");

            yield return new WaitForSeconds(1.5f);

            float pos = heroPlayer.transform.position.x;

            float _pos = 0f;
            float distance = Random.Range(3, 5);
            if (pos > CONSTANTS.gate1_1.x && pos < CONSTANTS.gate1_2.x)
            {
                if (!isFacingRight)
                {
                    _pos = this.transform.position.x + distance;
                    if (_pos > CONSTANTS.gate1_2.x - 0.5f)
                    {
                        _pos = CONSTANTS.gate1_2.x - 0.5f;
                    }
                }
                else
                {
                    _pos = this.transform.position.x - distance;
                    if (_pos < CONSTANTS.gate1_1.x + 0.5f)
                    {
                        _pos = CONSTANTS.gate1_1.x  + 0.5f;
                    }
                }
            }
            else if (pos > CONSTANTS.gate2_1.x && pos < CONSTANTS.gate2_2.x)
            {
                if (!isFacingRight)
                {
                    _pos = this.transform.position.x + distance;
                    if (_pos > CONSTANTS.gate2_2.x - 0.5f)
                    {
                        _pos = CONSTANTS.gate2_2.x - 0.5f;
                    }
                }
                else
                {
                    _pos = this.transform.position.x - distance;
                    if (_pos < CONSTANTS.gate2_1.x + 0.5f)
                    {
                        _pos = CONSTANTS.gate2_1.x + 0.5f;
                    }
                }
            }
            else if (pos > CONSTANTS.gate3_1.x && pos < CONSTANTS.gate3_2.x)
            {
                if (!isFacingRight)
                {
                    _pos = this.transform.position.x + distance;
                    if (_pos > CONSTANTS.gate3_2.x - 0.5f)
                    {
                        _pos = CONSTANTS.gate3_2.x - 0.5f;
                    }
                }
                else
                {
                    // In the third span the leftward move is a fixed 5 units rather than the
                    // random distance.
                    _pos = this.transform.position.x - 5f;
                    if (_pos < CONSTANTS.gate3_1.x + 0.5f)
                    {
                        _pos = CONSTANTS.gate3_1.x + 0.5f;
                    }
                }
            }

            transform.position = new Vector3(_pos, transform.position.y, transform.position.z);

            anim.SetTrigger("Appear");

            // Random.Range(2, 4) gives 2 or 3 Attack2 triggers, one second apart; isAttack2 is
            // cleared after the last one unless a second projectile hit stops this coroutine
            // first.
            int number = Random.Range(2, 4);
            int count = 0;

            while (count < number)
            {
                count++;

                anim.SetTrigger("Attack2");

                yield return new WaitForSeconds(1f);
            }

            isAttack2 = false;

            yield return null;
        }

        /// <summary>
        /// Repeats the repositioning of Step2 with Hide2, then sets a single Attack2Rage trigger
        /// 0.5 s after Appear; it leaves isAttack2Rage set, and CreateProjectile clears it.
        /// </summary>
        IEnumerator Step3()
        {
            anim.SetTrigger("Hide2");

            yield return new WaitForSeconds(1.5f);

            float pos = heroPlayer.transform.position.x;

            float _pos = 0f;
            float distance = Random.Range(3, 5);
            if (pos > CONSTANTS.gate1_1.x && pos < CONSTANTS.gate1_2.x)
            {
                if (!isFacingRight)
                {
                    _pos = this.transform.position.x + distance;
                    if (_pos > CONSTANTS.gate1_2.x - 0.5f)
                    {
                        _pos = CONSTANTS.gate1_2.x - 0.5f;
                    }
                }
                else
                {
                    _pos = this.transform.position.x - distance;
                    if (_pos < CONSTANTS.gate1_1.x + 0.5f)
                    {
                        _pos = CONSTANTS.gate1_1.x + 0.5f;
                    }
                }
            }
            else if (pos > CONSTANTS.gate2_1.x && pos < CONSTANTS.gate2_2.x)
            {
                if (!isFacingRight)
                {
                    _pos = this.transform.position.x + distance;
                    if (_pos > CONSTANTS.gate2_2.x - 0.5f)
                    {
                        _pos = CONSTANTS.gate2_2.x - 0.5f;
                    }
                }
                else
                {
                    _pos = this.transform.position.x - distance;
                    if (_pos < CONSTANTS.gate2_1.x + 0.5f)
                    {
                        _pos = CONSTANTS.gate2_1.x + 0.5f;
                    }
                }
            }
            else if (pos > CONSTANTS.gate3_1.x && pos < CONSTANTS.gate3_2.x)
            {
                if (!isFacingRight)
                {
                    _pos = this.transform.position.x + distance;
                    if (_pos > CONSTANTS.gate3_2.x - 0.5f)
                    {
                        _pos = CONSTANTS.gate3_2.x - 0.5f;
                    }
                }
                else
                {
                    _pos = this.transform.position.x - 5f;
                    if (_pos < CONSTANTS.gate3_1.x + 0.5f)
                    {
                        _pos = CONSTANTS.gate3_1.x + 0.5f;
                    }
                }
            }

            transform.position = new Vector3(_pos, transform.position.y, transform.position.z);

            anim.SetTrigger("Appear");

            yield return new WaitForSeconds(0.5f);

            anim.SetTrigger("Attack2Rage");

            yield return null;
        }

        /// <summary>
        /// The wave skill fires only in phase one. The VFX is mirrored with scale SubOne when
        /// facing right, parented under BattleManager, launched with the unscaled damage2 and
        /// speedAttack2, and removed after 3 s.
        /// </summary>
        public override void OnSkill()
        {
            if (heroPlayer == null)
            {
                return;
            }
            if (IsRage)
            {
                return;
            }

            PlaySound2(clipSkillAttack);

            GameObject barrier = BattleManager.ins.CreateVFX("VFXAttack2B20");
            barrier.transform.position = BoneAttack2B20;
            barrier.transform.localScale = isFacingRight ? CONSTANTS.SubOne : CONSTANTS.One;
            barrier.transform.SetParent(BattleManager.ins.transform);
            barrier.GetComponent<VFXAttack2B20>().LauchAttack(damage2, speedAttack2, isFacingRight, ProjectOnHit);
            barrier.GetComponent<VFXObject>().AutoDestroyAfter(3f);
        }

        /// <summary>
        /// Starts the laser volley; when CreateProjectile ends, it decides how isAttack2Rage is
        /// cleared.
        /// </summary>
        public override void OnAttack2RageB20()
        {
            if (heroPlayer == null)
            {
                return;
            }

            StartCoroutine(CreateProjectile());
        }

        /// <summary>
        /// Fires 11 lasers: one straight at the hero, then after 0.25 s ten more, 0.4 s apart,
        /// aimed 10 units past the hero in the facing direction at heights raised by i plus up to 3
        /// either way, so the volley sweeps upward. isLaserHit is read after 0.25 + 10 × 0.4 = 4.25
        /// s.
        /// </summary>
        IEnumerator CreateProjectile()
        {
            // Clears a pending Appear trigger, and isLaserHit starts false so only hits from this
            // volley count.
            anim.ResetTrigger("Appear");
            isLaserHit = false;

            PlaySound2(attackLazer);

            GameObject arrow = BattleManager.ins.CreateProjectile("WeaponB20");
            arrow.transform.position = BoneAttack2RageB20;
            arrow.transform.localScale = isFacingRight ? CONSTANTS.SubOne : CONSTANTS.One;
            arrow.transform.SetParent(BattleManager.ins.transform);
            arrow.GetComponent<ProjectileObject>().FlyTranslate(heroPlayer.transform.position, speedLazer, ProjectOnHit, isFacingRight);

            yield return new WaitForSeconds(0.25f);

            for (int i = 0; i < 10; i++)
            {

                GameObject arrow1 = BattleManager.ins.CreateProjectile("WeaponB20");
                arrow1.transform.position = BoneAttack2RageB20;
                arrow1.transform.localScale = isFacingRight ? CONSTANTS.SubOne : CONSTANTS.One;
                arrow1.transform.SetParent(BattleManager.ins.transform);
                arrow1.GetComponent<ProjectileObject>().FlyTranslate(heroPlayer.transform.position + new Vector3(isFacingRight ? 10 : -10, i + Random.Range(-3f, 3f)), speedLazer, ProjectOnHit, isFacingRight);
                arrow1.GetComponent<ProjectileObject>().AutoDestroyAfter(3f);

                yield return new WaitForSeconds(0.4f);
            }

            // With no hit the boss goes into the rage charge; with any hit it hides for 2.5 s,
            // reappears on the hero's position and only then resumes phase-two logic.
            if (!isLaserHit)
            {
                anim.SetTrigger("RunAttackRage");
                isAttack2Rage = false;
            }
            else
            {
                anim.SetTrigger("Hide2");

                yield return new WaitForSeconds(2.5f);

                this.transform.position = heroPlayer.transform.position;
                anim.SetTrigger("Appear");

                isAttack2Rage = false;
            }

            yield return null;
        }

        /// <summary>
        /// Each laser hit on a living hero deals the unscaled damage value.
        /// </summary>
        void ProjectOnHit(ProjectileObject obj)
        {
            if (heroPlayer != null && heroPlayer.isAlive)
            {
                heroPlayer.TakeDamage(damage);

                // Set on a laser hit; each volley clears it, so only a volley that hits takes the
                // hide-and-reappear path.
                isLaserHit = true;
            }
        }

        /// <summary>
        /// Damage is ignored while either animator layer is in a CantAttack-tagged state. After
        /// base.TakeDamage applies it, health below half triggers State2 while IsRage is still
        /// false, except during ChangeState2 itself. Every path returns false.
        /// </summary>
        public override bool TakeDamage(float amount, bool critical, bool stillCombo, bool isWeapon2 = false)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("CantAttack")|| anim.GetCurrentAnimatorStateInfo(1).IsTag("CantAttack"))
            {
                return false;
            }

            base.TakeDamage(amount, critical, stillCombo, isWeapon2);

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("ChangeState2"))
            {
                return false;
            }

            if (!IsRage && isRage)
            {
                anim.SetTrigger("State2");
            }

            return false;
        }

        public override void OnHitAttack2()
        {
        }

        /// <summary>
        /// Enters phase two: layer 1 takes over the animator, StopAllCoroutines cancels any Step2,
        /// Step3 or CreateProjectile still running, and IsRage latches so MoveAndAttack switches
        /// branches.
        /// </summary>
        public override void PullOn()
        {
            anim.SetLayerWeight(0, 0f);

            anim.SetLayerWeight(1, 1f);

            StopAllCoroutines();

            IsRage = true;
        }

        /// <summary>
        /// Counts Step2 projectile hits and ignores them once in phase two. Each hit deals the
        /// unscaled damage2. The second hit resets timeAttackRun, triggers the charge, clears
        /// isAttack2 and stops the running Step2 so its remaining Attack2 triggers are dropped (hit
        /// 1 gives a count of 1, hit 2 gives 2 and the charge).
        /// </summary>
        void ProjectOnHit()
        {
            if (IsRage)
            {
                return;
            }

            if (heroPlayer != null && heroPlayer.isAlive)
            {
                heroPlayer.TakeDamage(damage2);

                countStep2++;

                if (countStep2 >= 2)
                {
                    timeAttackRun = 0f;

                    anim.SetTrigger("RunAttack");

                    countStep2 = 0;
                    isAttack2 = false;

                    StopCoroutine(coroutine);
                }
            }
        }

        /// <summary>
        /// In Battle mode the boss health bar is ended before base.OnDeath runs.
        /// </summary>
        public override void OnDeath()
        {
            if (BattleManager.ins.typeManager == CONSTANTS.TypeManager.Battle)
            {
                BattleManager.ins.BatHitPointBossEnd();
            }
            base.OnDeath();
        }
    }
}
