/*
 * Runs a ground enemy with its own Update: each frame it checks ground contact, turns toward the
 * hero and hands off to MoveAndAttack. DoAttack runs a fixed combo of three Attack1 swings with
 * damage, then one Attack2 with damage2, and dm holds the current swing's damage for OnHitAttack.
 * When an Attack2 swing misses, isJumpAttack makes the next attack a jumping Attack3 with damage3.
 * Update sets JumpAttack once the body rises above y 0.5 during Jump1.
 */
using UnityEngine;
using BRITEVEX.Contans;
using BRITEVEX.DB;

namespace BRITEVEX.Battle
{
    public class M7Enemy : UnitEnemyObject
    {
        [SerializeField] M7DB[] dbLv;
        [SerializeField] Transform groundCheck;
        [SerializeField] LayerMask groundLayer;

        /// <summary>
        /// Ground contact is probed each frame with a circle of this radius at groundCheck on
        /// groundLayer, and the result feeds the IsGround animator parameter.
        /// </summary>
        const float groundCheckRadius = 0.05f;

        Collider2D groundCollider;

        bool isGround;

        float damage2;
        float damage3;
        float dm;
        int numberCount;
        bool isJumpAttack;
        bool isStep3;

        public override void LauchEnemy(int level, CONSTANTS.Difficulty diff, bool isSpawnHealth, Vector3 pos)
        {
            int lv = CalcuLevel(level, diff);

            damage = dbLv[lv - 1].damage;
            damage2 = dbLv[lv - 1].damage2;
            damage3 = dbLv[lv - 1].damage3;
            walkSpeed = Extensions.MoveSpeed(dbLv[lv - 1].moveSpeed) - 0.2f;
            runSpeed = Extensions.MoveSpeed(dbLv[lv - 1].moveSpeed) + 0.2f;
            hitPoint = dbLv[lv - 1].health;
            attackPersecond = 1f / dbLv[lv - 1].timeperSec;
            exp = dbLv[lv - 1].exp;

            base.LauchEnemy(lv, diff, isSpawnHealth, pos);
            ShowBarHitPoint();
        }

        public override void OnDeath()
        {
            base.OnDeath();
            if (typeBeHitDown == CONSTANTS.TypeBeHitDown.Miniboss && BattleManager.ins.typeManager == CONSTANTS.TypeManager.Battle)
            {
                BattleManager.ins.BatHitPointBossEnd();
            }
        }

        public override void Update()
        {
            if (heroPlayer == null)
            {
                FindHero();
            }

            if (!heroPlayer.isAlive) return;

            if (!isCanDo) return;

            if (isAlive)
            {
                groundCollider = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);

                if (groundCollider != null)
                {
                    isGround = true;
                }
                else
                {
                    isGround = false;
                }

                anim.SetBool("IsGround", isGround);

                // jump attack
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump1"))
                {
                    // The height test uses the absolute world y, not the height gained since the
                    // jump began.
                    if (transform.position.y > 0.5f)
                    {
                        anim.SetTrigger("JumpAttack");
                    }
                }


                // During EndJump, HitDown or any Attack-tagged state the enemy neither turns nor
                // moves and timeToAttack does not advance, so the cooldown counts only free
                // frames.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("EndJump")) return;
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("HitDown")) return;
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack")) return;

                timeToAttack += Time.deltaTime;

                float distance = heroPlayer.transform.position.x - transform.position.x;

                // Flip character
                if (distance >= 0f && !isFacingRight)
                {
                    Flip();
                }
                else if (distance < 0f && isFacingRight)
                {
                    Flip();
                }

                MoveAndAttack();
            }
        }


        public override void Move()
        {
            float dist = heroPlayer.transform.position.x - transform.position.x;

            float speed = Mathf.Abs(dist) > 3.5f ? runSpeed : walkSpeed;

            float _speed = speed * Time.deltaTime;

            if (Mathf.Abs(dist) >= AttackRange)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    transform.position = Vector2.MoveTowards(transform.position, new Vector2(heroPlayer.transform.position.x, transform.position.y), _speed);
                    anim.SetFloat("Move", Mathf.Abs(dist));
                }
            }
        }

        public override void MoveAndAttack()
        {
            _distance = heroPlayer.transform.position.x - transform.position.x;

            float distanceVer = Mathf.Abs(transform.position.y - heroPlayer.transform.position.y);
            if (Mathf.Abs(_distance) <= AttackRange)
            {
                if (((type == CONSTANTS.EnemyType.Land && distanceVer <= 0.5f) || (type == CONSTANTS.EnemyType.Fly)) && timeToAttack >= 1f / attackPersecond)
                {
                    if (audioSource.isPlaying)
                    {
                        audioSource.Stop();
                    }

                    // check jump attack
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump1"))
                    {
                        return;
                    }

                    DoAttack();
                }
                else
                {
                    if (audioSource.isPlaying)
                    {
                        audioSource.Stop();
                    }
                    anim.SetFloat("Move", 0f);
                }
            }
            else
            {
                Move();

                // The footstep loop plays only while chasing and is stopped once in range.
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
        }

        public override void DoAttack()
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                return;

            // Without a pending jump attack, numberCount rises by one per attack: counts 1 to 3
            // play Attack1 with damage, and count 4 plays Attack2 with damage2, sets isStep3 and
            // wraps to 0. A pending jump attack instead plays Attack3 with an upward impulse of 90
            // and dm = damage3, clears the flag and leaves numberCount and timeToAttack unchanged.
            if (!isJumpAttack)
            {
                numberCount++;

                timeToAttack = 0f;

                if (numberCount <= 3)
                {
                    dm = damage;
                    anim.SetTrigger("Attack1");
                    isStep3 = false;
                }
                else
                {
                    dm = damage2;
                    isStep3 = true;
                    anim.SetTrigger("Attack2");
                    numberCount = 0;
                }
            }
            else
            {
                isStep3 = false;
                anim.SetTrigger("Attack3");
                rigid.AddForce(90f * Vector2.up, ForceMode2D.Impulse);
                dm = damage3;
                Debug.Log(damage3.ToString());
                isJumpAttack = false;
            }
        }

        public override void OnHitAttack()
        {
            if (heroPlayer == null)
            {
                return;
            }

            float distance = Vector3.Distance(transform.position, heroPlayer.transform.position);

            PlaySound(attackClip);
            float distanceVer = Mathf.Abs(transform.position.y - heroPlayer.transform.position.y);
            Debug.Log(dm.ToString()+"//////");
            // The shake is keyed on dm equalling damage3 and happens before the reach check, so a
            // jump attack that misses still shakes the camera.
            if (dm == damage3)
            {
                Camera.main.Shake(CameraShake.Types.LOW, CameraShake.TypesAxis.All);
            }

            if (distance <= AttackRange + 0.25f)
            {
                if ((type == CONSTANTS.EnemyType.Land && distanceVer <= 0.5f) || (type == CONSTANTS.EnemyType.Fly))
                {
                    heroPlayer.TakeDamage(dm);
                    return;
                }
            }

            // Reached only on a miss; after a missed Attack2 the next DoAttack becomes the jump
            // attack.
            if (isStep3)
            {
                isJumpAttack = true;
            }
        }
    }
}
