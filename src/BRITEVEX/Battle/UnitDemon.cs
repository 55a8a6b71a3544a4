/*
 * A playable hero that stays in battle for a limited time. Update counts down a 60-second
 * lifespan, keeps the hero inside the camera view, handles ground checks, gravity, keyboard input
 * and combo resets, and runs timed effects such as rage, the poison-like postion effect and the
 * repeating damage of the second skill. FixedUpdate moves the hero and applies jumps, but only
 * when no skill, freeze or locking animation is active. The OnSkill methods check cooldowns and
 * start animations, while the Skill1Demon, Skill2Demon and Skill3Demon overrides apply the damage
 * and clear the skill flags. When the lifespan ends, WhenChangeHero is called or Die runs, control
 * passes to BattleManager.
 */
using BRITEVEX.Contans;
using Spine.Unity;
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class UnitDemon : UnitHeroObject
    {
        /// <summary>
        /// Seconds left before the hero is swapped out. LauchHero and the swap itself reset it to
        /// timeToExits.
        /// </summary>
        private float timeExits;
        float timeToExits = 60f;
        /// <summary>
        /// Radius in world units for the circular hit test in Skill1Demon. The test uses full
        /// Vector3 distance, so vertical offset counts too.
        /// </summary>
        private float radiusSkill1Demon = 3f;
        /// <summary>
        /// Marks the damage phase that Skill2Demon starts. timeSkill2_2 measures the whole phase
        /// against timetoSkill2_2 (2s), and timeEachSkill2_2 measures each tick against
        /// timeEachtoSkill2_2 (0.25s), so a full phase lands about eight ticks.
        /// </summary>
        private bool isSkill2_2;
        private float timeEachSkill2_2;
        private float timeSkill2_2;
        [SerializeField]
        private float timeEachtoSkill2_2 = 0.25f;
        private float timetoSkill2_2 = 2f;
        /// <summary>
        /// World position of unitAnim's Combo3Demon point, or the hero's own position when that
        /// point is null. Combo3Hit centres its hit box here.
        /// </summary>
        Vector3 Combo3 { get { return unitAnim.Combo3Demon != null ? unitAnim.Combo3Demon.GetWorldPosition(unitAnim.transform) : transform.position; } }
        /// <summary>
        /// Each skill timer starts at its cooldown, so all three skills can be used at once,
        /// because the OnSkill methods require timeSkill &gt;= timetoSkill.
        /// </summary>
        public override void LauchHero()
        {
            timeSkill1 = timetoSkill1;
            timeSkill2 = timetoSkill2;
            timeSkill3 = timetoSkill3;
            timeExits = timeToExits;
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
            // The lifespan only runs down when Perloader.ins.isFake is false.
            if (!Perloader.ins.isFake)
            {
                timeExits -= Time.deltaTime;
            }
            // Keeps x within offsetCamera of the camera's x and y between -2 and 3. For example,
            // with the camera at x=10 and offsetCamera 8, x stays between 2 and 18.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x - offsetCamera,
                Camera.main.transform.position.x + offsetCamera), Mathf.Clamp(transform.position.y, -2f, 3f), transform.position.z);

            if (timeExits <= 0f)
            {
                // The swap waits until the current state is not tagged Skill, so a skill animation
                // is not cut off. The timer stays at or below zero, so this check repeats every
                // frame until then. Setting isAlive false stops Update, FixedUpdate and the skill
                // entry points.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    anim.SetTrigger("ChangeHero");
                    isAlive = false;
                    timeExits = timeToExits;
                    return;
                }
            }
            // Landing while isJumpAttack is set ends the jump attack and plays its landing sound.
            groundCollider = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);
            if (groundCollider != null)
            {
                if (isJumpAttack)
                {
                    isJumpAttack = false;
                    PlaySoundAttack(endJumpAttackClip);
                    Debug.Log("Test Jump Attack");
                }
                isGround = true;
            }
            else
            {
                isGround = false;
            }
            anim.SetBool("IsGround", isGround);
            // Rising uses normalGravity, while falling or standing still in the air uses
            // hightGravity, because a y velocity of zero takes the else branch. Standing on ground
            // uses lowGravity.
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
            // These timers grow every frame. The skill timers are reset to zero when a skill fires
            // and are then compared with the skill's cooldown.
            timeToAttack += Time.deltaTime;
            timeSkill1 += Time.deltaTime;
            timeSkill2 += Time.deltaTime;
            timeSkill3 += Time.deltaTime;
            if (Input.GetButtonDown("Jump"))
            {
                OnJump();
            }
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
            if (isUpbutton)
            {
                // After the attack key is released, a pause of more than 0.25s since
                // timeEachAttack resets the combo to zero in both the field and the animator.
                if (Time.time - timeEachAttack > 0.25f)
                {
                    {
                        isUpbutton = false;

                        comboIndex = 0;
                        anim.SetInteger("AttackNumber", comboIndex);
                        anim.SetTrigger("ResetCombo");
                    }
                }
            }
            // A combo that reaches the ComboLast state is reset to zero, and timeToHoldAttack is
            // set to 0.75.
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
                // Rage lasts timetoRage seconds from timeRage, measured with timeSinceLevelLoad.
                if (Time.timeSinceLevelLoad - timeRage > timetoRage)
                {
                    isRage = false;
                }
            }
            if (isSkill2_2)
            {
                timeEachSkill2_2 += Time.deltaTime;
                timeSkill2_2 += Time.deltaTime;
                // The end check runs before the tick check, so a tick that falls due in the last
                // frame still lands. isSkill2 is cleared only here, so FixedUpdate keeps movement
                // blocked for the whole phase.
                if (timeSkill2_2 >= timetoSkill2_2)
                {
                    isSkill2_2 = false;
                    isSkill2 = false;
                    OffEffectSkill();
                    timeSkill2_2 = 0f;
                }
                if (timeEachSkill2_2 >= timeEachtoSkill2_2)
                {
                    // Each tick hits every live enemy strictly in front of the hero and less than
                    // 4 units away on x, whatever its height, for DamageSkill2 * 2.
                    var list = SpawnEnemyManager.ins.GetEnemyAlive();
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (isFacingRight)
                        {
                            if (list[i].transform.position.x - transform.position.x > 0)
                            {
                                if (list[i].transform.position.x - transform.position.x < 4)
                                {
                                    list[i].TakeDamage(DamageSkill2 * 2f);
                                }
                            }
                        }
                        else
                        {
                            if (transform.position.x - list[i].transform.position.x > 0)
                            {
                                if (transform.position.x - list[i].transform.position.x < 4)
                                {
                                    list[i].TakeDamage(DamageSkill2 * 2f);
                                }
                            }
                        }
                    }
                    timeEachSkill2_2 = 0f;
                }
            }
            if (isPostion)
            {
                // Once timeToPostion has passed, the effect ends and its object is hidden. Until
                // then, the hero takes damagePostion / 5 each time more than one second has built
                // up.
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
                    if (timeEachPostion > 1)
                    {
                        timeEachPostion = 0;
                        TakeDamage(damagePostion / 5);
                        Debug.Log("test");
                    }
                }
            }

        }
        private void FixedUpdate()
        {
            // Movement is skipped while the hero is dead, frozen, using a skill, in a Skill-tagged
            // state or in ComboLast, so skills and the final combo hit keep the hero in place.
            if (!isAlive)
            {
                return;
            }
            if (isFreeze)
            {
                return;
            }
            if (isSkill1 || isSkill2 || isSkill3)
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
            // isJump stays true, and the jump velocity is applied on every physics step, until the
            // animator reaches the Jump state. Reaching that state clears it.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
            {
                isJump = false;
                anim.SetBool("Jump", isJump);
                Debug.Log("test Jump 2 ");
            }
            {
                // Passes the joystick's horizontal input to OnMove. The facing and velocity code
                // below reads hMove.
                OnMove(joyStick.InputDirection.x);
            }
            // During End_JumpAttack the hero may only turn to face the input; its velocity is left
            // unchanged.
            if(anim.GetCurrentAnimatorStateInfo(0).IsName("End_JumpAttack")) {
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
                Debug.Log("test Jump");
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
            // During a combo the hero moves at a tenth of runSpeed. For example, with runSpeed 5
            // and hMove 1, it moves at 0.5 instead of 5.
            if (comboIndex <= 0)
            {
                rigid.velocity = new Vector2(hMove * runSpeed, rigid.velocity.y);
            }
            else
            {
                rigid.velocity = new Vector2(hMove * (runSpeed / 10), rigid.velocity.y);
            }
        }
        public override void OnHitAttack()
        {
            // Passes twice damageWeapon1 to LauchAttack and plays a random clip from attackClip.
            LauchAttack(damageWeapon1 * 2, 3f, 2.5f);
            PlaySoundAttack(attackClip[Random.Range(0, attackClip.Length)]);
        }
        public override void AttackCombo3Demon()
        {
        }
        void Combo3Hit()
        {
            // Hits everything on the Enemy layer inside a 0.5 by 1 box at Combo3 for DamageWeapon1
            // * 2. Each collider hit needs a UnitEnemyObject component.
            Collider2D[] targets = Physics2D.OverlapBoxAll(Combo3, new Vector2(.5f, 1), 0, LayerMask.GetMask("Enemy"));
            if (targets.Length > 0)
            {
                foreach (Collider2D target in targets)
                {
                    target.GetComponent<UnitEnemyObject>().TakeDamage(DamageWeapon1 * 2);
                }
            }
        }
        /// <summary>
        /// Starts skill 1 only if the hero is alive, not frozen, not in the Jump state, off
        /// cooldown and not already in a Skill-tagged state. FixMoveWhenUseSkill and isSkill1 then
        /// hold the hero still.
        /// </summary>
        public override void OnSkill1()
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
            if (timeSkill1 >= timetoSkill1)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    isSkill1 = true;
                    timeSkill1 = 0f;
                    anim.SetTrigger("Skill1");
                    BattleManager.ins.OnSkill1();
                    OnEffectSkill();
                    FixMoveWhenUseSkill();
                }
            }
        }
        /// <summary>
        /// Shakes the camera, damages every live enemy within radiusSkill1Demon for DamageSkill1 *
        /// 2, and then clears isSkill1 so movement can resume.
        /// </summary>
        public override void Skill1Demon()
        {
            CameraExtension.Shake(Camera.main, CameraShake.Types.LOW, CameraShake.TypesAxis.All);
            var list = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < list.Count; i++)
            {
                if (Vector3.Distance(transform.position, list[i].transform.position) < radiusSkill1Demon)
                {
                    list[i].TakeDamage(DamageSkill1 * 2f);
                }
            }
            isSkill1 = false;
            PlaySoundAttack(skillClips[0]);
            OffEffectSkill();
        }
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
            // Unlike skill 1, skill 2 is also refused during the Flash state.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }
            if (timeSkill2 >= timetoSkill2)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    timeSkill2 = 0f;
                    isSkill2 = true;
                    BattleManager.ins.OnSkill2();
                    FixMoveWhenUseSkill();
                    OnEffectSkill();
                    anim.SetTrigger("Skill2");
                    PlaySoundAttack(skillClips[1]);
                }
            }
        }
        public override void Skill2Demon()
        {
            // Only starts the timed phase. The damage ticks and the clearing of isSkill2 happen in
            // Update.
            isSkill2_2 = true;
        }
        /// <summary>
        /// Uses the same checks as skill 2, then sets isSkill3, which Skill3Demon clears.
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
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
            {
                return;
            }
            if (timeSkill3 >= timetoSkill3)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                {
                    timeSkill3 = 0f;
                    isSkill3 = true;
                    BattleManager.ins.OnSkill3();
                    FixMoveWhenUseSkill();
                    OnEffectSkill();
                    anim.SetTrigger("Skill3");

                    Debug.Log("Test Skill 3 Demon");
                    PlaySoundAttack(skillClips[2]);
                }
            }
        }
        public override void Skill3Demon()
        {
            // Hits every live enemy on the side the hero faces, with no distance limit, for
            // DamageSkill2 * 2.
            var list = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < list.Count; i++)
            {
                if (isFacingRight)
                {
                    if (list[i].transform.position.x > transform.position.x)
                    {
                        list[i].TakeDamage(DamageSkill2 * 2f);
                    }
                }
                else
                {
                    if (list[i].transform.position.x < transform.position.x)
                    {
                        list[i].TakeDamage(DamageSkill2 * 2f);
                    }
                }
            }
            isSkill3 = false;
            OffEffectSkill();
        }
        public override void WhenChangeHero()
        {
            // Hands the swap to BattleManager and sets isAlive false, which stops Update,
            // FixedUpdate and the skills.
            BattleManager.ins.WhenChangeHero();
            isAlive = false;
        }
        public override void Die()
        {
            // Stops movement, hides the postion and freeze effects if they exist, and reports the
            // death to BattleManager. It does not set isAlive itself.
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

    }
}
