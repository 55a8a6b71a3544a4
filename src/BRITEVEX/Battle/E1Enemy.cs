/*
 * Runs a melee enemy that chases the hero along x, running when more than 3.5 units away and
 * walking when closer, and swings when in range and off cooldown. MoveAndAttack chooses to chase
 * or attack each frame, DoAttack picks one of two swing animations, and OnHitAttack deals damage
 * only if, at the swing's hit moment, the hero is still within AttackRange + 0.25 and vertically
 * aligned.
 */
using UnityEngine;
using BRITEVEX.Contans;
using BRITEVEX.DB;

namespace BRITEVEX.Battle
{
    public class E1Enemy : UnitEnemyObject
    {
        [SerializeField] M1DB[] dbLv;

        public override void LauchEnemy(int level, CONSTANTS.Difficulty diff, bool isSpawnHealth, Vector3 pos)
        {
            int lv = CalcuLevel(level, diff);

            damage = dbLv[lv - 1].damage;
            // Walk and run speeds sit 0.2 below and above the row's converted move speed. With
            // attackPersecond = 1 / timeperSec, the cooldown 1 / attackPersecond equals
            // timeperSec, e.g. 2 s for a value of 2.
            walkSpeed = Extensions.MoveSpeed(dbLv[lv- 1].moveSpeed) - 0.2f;
            runSpeed = Extensions.MoveSpeed(dbLv[lv - 1].moveSpeed) + 0.2f;
            hitPoint = dbLv[lv - 1].health;
            attackPersecond = 1f/dbLv[lv - 1].timeperSec;
            exp = dbLv[lv - 1].exp;

            base.LauchEnemy(lv, diff, isSpawnHealth, pos);

            ShowBarHitPoint();
        }

        /// <summary>
        /// For a miniboss in Battle mode, the boss health bar is ended after base.OnDeath.
        /// </summary>
        public override void OnDeath()
        {
            base.OnDeath();
            if (typeBeHitDown == CONSTANTS.TypeBeHitDown.Miniboss && BattleManager.ins.typeManager == CONSTANTS.TypeManager.Battle)
            {
                BattleManager.ins.BatHitPointBossEnd();
            }
        }

        public override void Move()
        {
            float distance = heroPlayer.transform.position.x - transform.position.x;

            float speed = Mathf.Abs(distance) > 3.5f ? runSpeed : walkSpeed;

            float _speed = speed * Time.deltaTime;

            // Movement needs the x gap to exceed AttackRange and layer 0 to be outside an
            // Attack-tagged state.
            if (Mathf.Abs(distance) > AttackRange)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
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
            // Uses the same range, alignment and cooldown test as the boss; the looping movement
            // sound stops before a swing and restarts while chasing.
            if (Mathf.Abs(_distance) <= AttackRange)
            {
                if(((type == CONSTANTS.EnemyType.Land && distanceVer <= 0.5f) ||( type == CONSTANTS.EnemyType.Fly)) && timeToAttack >= 1f / attackPersecond)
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
                Move();

                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
        }

        public override void OnHitAttack()
        {
            if (heroPlayer == null)
            {
                return;
            }
            float distance = Vector3.Distance(transform.position, heroPlayer.transform.position);

            float distanceVer = Mathf.Abs(transform.position.y - heroPlayer.transform.position.y);
            if (distance <= AttackRange + 0.25f)
            {
                if ((type == CONSTANTS.EnemyType.Land && distanceVer <= 0.5f) || (type == CONSTANTS.EnemyType.Fly))
                {
                    heroPlayer.TakeDamage(damage);
                }
            }
        }

        public override void DoAttack()
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                return;

            // Random.Range(0, 2) on ints gives 0 or 1, so each swing picks Attack or Attack2 with
            // equal odds; timeToAttack then resets to restart the cooldown.
            float rand = Random.Range(0, 2);

            if (rand > 0)
            {
                anim.SetTrigger("Attack");
            }
            else
            {
                anim.SetTrigger("Attack2");
            }

            PlaySound(attackClip);

            timeToAttack = 0f;
        }
    }
}
