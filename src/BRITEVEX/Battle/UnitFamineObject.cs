/*
 * A hero unit built on UnitHeroObject that turns Perloader upgrade levels and valueSkill
 * percentages into stats and cooldowns, then runs its frame logic: grounding, gravity, timers, key
 * input, combo reset, buff expiry and deferred knife aiming in Update, with movement, dashes and
 * turning in FixedUpdate. Melee hits go through LauchAttack, which first hits enemies close to the
 * unit and then enemies in a box around RopePostion, with each extra target taking less damage.
 * The second attack spawns three knives at tfPos and aims them at the live enemy nearest the first
 * knife. If no enemy is alive, aiming waits for Update through isFollow.
 */
using System.Collections.Generic;
using System.Linq;
using BRITEVEX.Contans;
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class UnitFamineObject : UnitHeroObject
    {
        /// <summary>
        /// Effect object that TurnOnSkill2 fires with the current facing and DamageSkill1.
        /// </summary>
        [SerializeField] private Skill1Scripts skill1;
        /// <summary>
        /// Spawn points for the three knives. OnDownAttack2 reads indices 0 to 2, and Update's
        /// retarget loop walks tfPos.Length while indexing knifeProjectiles, so this array must not
        /// hold more entries than the three knives created.
        /// </summary>
        [SerializeField] private Transform[] tfPos;
        
        /// <summary>
        /// Centre of LauchAttack's overlap boxes: the rope bone's world position when the animation
        /// exposes that bone, otherwise one unit above the unit.
        /// </summary>
        public Vector3 RopePostion
        {
            get
            {
                if (unitAnim.RopeBone != null)
                    return unitAnim.RopeBone.GetWorldPosition(unitAnim.transform);
                return transform.position + Vector3.up;
            }
        }

        public float attackRange2;

        /// <summary>
        /// True from OnHitAttack2 until OnHitAttack5. While it is set, Update calls
        /// TakeDamageSkill2 every frame.
        /// </summary>
        private bool isSkill2_2;
        /// <summary>
        /// Time accumulated toward TakeDamageSkill2's next 0.1 s damage tick. It is not reset when
        /// a window opens, so leftover time can make the first tick come early.
        /// </summary>
        private float timeCheck;
        /// <summary>
        /// Set when knives are launched while no enemy is alive. Update then aims the knives once
        /// an enemy exists. Until that happens, OnDownAttack2 refuses to fire and Flip also turns
        /// the knives.
        /// </summary>
        private bool isFollow;

        /// <summary>
        /// Knives from the latest OnDownAttack2. The list is allocated in GetNumberSkillUnclock and
        /// is cleared and refilled on every cast.
        /// </summary>
        private List<KnifeProjectile> knifeProjectiles;

        public override void LauchHero()
        {
            // Each valueSkill entry here is a percentage cut to a cooldown. For example,
            // timetoSkill1 = 10 with valueSkill[2] = 20 gives 10 - 10 * 0.2 = 8.
            timetoSkill1 -= timetoSkill1 * (valueSkill[2] / 100f);
            timetoSkill2 -= timetoSkill2 * (valueSkill[5] / 100f);
            timetoSkill3 -= timetoSkill3 * (valueSkill[12] / 100f);
            timePerFlash -= timePerFlash * (valueSkill[13] / 100f);
            // Timers start equal to their cooldowns, so checks such as OnSkill3's timeSkill3 >=
            // timetoSkill3 pass at once and every skill is ready at launch.
            timeSkill1 = timetoSkill1;
            timeSkill2 = timetoSkill2;
            timeSkill3 = timetoSkill3;
            timeSkill4 = timetoSkill4;
            timeAttack2 = timeToAttack2;
            timeFlash = timePerFlash;

            BattleManager.ins.InfinityAttack2Hero();
            OffEffectSkill();
        }

        public override void GetNumberSkillUnclock()
        {
            // Later checks overwrite earlier ones, so the highest unlocked entry wins. A nonzero
            // SkillLevelHero2[16] gives 4 even when entries 4 and 9 are zero.
            numberSkillUnlock = 1;

            if (Perloader.ins.SkillLevelHero2[4] > 0)
            {
                numberSkillUnlock = 2;
            }

            if (Perloader.ins.SkillLevelHero2[9] > 0)
            {
                numberSkillUnlock = 3;
            }

            if (Perloader.ins.SkillLevelHero2[16] > 0)
            {
                numberSkillUnlock = 4;
            }
            // The knife list is created only here, so this must run before OnDownAttack2, Update's
            // retarget loop or Flip touch it.
            knifeProjectiles = new List<KnifeProjectile>();
        }

        public override void LauchStatsHero()
        {
            level = Perloader.ins.level;
            // Upgrade levels are 1-based indexes into herodblv, so every level read here must be
            // at least 1.
            maxhitPoint = herodblv[Perloader.ins.levelHealthHero2 - 1].health;
            currenthitPoint = maxhitPoint;
            // The level is clamped to the table length so levels past the end use the last
            // threshold. With 30 entries, level 35 reads index 29, while level 0 would read index
            // -1.
            maxExp = CONSTANTS.ExpLevel[Mathf.Min(level, CONSTANTS.ExpLevel.Length) - 1];
            currentExp = Perloader.ins.Exp;
            damageWeapon1 = herodblv[Perloader.ins.levelWeapon1Hero2 - 1].damage;

            damageWeapon2 = herodblv[Perloader.ins.levelWeapon2Hero2 - 1].damage2;

            runSpeed = herodblv[Perloader.ins.levelSpeedHero2 - 1].moveSpeed.MoveSpeed();

            // Booster slot 4 adds 30% run speed, e.g. 5 becomes 6.5.
            runSpeed += LevelManager.ins.boosterCanUse[4] ? runSpeed * 0.3f : 0;

            ispercentCrit1 = herodblv[Perloader.ins.levelWeapon1Hero2 - 1].isCrit1;

            ispercentCrit2 = herodblv[Perloader.ins.levelWeapon2Hero2 - 1].isCrit2;

            defMissNumber = herodblv[Perloader.ins.levelArmorHero2 - 1].isDef;
            // valueSkill[6] raises dodge by a percentage of itself (isDef 10 with 50 gives 15),
            // while valueSkill[7] sets the defense fraction directly.
            defMissNumber += defMissNumber * (valueSkill[6] / 100f);
            defNumber = valueSkill[7] / 100f;

            // Skill multipliers start from fixed bases and add valueSkill percentages as
            // fractions. Base 2 with valueSkill[0] = 50 gives 2.5.
            DamegeSkill1Modified = 2;
            DamegeSkill2Modified = 0.15f;
            DamegeSkill3Modified = 0.2f;
            DamegeSkill1Modified += valueSkill[0] / 100f;

            DamegeSkill2Modified += valueSkill[4] / 100f;
            DamegeSkill3Modified += valueSkill[11] / 100f;
            timePerFlash -= timePerFlash * valueSkill[13] / 100f;
            // Booster slot 5 lowers the combo count needed for a crit from 10 to 5.
            numberComboToCrit = LevelManager.ins.boosterCanUse[5] ? 5 : 10;
            modifiedRevive = valueSkill[14];
        }

        private void Update()
        {
            // Nothing in Update runs until tutorial flag 2 is nonzero.
            if (Perloader.ins.Tutorials[2] == 0)
                return;
            if (!isAlive)
            {
                // A dead unit only keeps AttackNumber at 0 and skips all other frame logic.
                anim.SetInteger("AttackNumber", 0);
                return;
            }
            // The clamp runs before the freeze check, so even a frozen unit stays within
            // offsetCamera of the camera's x and between y = -2 and 3.
            transform.position = new Vector3(
                Mathf.Clamp(transform.position.x, Camera.main.transform.position.x - offsetCamera,
                    Camera.main.transform.position.x + offsetCamera),
                Mathf.Clamp(transform.position.y, -2, 3), transform.position.z);
            if (isFreeze)
                return;
            // Any groundLayer collider within groundCheckRadius of groundCheck counts as ground.
            // Touching ground also ends a jump attack and plays its landing clip once.
            groundCollider = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);
            
            if (groundCollider != null)
            {
                if (isJumpAttack)
                {
                    isJumpAttack = false;
                    PlaySoundAttack(endJumpAttackClip);
                }

                isGround = true;
            }
            else
            {
                isGround = false;
            }
            anim.SetBool("IsGround", isGround);

            // While airborne, a vertical speed of exactly 0 counts as falling and gets
            // hightGravity. Only upward motion uses normalGravity.
            if (!isGround)
            {
                //falling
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

            // All timers advance before the Flash return below, so cooldowns keep running during a
            // dash. They stop only while dead, frozen or before the tutorial flag is set.
            timeToAttack += Time.deltaTime;
            timeFlash += Time.deltaTime;
            timeToJumpAttack1 += Time.deltaTime;
            timeToJumpAttack2 += Time.deltaTime;
            timeSkill1 += Time.deltaTime;
            timeSkill2 += Time.deltaTime;
            timeSkill3 += Time.deltaTime;
            timeSkill4 += Time.deltaTime;
            timeAttack2 += Time.deltaTime;

            if (Input.GetButtonDown("Jump"))
            {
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
            // While isDowButton stays set, DownAttack runs every frame rather than once per press.
            if (isDowButton)
            {
                DownAttack();
            }
            // During Flash the rest of Update is skipped, so combo reset, rage and isPostion
            // expiry, poison ticks, skill 2 damage and knife aiming all wait until the dash ends.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("JumpAttack"))
            {
                timeToJumpAttack2 += Time.deltaTime;
                if (isWeapon1 && timeToJumpAttack1 >= timeEachJumpAttack1)
                {
                    // A weapon 1 jump attack hits repeatedly, at half damage in a 2 by 2 box, once
                    // per timeEachJumpAttack1 while the JumpAttack state plays.
                    LauchAttack(DamageWeapon1 / 2, 2, 2);
                    timeToJumpAttack1 = 0;
                }
            }

            if (isSkill2_2)
            {
                TakeDamageSkill2();
            }

            if (isUpbutton)
            {
                // After release, a gap of more than 0.25 s since timeEachAttack resets the combo
                // to 0 and fires the ResetCombo trigger.
                if (Time.time - timeEachAttack > 0.25f)
                {
                    isUpbutton = false;
                    comboIndex = 0;
                    
                    anim.SetInteger("AttackNumber", comboIndex);
                    
                    anim.SetTrigger("ResetCombo");
                }
            }

            // Reaching ComboLast while mid-combo (0 < comboIndex < comboParams) resets the index
            // and sets timeToHoldAttack to 0.75.
            if (comboIndex < comboParams && comboIndex > 0)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("ComboLast"))
                {
                    comboIndex = 0;
                    anim.SetInteger("AttackNumber", comboIndex);
                    timeToHoldAttack = 0.75f;
                }
            }

            if (isRage)
            {
                // Rage and isPostion both expire by comparing time since level load against their
                // start stamps.
                if (Time.timeSinceLevelLoad - timeRage > timetoRage)
                {
                    isRage = false;
                    rageObj.SetActive(false);
                }
            }

            if (isPostion)
            {
                if (Time.timeSinceLevelLoad - timePostion > timeToPostion)
                {
                    isPostion = false;
                    if (postionObj != null)
                        postionObj.SetActive(false);
                    // Expiry returns early, so knife aiming is skipped on that frame.
                    return;
                }
                else
                {
                    timeEachPostion += Time.deltaTime;
                    // While active, this deals damagePostion / 5 to the unit once per second, e.g.
                    // 50 gives 10 each second.
                    if (timeEachPostion > 1)
                    {
                        timeEachPostion = 0;
                        TakeDamage(damagePostion / 5);
                        Debug.Log("test");
                    }
                }
            }

            if (isFollow)
            {
                // Deferred aiming: each knife not yet locked on goes to its own nearest live
                // enemy, then the flag clears. With no enemy alive, the flag stays set and the
                // check repeats on the next frame.
                List<UnitEnemyObject> enemyObjects = SpawnEnemyManager.ins.GetEnemyAlive();
                if (enemyObjects.Count > 0)
                {
                    for (int i = 0; i < tfPos.Length; i++)
                    {
                        if (!knifeProjectiles[i].isChooseAttack)
                        {
                            float min = float.MaxValue;
                            int nearest = 0;
                            for (int j = 0; j < enemyObjects.Count; j++)
                            {
                                if (Vector2.Distance(knifeProjectiles[i].transform.position,
                                        enemyObjects[j].transform.position) < min)
                                {
                                    min = Vector2.Distance(knifeProjectiles[i].transform.position,
                                        enemyObjects[j].transform.position);
                                    nearest = j;
                                }
                            }
                            knifeProjectiles[i].LauchAttack(damageWeapon2, enemyObjects[nearest].transform);
                        }
                    }
                    isFollow = false;
                }
            }
        }

        private void FixedUpdate()
        {
            if (Perloader.ins.Tutorials[2] == 0)
                return;
            if (!isAlive)
                return;
            if (isFreeze)
                return;
            // Movement stops entirely while any skill flag is set or a Skill-tagged or ComboLast
            // state is playing.
            if (isSkill1 || isSkill2 || isSkill3 || isSkill4)
                return;

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill") || anim.GetCurrentAnimatorStateInfo(0).IsName("ComboLast"))
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                // The flag is cleared on entering Flash, so the 7 times runSpeed dash velocity
                // from the isFlash branch below is set only in the steps before the animator
                // reaches this state.
                isFlash = false;
                anim.SetBool("Flash", isFlash);
                // Each step in Flash brakes x by 14 * runSpeed * deltaTime toward the facing side;
                // runSpeed 5 at a 0.02 s step removes 1.4 from a 35 dash. The subtracted vector
                // also carries the current y velocity, which zeroes vertical speed.
                rigid.velocity -= new Vector2(
                    isFacingRight ? runSpeed * 14 * Time.deltaTime : -(runSpeed * 14) * Time.deltaTime,
                    rigid.velocity.y);
                // Enemies in listFlash other than T1 that come within 0.35 units take
                // DamageWeapon1 / 5 plus valueSkill[8] percent of that on every physics step they
                // stay in range. For example, 100 damage with 25% gives 20 + 5 = 25.
                for (int i = 0; i < listFlash.Count; i++)
                {
                    if (listFlash[i].nameEnemy != CONSTANTS.EnemyName.T1)
                        if (Vector3.Distance(transform.position, listFlash[i].transform.position) < 0.35f)
                        {
                            listFlash[i].HitDownDamage(DamageWeapon1 / 5 +
                                                       DamageWeapon1 / 5 * (valueSkill[8] / 100f));
                        }
                }
                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
            {
                // Like Flash, the Jump flag is cleared once the animator is in Jump, so upward
                // velocity is only set before that state starts.
                isJump = false;
                anim.SetBool("Jump", isJump);
            }
            OnMove(joyStick.InputDirection.x);
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Appear"))
                return;
            // End_JumpAttack lets the unit turn toward its input but leaves its velocity
            // untouched.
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
            // A jump sets upward speed to jumForce and drops any running combo.
            if (isJump)
            {
                rigid.velocity = new Vector2(rigid.velocity.x, jumForce);
                anim.SetBool("Jump", isJump);
                comboIndex = 0;
            }
            if (isFlash)
            {
                anim.SetFloat("Speed", 0);
                anim.SetBool("Flash", isFlash);
                rigid.velocity = new Vector2(isFacingRight ? runSpeed * 7 : -(runSpeed * 7), rigid.velocity.y);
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
            // While a combo is running, horizontal speed falls to 10% of runSpeed, e.g. runSpeed 5
            // at full input gives 0.5.
            if (comboIndex <= 0)
            {
                rigid.velocity = new Vector2(hMove * runSpeed, rigid.velocity.y);
            }
            else
            {
                rigid.velocity = new Vector2(hMove * (runSpeed * 0.1f), rigid.velocity.y);
            }
        }

        public override void JumpAttack()
        {
            if (!isAlive)
                return;
            // isJumpAttack blocks a second jump attack until Update next finds ground and clears
            // it.
            if (isJumpAttack)
                return;
            rigid.velocity = new Vector2(rigid.velocity.x, jumForce);
            isJumpAttack = true;
            if (isWeapon1)
            {
                PlaySoundAttack(jumpAttackClip);
            }
            else
            {
                PlaySoundAttack(jumpShootClip);
            }
            anim.SetTrigger("AttackJump");
        }

        public override void OnHitAttack2_4()
        {
            // Full weapon 1 damage in a 3.5 by 3 box around RopePostion, with a random attack
            // clip.
            LauchAttack(DamageWeapon1, 3.5f, 3);
            Debug.Log(DamageWeapon1 + "Damage Weapon1");
            PlaySoundAttack(attackClip[Random.Range(0, attackClip.Length)]);
        }

        public override void OnHitAttack2()
        {
            // OnHitAttack2 opens and OnHitAttack5 closes the window in which Update calls
            // TakeDamageSkill2.
            isSkill2_2 = true;
            PlaySoundAttack(skillClips[1]);
        }

        public override void OnHitAttack5()
        {
            isSkill2_2 = false;
            
        }

        private void TakeDamageSkill2()
        {
            // Every 0.1 s of accumulated time, each live enemy within 3.5 units takes full
            // DamageWeapon1, so a 1 s window deals about ten hits to each enemy.
            timeCheck += Time.deltaTime;
            if(timeCheck >= 0.1f)
            {
                List<UnitEnemyObject> enemyList = SpawnEnemyManager.ins.GetEnemyAlive();
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (Vector2.Distance(enemyList[i].transform.position, transform.position) < 3.5f)
                    {
                        enemyList[i].TakeDamage(DamageWeapon1);
                    }
                }
                timeCheck = 0;
            }
            
        }
        public override void OnHitAttack4()
        {
            // This is the last hit of skill 2. Clearing isSkill2 afterwards lets FixedUpdate move
            // the unit again.
            LauchAttack(DamageWeapon1, 3.25f, 2.5f);
            PlaySoundAttack(attackClip[Random.Range(0, attackClip.Length)]);
            OffEffectSkill();
            isSkill2 = false;
        }

        public override void TurnOnSkill2()
        {
            // Fires the skill1 effect with the current facing and DamageSkill1, then clears
            // isSkill1 so FixedUpdate movement resumes.
            skill1.SetAnim(isFacingRight, DamageSkill1);
            isSkill1 = false;
            OffEffectSkill();
            PlaySoundAttack(skillClips[0]);
        }

        public override void LauchAttack(float damage, float x, float y)
        {
            // multiKill counts TakeDamage calls that return true. The highest count from a single
            // call is kept in countKillOneHit.
            int multiKill = 0;
            List<UnitEnemyObject> listEnemy = new List<UnitEnemyObject>();
            List<UnitEnemyObject> enemyObjects = SpawnEnemyManager.ins.GetEnemyAlive();

            
            int i = 0;
            // count = 5 + valueSkill[1] limits targets. The first pass breaks only when j > count,
            // so with count 5 it examines list indices 0 to 5 (six enemies), whether or not they
            // are in range.
            int count = 5;
            count += valueSkill[1];
            Debug.Log(count + "/// count");
            float damageToTake = 0;
            for (int j = 0; j < enemyObjects.Count; j++)
            {
                if(j > count)
                {
                    break;
                }

                // The first pass ignores the x and y box size and only hits enemies within 0.75
                // units of the unit itself.
                if (Vector3.Distance(transform.position, enemyObjects[j].transform.position) < 0.75f)
                {
                    damageToTake = damage;

                    var isCrit = IsCrit();
                    // i counts enemies already hit in this call, so later targets lose damage *
                    // (0.8 + 0.02 * i). With damage 100: the first takes 100, the second 18, the
                    // third 16, and the eleventh would reach 0 before the floor to 1.
                    if (i > 0)
                    {
                        damageToTake -= (damage) * (0.8f + i * 0.02f);
                    }

                    // In this pass the floor comes before the crit bonus, so a floored hit that
                    // crits deals 1 + 0.4 * damage.
                    if (damageToTake <= 1f)
                    {
                        damageToTake = 1;
                    }

                    if (isCrit)
                    {
                        damageToTake += (damage) * 0.4f;
                    }

                    // The enemy gets the reduced damage, and the last enemy hit is marked as already
                    // taken down.
                    if (enemyObjects[j].TakeDamage(damageToTake, isCrit, enemyTakeDown.Contains(enemyObjects[j])))
                    {
                        multiKill += 1;
                    }

                    // Only the last enemy hit stays in enemyTakeDown. Within one call each target
                    // is distinct, so the flag can only be true for the first enemy hit when it
                    // matches the last enemy hit by the previous call.
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(enemyObjects[j]);

                    listEnemy.Add(enemyObjects[j]);
                    i++;
                }
            }
            

            // The second pass takes Enemy-layer colliders in an x by y box centred on RopePostion.
            // Every such collider must carry UnitEnemyObject, because the component is used
            // without a null check.
            Collider2D[] listEnemy2 = Physics2D.OverlapBoxAll(RopePostion, new Vector2(x, y), 0,
                LayerMask.GetMask("Enemy"));

            if (listEnemy2.Length > 0)
            {
                int j = 0;
                foreach (Collider2D enemy in listEnemy2)
                {
                    // j counts before the limit check and includes skipped colliders, so at most
                    // count colliders are looked at here, including enemies already hit in the
                    // first pass.
                    j++;
                    if(j > count)
                    {
                        break;
                    }
                    bool isHit = false;
                    // Enemies hit in the first pass are skipped, so no enemy is damaged twice in
                    // one call.
                    foreach (var monsterObject in listEnemy)
                    {
                        if (monsterObject == enemy.GetComponent<UnitEnemyObject>())
                        {
                            isHit = true;
                            break;
                        }
                    }

                    if (isHit)
                    {
                        continue;
                    }

                    UnitEnemyObject monster = enemy.GetComponent<UnitEnemyObject>();
                    var isCrit = IsCrit();
                    damageToTake = damage;
                    // i carries over from the first pass, so the damage falloff continues across
                    // both passes.
                    if (i > 0)
                    {
                        damageToTake -= (damage) * (0.8f + i * 0.02f);
                        Debug.Log(damageToTake + "damage test");
                    }

                    if (isCrit)
                    {
                        damageToTake += (damage) * 0.4f;
                    }
                    // Here the crit bonus is added before the floor, and only totals of 0 or less
                    // become 1.
                    if (damageToTake <= 0)
                    {
                        damageToTake = 1;
                    }
                    if (monster.TakeDamage(damageToTake, isCrit, enemyTakeDown.Contains(monster)))
                    {
                        multiKill += 1;
                    }
                    i++;
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(monster);
                }
            }

            if (multiKill > countKillOneHit)
            {
                countKillOneHit = multiKill;
            }

            // When the box holds no enemy colliders, an AdsNative-layer collider in the same box
            // gets OnOpen instead.
            if (listEnemy2.Length == 0)
            {

                Collider2D adsNative = Physics2D.OverlapBox(RopePostion, new Vector2(x, y), 0,
                    LayerMask.GetMask("AdsNative"));
                if (adsNative != null)
                    adsNative.GetComponent<NativeAdsScript>().OnOpen();
            }
        }

        public override void OnSkill3()
        {
            if (!isAlive)
                return;
            if (isFreeze)
                return;
            Debug.Log(numberSkillUnlock);
            // Skill 3 needs numberSkillUnlock of at least 3, i.e. a nonzero SkillLevelHero2[9] or
            // [16].
            if (numberSkillUnlock < 3)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
                return;
            // If the cooldown has not elapsed or a Skill state is already playing, the call does
            // nothing and the timer keeps running. A successful cast switches to weapon 1.
            if (timeSkill3 >= timetoSkill3)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    if (!isWeapon1)
                    {
                        isWeapon1 = true;
                    }
                    isSkill3 = true;
                    timeSkill3 = 0;

                    anim.SetTrigger("Skill3");
                    BattleManager.ins.OnSkill3();
                    FixMoveWhenUseSkill();

                    OnEffectSkill();
                    Debug.Log("test Skill 3 ");
                }
            }
        }

        public override void MakeDamageSkill3()
        {
            PlaySoundAttack(skillClips[2]);
            OffEffectSkill();
            List<UnitEnemyObject> enemyObjects = SpawnEnemyManager.ins.GetEnemyAlive();
            // Every live enemy within radiusSkill3 of the unit takes DamageSkill3 once. Clearing
            // isSkill3 afterwards lets FixedUpdate move the unit again.
            for (int i = 0; i < enemyObjects.Count; i++)
            {
                if (Vector3.Distance(transform.position, enemyObjects[i].transform.position) < radiusSkill3)
                {
                    enemyObjects[i].TakeDamage(DamageSkill3);
                }
            }
            isSkill3 = false;
        }

        public override void RandomCombo()
        {
            // Integer Random.Range excludes its maximum, so comboNumber is 1 or 2, giving
            // comboParams 6 or 7. Update treats 0 < comboIndex < comboParams as mid-combo.
            comboNumber = Random.Range(1, 3);
            if (comboNumber == 1)
            {
                comboParams = 6;
            }
            else if (comboNumber == 2)
            {
                comboParams = 7;
            }
            anim.SetInteger("ComboNumber", comboNumber);
        }

        public override void OnDownAttack2()
        {
            if (isFollow)
                return;
            if (isFreeze)
                return;
            if (isJumpAttack)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                return;
            // The knife cooldown is checked after the state gates, and the timer resets only when
            // a cast goes through.
            if (timeAttack2 < timeToAttack2)
                return;
            PlaySoundAttack(shootClip);

            timeAttack2 = 0;

            BattleManager.ins.OnAttack2();

            // Clearing drops references to earlier knives, so only the newest three are later
            // aimed or flipped.
            knifeProjectiles.Clear();
            GameObject knifeProjectile1 = BattleManager.ins.CreateProjectile("KnifeProjectile");
            knifeProjectile1.transform.position = tfPos[0].position;
            // Scale is CONSTANTS.SubOne when facing right and One otherwise. SetParent keeps world
            // scale by default, so this scale holds after parenting to the unit.
            knifeProjectile1.transform.localScale = isFacingRight ? CONSTANTS.SubOne : CONSTANTS.One;
            knifeProjectile1.transform.SetParent(transform);
            KnifeProjectile knife1 = knifeProjectile1.GetComponent<KnifeProjectile>();
                    
            knife1.LauchAttack(isFacingRight);


            GameObject knifeProjectile2 = BattleManager.ins.CreateProjectile("KnifeProjectile");
            knifeProjectile2.transform.position = tfPos[1].position;
            knifeProjectile2.transform.localScale = isFacingRight ? CONSTANTS.SubOne : CONSTANTS.One;
            knifeProjectile2.transform.SetParent(transform);
            KnifeProjectile knife2 = knifeProjectile2.GetComponent<KnifeProjectile>();
            knife2.LauchAttack(isFacingRight);

            GameObject knifeProjectile3 = BattleManager.ins.CreateProjectile("KnifeProjectile");
            knifeProjectile3.transform.position = tfPos[2].position;
            knifeProjectile3.transform.localScale = isFacingRight ? CONSTANTS.SubOne : CONSTANTS.One;
            knifeProjectile3.transform.SetParent(transform);
            KnifeProjectile knife3 = knifeProjectile3.GetComponent<KnifeProjectile>();
            knife3.LauchAttack(isFacingRight);
            knifeProjectiles.Add(knife1);
            knifeProjectiles.Add(knife2);
            knifeProjectiles.Add(knife3);

            List<UnitEnemyObject> enemyObjects = SpawnEnemyManager.ins.GetEnemyAlive();
            if(enemyObjects.Count > 0)
            {
                if(!knifeProjectiles[0].isChooseAttack)
                {
                    float min = float.MaxValue;
                    int nearest = 0;
                    for (int i = 0; i < enemyObjects.Count; i++)
                    {
                        if (Vector2.Distance(knifeProjectiles[0].transform.position, enemyObjects[i].transform.position) < min)
                        {
                            min = Vector2.Distance(knifeProjectiles[0].transform.position, enemyObjects[i].transform.position);
                            nearest = i;
                        }
                        // All knives share the target nearest to the first knife. This inner loop
                        // runs once per enemy and re-aims the knives at the nearest found so far,
                        // so their final aim is the overall nearest.
                        for (int j = 0; j < knifeProjectiles.Count; j++)
                        {
                            knifeProjectiles[j].LauchAttack(damageWeapon2, enemyObjects[nearest].transform);
                        }
                    }
                }
            }
            else
            {
                // With no live enemy, aiming is left to Update, and isFollow blocks further casts
                // until then.
                isFollow = true;
            }
        }

        public override void AddHealth(int health)
        {
            if (isAlive)
            {
                // valueSkill[10] adds points to the heal percentage. For example, health 20 and 5
                // with max 400 heals 25% = 100, capped at max.
                currenthitPoint += maxhitPoint * ((health + valueSkill[10]) / 100f);
                if (currenthitPoint >= maxhitPoint)
                {
                    currenthitPoint = maxhitPoint;
                }
                BattleManager.ins.BarHitPoint();
            }
        }
        public override void Flip()
        {
            isFacingRight = !isFacingRight;
            if (spriteRenderer != null)
            {
                spriteRenderer.flipX = !isFacingRight;
            }
            else if (skeletonAnimator != null)
            {
                skeletonAnimator.skeleton.flipX = !isFacingRight;
                animLight.skeleton.flipX = !isFacingRight;
                // Only in the skeleton branch, and only while isFollow waits for a target, are the
                // knives turned with the unit.
                if(isFollow)
                {
                    for (int i = 0; i < knifeProjectiles.Count; i++)
                    {
                        knifeProjectiles[i].Flip(); 
                    }
                }
            }
        }
    }
}
