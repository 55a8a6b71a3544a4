/*
 * Runs a timed, player-controlled demon hero that replaces the usual hero until its lifetime runs
 * out. LauchHero sets up its lifetime, skill cooldowns and skill damages from the valueSkill
 * table. Update counts time down, clamps the hero to the camera, applies gravity, reads keyboard
 * attack and jump input, and applies damage over time for skill 2, the skill 3 stream and poison.
 * FixedUpdate turns joystick input into movement unless a skill, freeze or finishing combo holds
 * the hero still. Melee hits, skill casts and the hero swap go out to SpawnEnemyManager and
 * BattleManager.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using SK.Utility;
using BRITEVEX.Contans;
using Spine.Unity;
using TigerForge;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BRITEVEX.Battle
{
    public class UnitDemon2 : UnitFamineObject
    {

        /// <summary>
        /// Name passed to BattleManager.CreateProjectile for each of the three skill 1 balls.
        /// </summary>
        public string nameWeaponSkill1;

        /// <summary>
        /// Seconds left before the hero swap; Update counts it down and resets it to timeToExits
        /// when the swap fires.
        /// </summary>
        private float timeExits;

        /// <summary>
        /// Points that skill 2 pulls enemies toward; Update picks the right one when facing right
        /// and the left one otherwise.
        /// </summary>
        [SerializeField] private Transform skill2Right;
        [SerializeField] private Transform skill2Left;

        /// <summary>
        /// Snapshot of the enemies alive when skill 2 was cast; enemies that spawn later are not
        /// pulled.
        /// </summary>
        private List<UnitEnemyObject> listEnemys;
        
        /// <summary>
        /// Lifetime in seconds; LauchHero adds valueSkill[16], so a value of 15 gives 75 seconds.
        /// </summary>
        private float timeToExits = 60f;
        
        /// <summary>
        /// Starts equal to its 0.25 s threshold, so the first enemy that comes within 1.5 units of
        /// the pull point takes a hit at once.
        /// </summary>
        private float timeSkill2Demon = 0.25f;
        private float timeToSkill2Demon = 0.25f;

        /// <summary>
        /// The skill 3 damage stream: isSkill3_2 turns it on, timeSkill3_2 ends it after
        /// timetoSkill3_2 seconds, and timeEachSkill3_2 makes it deal damage every
        /// timeEachtoSkill3_2 seconds.
        /// </summary>
        private bool isSkill3_2;
        private float timeEachSkill3_2;
        private float timeSkill3_2;
        private float timeEachtoSkill3_2 = 0.25f;
        private float timetoSkill3_2 = 2f;

        private float damageSkill1Demon;
        private float damageSkill2Demon;
        private float damageSkill3Demon;
        public override void LauchHero()
        {
            // The timers are set to the base cooldowns before those are reduced below. When
            // valueSkill[20] is not negative, every skill is therefore ready as soon as the hero
            // appears.
            timeSkill1 = timetoSkill1;
            timeSkill2 = timetoSkill2;
            timeSkill3 = timetoSkill3;
            
            timeToExits += valueSkill[16];
            timetoSkill1 -= valueSkill[20];
            timetoSkill2 -= valueSkill[20];
            timetoSkill3 -= valueSkill[20];

            timeExits = timeToExits;
            
            // Doubles the weapon 1 damage. Skill 1 and skill 2 damage below are built from this
            // doubled value; skill 3 uses damageWeapon2, which is not doubled.
            damageWeapon1 +=  damageWeapon1;
            
            // Each skill damage is a 1.4 (or 1.3) times base, and the next line adds the base
            // again plus a percentage. So the result is 2·base + base·pct/100. Example:
            // damageWeapon1 20 gives a base of 28, and with valueSkill[17] = 10 the result is 28 +
            // 28 + 2.8 = 58.8.
            damageSkill1Demon = damageWeapon1 + (damageWeapon1 *0.4f);
            damageSkill1Demon += damageSkill1Demon + (damageSkill1Demon * valueSkill[17] / 100f);

            damageSkill3Demon = damageWeapon2 + (damageWeapon2 * 0.4f);
            damageSkill3Demon += damageSkill3Demon + (damageSkill3Demon * valueSkill[18] / 100f);

            damageSkill2Demon = damageWeapon1 + (damageWeapon1 * 0.3f);
            damageSkill2Demon += damageSkill2Demon + (damageSkill2Demon * valueSkill[19] / 100f);
        }

        public override void GetNumberSkillUnclock()
        {
            numberSkillUnlock = 3;
        }

        private void Update()
        {
            if (!isAlive)
            {
                return;
            }

            // Once the hero is not alive, nothing here runs, and that includes this countdown.
            timeExits -= Time.deltaTime;
            // Keeps x within offsetCamera of the main camera's x and y between -2 and 3.
            transform.position = new Vector3(
                Mathf.Clamp(transform.position.x, Camera.main.transform.position.x - offsetCamera,
                    Camera.main.transform.position.x + offsetCamera), Mathf.Clamp(transform.position.y, -2f, 3f),
                transform.position.z);
            // When time is up during a Skill-tagged animation, the swap waits. The timer stays at
            // or below zero, so this check passes again on each frame until the skill ends.
            if (timeExits <= 0)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    anim.SetTrigger("ChangeHero");
                    // Setting isAlive to false stops both Update and FixedUpdate from this point
                    // on.
                    isAlive = false;
                    timeExits = timeToExits;
                    return;
                }
            }

            // Any collider on groundLayer within groundCheckRadius of groundCheck counts as
            // ground. Touching it also ends a jump attack with its landing sound.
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
            // Gravity is normal while rising, high while falling and low on the ground. This makes
            // the fall faster than the climb.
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

            // Cooldown timers keep counting up without limit; the skill methods compare them to
            // the timeto values and set them back to zero on cast.
            timeToAttack += Time.deltaTime;

            timeSkill1 += Time.deltaTime;
            timeSkill2 += Time.deltaTime;
            timeSkill3 += Time.deltaTime;


            if (Input.GetButtonDown("Jump"))
            {
                OnJump();
            }
            // The L key drives the same down and up attack handlers as the on-screen button.
            if (Input.GetKeyDown(KeyCode.L))
            {
                OnDownAttack();
            }

            if (Input.GetKeyUp(KeyCode.L))
            {
                OnUpAttack();
            }

            if (isDowButton)
            {
                DownAttack();
            }

            // After the attack button is released, the combo resets once more than 0.25 s has
            // passed since timeEachAttack.
            if (isUpbutton)
            {
                if (Time.time - timeEachAttack > 0.25f)
                {
                    isUpbutton = false;
                    comboIndex = 0;
                    anim.SetInteger("AttackNumber", comboIndex);
                    anim.SetTrigger("ResetCombo");
                    
                }
            }
            
            
            // When the animator reaches ComboLast partway through the combo, comboIndex goes back
            // to 0 and timeToHoldAttack is set to 0.75.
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
                if (Time.timeSinceLevelLoad - timeRage > timetoRage)
                {
                    isRage = false;
                }
            }


            // Skill 2 damage depends on the animator state, not on isSkill2. It runs for as long
            // as the Skill2 state plays, using the list captured in OnSkill2.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Skill2"))
            {
                for (int i = 0; i < listEnemys.Count; i++)
                {
                    if (listEnemys[i].type == CONSTANTS.EnemyType.Tower ||
                        listEnemys[i].typeBeHitDown == CONSTANTS.TypeBeHitDown.Boss)
                    {
                        // A tower or boss is neither pulled nor hit; the other enemies still are.
                        continue;
                    }

                    Vector2 postonSkill2 = isFacingRight ? skill2Right.position : skill2Left.position;

                    listEnemys[i].BeMagnet(postonSkill2);
                    if (Vector2.Distance(listEnemys[i].transform.position, postonSkill2) < 1.5f)
                    {
                        // One timer serves all enemies. Every close enemy adds this frame's
                        // deltaTime, and the hit lands on whichever enemy pushes the total past
                        // 0.25 s, which then starts again at zero.
                        timeSkill2Demon += Time.deltaTime;
                        if (timeSkill2Demon >= timeToSkill2Demon)
                        {
                            listEnemys[i].TakeDamage(damageSkill2Demon, false,false,false);
                            timeSkill2Demon = 0f;
                        }
                    }
                }
            }

            // Started by Skill3Demon. It ends after 2 s and clears isSkill3 so that movement can
            // resume; the tick below still runs on the frame it ends.
            if (isSkill3_2)
            {
                timeEachSkill3_2 += Time.deltaTime;
                timeSkill3_2 += Time.deltaTime;
                if (timeSkill3_2 >= timetoSkill3_2)
                {
                    isSkill3_2 = false;
                    isSkill3 = false;
                    OffEffectSkill();
                    timeSkill3_2 = 0f;
                }

                // Every 0.25 s, every alive enemy in front of the hero and strictly between 0 and
                // 7 units away in x takes skill 3 damage. Height is not checked.
                if (timeEachSkill3_2 >= timeEachtoSkill3_2)
                {
                    List<UnitEnemyObject> listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();

                    for (int i = 0; i < listEnemy.Count; i++)
                    {
                        if (isFacingRight)
                        {
                            if (listEnemy[i].transform.position.x - transform.position.x > 0)
                            {
                                if (listEnemy[i].transform.position.x - transform.position.x < 7f)
                                {
                                    listEnemy[i].TakeDamage(damageSkill3Demon, false,false,false);
                                }
                            }
                        }
                        else
                        {
                            if (transform.position.x - listEnemy[i].transform.position.x > 0)
                            {
                                if (transform.position.x - listEnemy[i].transform.position.x < 7f)
                                {
                                    listEnemy[i].TakeDamage(damageSkill3Demon,false,false,false);
                                }
                            }
                        }    
                    }
                    timeEachSkill3_2 = 0f;
                }

            }
            
            // Poison lasts timeToPostion seconds after timePostion. When it runs out, the object
            // is hidden and Update returns early.
            if (isPostion)
            {
                if (Time.timeSinceLevelLoad - timePostion > timeToPostion)
                {
                    isPostion = false;
                    if (postionObj != null)
                    {
                        postionObj.SetActive(false);
                    }

                    return;
                }
                else
                {
                    timeEachPostion += Time.deltaTime;
                    // Deals one tick each time more than a second has built up; each tick is a
                    // fifth of damagePostion, so 50 gives 10 per tick.
                    if (timeEachPostion > 1f)
                    {
                        timeEachPostion = 0;
                        TakeDamage(damagePostion / 5, false);
                        Debug.Log("test");
                    }
                }
            }
        }

        void FixedUpdate()
        {
            // FixedUpdate leaves velocity untouched while dead, frozen, casting or in the last
            // combo hit. Whatever velocity was set before keeps acting.
            if (!isAlive)
            {
                return;
            }

            if (isFreeze)
            {
                return;
            }

            if (isSkill1)
            {
                return;
            }

            if (isSkill2)
            {
                return;
            }

            if (isSkill3)
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("ComboLast"))
            {
                return;
            }

            // Reaching the Jump state uses up the jump request, so the upward velocity below is
            // only set while the request is pending.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
            {
                isJump = false;
                anim.SetBool("Jump", isJump);
            }

            // Movement below reads hMove after this call.
            OnMove(joyStick.InputDirection.x);

            // While landing from a jump attack the hero may turn but not move.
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


            if (isJump)
            {
                rigid.velocity = new Vector2(rigid.velocity.x, jumForce);
                anim.SetBool("Jump", isJump);
                comboIndex = 0;
                Debug.Log("Test Jump");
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

            // While a combo is running, horizontal speed drops to 10% of runSpeed.
            if (comboIndex > 0)
            {
                rigid.velocity = new Vector2(hMove * (runSpeed * 0.1f), rigid.velocity.y);
            }
            else
            {
                rigid.velocity = new Vector2(hMove * runSpeed, rigid.velocity.y);
            }
        }

        /// <summary>
        /// The three attack hooks differ only in the hit box they use (1, 2, 3). Each does twice
        /// DamageWeapon1 over a 3.5 by 3 box.
        /// </summary>
        public override void OnHitAttack()
        {
            PlaySoundAttack(attackClip[UnityEngine.Random.Range(0, attackClip.Length)]);
            LauchAttack1(1, DamageWeapon1 * 2f, 3.5f, 3f);
        }

        public override void OnHitAttack2_4()
        {
            PlaySoundAttack(attackClip[UnityEngine.Random.Range(0, attackClip.Length)]);
            LauchAttack1(2, DamageWeapon1 * 2f, 3.5f, 3f);
        }

        public override void OnHitAttack5()
        {
            PlaySoundAttack(attackClip[UnityEngine.Random.Range(0, attackClip.Length)]);
            LauchAttack1(3, DamageWeapon1 * 2f, 3.5f, 3f);
        }
        

        /// <summary>
        /// Hits enemies in two passes. First it hits every alive enemy within 0.75 units of the
        /// hero, then every Enemy-layer collider in the chosen box that the first pass did not hit.
        /// The third TakeDamage argument is true only when the target is the same one hit just
        /// before, because enemyTakeDown is reset to one enemy after each hit. Each true result
        /// from TakeDamage adds to multiKill, and the highest count is kept in countKillOneHit.
        /// </summary>
        void LauchAttack1(int number, float damage, float x, float y)
        {
            int multiKill = 0;
            List<UnitEnemyObject> listEnemyHit = new List<UnitEnemyObject>();
            List<UnitEnemyObject> listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {
                if (Vector3.Distance(transform.position, listEnemy[i].transform.position) < 0.75f)
                {
                    bool isCrit = IsCrit();
                    float hitDamage = damage;
                    if (isCrit)
                    {
                        // A crit raises the damage for this target only, to 1.4 times the base.
                        hitDamage += (damage * 0.4f);
                    }

                    if (listEnemy[i].TakeDamage(hitDamage, isCrit, enemyTakeDown.Contains(listEnemy[i]), false))
                        multiKill++;
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(listEnemy[i]);
                    
                    listEnemyHit.Add(listEnemy[i]);
                }
            }


            Vector3 postionTagetAttack = Vector3.zero;
            // Any number other than 1, 2 or 3 leaves the box centred at the world origin.
            if (number == 1)
            {
                postionTagetAttack = Attack1PostionDemon2;
            }
            else if (number == 2)
            {
                postionTagetAttack = Attack2PostionDemon2;
            }
            else if (number == 3)
            {
                postionTagetAttack = Attack3PostionDemon2;
            }

            Collider2D[] hitEnemy = Physics2D.OverlapBoxAll(postionTagetAttack, new Vector2(x, y), 0f,
                LayerMask.GetMask("Enemy"));
            if (hitEnemy.Length > 0)
            {
                foreach (var enemy in hitEnemy)
                {
                    bool isHit = false;
                    for (int j = 0; j < listEnemyHit.Count; j++)
                    {
                        if (listEnemyHit[j] == enemy.GetComponent<UnitEnemyObject>())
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

                    bool isCrit = IsCrit();
                    float hitDamage = damage;
                    if (isCrit)
                    {
                        hitDamage += (damage * 0.4f);
                    }

                    if (monster.TakeDamage(hitDamage, isCrit, enemyTakeDown.Contains(monster), false))
                        multiKill++;
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(monster);
                }
            }

            if (multiKill > countKillOneHit)
            {
                countKillOneHit = multiKill;
            }

            // The AdsNative box is checked only when no enemy collider was inside the box.
            if (hitEnemy.Length > 0)
                return;
            Collider2D adsNative = Physics2D.OverlapBox(postionTagetAttack, new Vector2(x, y), 0f,
                LayerMask.GetMask("AdsNative"));
            if (adsNative != null)
            {
                adsNative.GetComponent<NativeAdsScript>().OnOpen();
            }
        }

        public override void OnMakeDamageSkill1()
        {
            // Spawns three balls at Skill1Ball at scales 0.4, 0.3 and 0.2. Each uses its own
            // launch path on BallSkill1Demon2 and deals twice damageSkill1Demon.
            GameObject skill1 = BattleManager.ins.CreateProjectile(nameWeaponSkill1);
            skill1.transform.position = Skill1Ball;
            skill1.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            skill1.transform.SetParent(BattleManager.ins.transform);
            skill1.GetComponent<BallSkill1Demon2>().LauchProjectile1(damageSkill1Demon * 2f, isFacingRight);
            
            GameObject skill1_2 = BattleManager.ins.CreateProjectile(nameWeaponSkill1);
            skill1_2.transform.position = Skill1Ball;
            skill1_2.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
            skill1_2.transform.SetParent(BattleManager.ins.transform);
            skill1_2.GetComponent<BallSkill1Demon2>().LauchProjectile2(damageSkill1Demon * 2f, isFacingRight);
            
            GameObject skill1_3 = BattleManager.ins.CreateProjectile(nameWeaponSkill1);
            skill1_3.transform.position = Skill1Ball;
            skill1_3.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
            skill1_3.transform.SetParent(BattleManager.ins.transform);
            skill1_3.GetComponent<BallSkill1Demon2>().LauchProjectile3(damageSkill1Demon *2f, isFacingRight);
            
            // Clearing isSkill1 here lets FixedUpdate move the hero again once the balls are out.
            OffEffectSkill();
            isSkill1 = false;
            PlaySoundAttack(skillClips[0]);
        }

        /// <summary>
        /// Refuses to cast while dead, frozen, jumping, in Flash, on cooldown or already in a
        /// Skill-tagged animation.
        /// </summary>
        public override void OnSkill2()
        {
            if (!isAlive)
            {
                return;
            }

            if (isFreeze)
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }

            if (timeSkill2 >= timetoSkill2)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    // Casting skill 2 always leaves weapon 1 selected.
                    if (!isWeapon1)
                    {
                        isWeapon1 = true;
                    }

                    isSkill2 = true;
                    timeSkill2 = 0;
                    BattleManager.ins.OnSkill2();
                    FixMoveWhenUseSkill();
                    anim.SetTrigger("Skill2");
                    PlaySoundAttack(skillClips[1]);
                    OnEffectSkill();
                    // The damage itself comes later in Update while the Skill2 animation plays.
                    listEnemys = SpawnEnemyManager.ins.GetEnemyAlive();
                }
            }
        }

        /// <summary>
        /// Clears only the flag and effect; the pull in Update stops when the Skill2 animation
        /// leaves its state.
        /// </summary>
        public override void TurnOffSkill2()
        {
            isSkill2 = false;
            OffEffectSkill();
        }

        /// <summary>
        /// Same checks as OnSkill2. No damage happens here: the stream starts only when Skill3Demon
        /// sets isSkill3_2, and it clears isSkill3 when it ends.
        /// </summary>
        public override void OnSkill3()
        {
            if (!isAlive)
            {
                return;
            }

            if (isFreeze)
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }

            if (timeSkill3 >= timetoSkill3)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    timeSkill3 = 0;
                    isSkill3 = true;
                    BattleManager.ins.OnSkill3();
                    FixMoveWhenUseSkill();
                    OnEffectSkill();
                    anim.SetTrigger("Skill3");
                    PlaySoundAttack(skillClips[2]);
                }
            }
        }


        public override void Skill3Demon()
        {
            isSkill3_2 = true;
        }

        /// <summary>
        /// Marking the hero not alive freezes Update and FixedUpdate until it is launched again.
        /// </summary>
        public override void WhenChangeHero()
        {
            BattleManager.ins.WhenChangeHero();
            isAlive = false;
        }


        /// <summary>
        /// Stops movement, hides the poison and freeze visuals, then lets BattleManager handle the
        /// swap on death.
        /// </summary>
        public override void Die()
        {
            FixMoveWhenUseSkill();
            if (postionObj != null)
            {
                postionObj.SetActive(false);
            }

            if (freezeObj != null)
            {
                freezeObj.gameObject.SetActive(false);
            }

            BattleManager.ins.WhenChangeHeroDie();
        }

        public override void Flip()
        {
            isFacingRight = !isFacingRight;
            // A sprite renderer takes priority; only when there is none are the Spine skeleton and
            // its light layer mirrored. With neither, just the facing flag changes.
            if (spriteRenderer != null)
            {
                spriteRenderer.flipX = !isFacingRight;
            }

            else if (skeletonAnimator != null)
            {
                skeletonAnimator.skeleton.flipX = !isFacingRight;
                animLight.skeleton.flipX = !isFacingRight;
            }

        }
    }
}
