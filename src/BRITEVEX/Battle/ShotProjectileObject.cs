/*
 * Gun bullet that detects contact itself instead of relying on trigger events. LauchProjectile
 * sets damage, crit flag and facing, zeroes velocity and gives a one-second lifetime, after which
 * Update despawns it. Each physics step, FixedUpdate samples one collider in a 0.2-unit circle at
 * the tip point. A living Enemy takes damage; an Enemy or Ground contact spawns a HitEffectGun
 * effect and returns the bullet to the pool.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class ShotProjectileObject : MonoBehaviour
    {
        [SerializeField] private Transform point;
        private float damage;
        private Rigidbody2D rigid;
        private SkeletonAnimator skeletonAnimator;
        private Collider2D colliderShot;
        private float lifeTime;
        private bool isCrit;
        bool isRight;

        private void Awake()
        {
            skeletonAnimator = GetComponentInChildren<SkeletonAnimator>();
            rigid = GetComponent<Rigidbody2D>();
        }

        // Update is called once per frame
        void Update()
        {
            if (lifeTime > 0)
            {
                lifeTime -= Time.deltaTime;
                if (lifeTime <= 0)
                {
                    DestroyIfSelf();
                    return;
                }
            }
        }

        private void FixedUpdate()
        {
            // OverlapCircle returns a single collider, so when an enemy and the ground both
            // overlap the tip, only one of them is handled that step.
            colliderShot = Physics2D.OverlapCircle(point.position, 0.2f);
            if (colliderShot != null)
            {
                if (colliderShot.tag == "Enemy")
                {
                    var enemy = colliderShot.GetComponent<UnitEnemyObject>();
                    // A dead enemy is ignored, and the bullet keeps flying through it.
                    if (enemy.isAlive)
                    {
                        enemy.TakeDamage(damage, isCrit,false,true);
                        var fx = BattleManager.ins.CreateVFX("HitEffectGun");
                        fx.GetComponent<EffectHitScripts>().LauchEffect();
                        // When facing left, the effect is placed 0.5 units further right and at
                        // the bullet's own height instead of at the tip.
                        if (isRight)
                            fx.transform.position = point.position;
                        else
                            fx.transform.position = new Vector3(point.position.x + 0.5f, transform.position.y, 0);
                        // The effect is flipped when facing right, the opposite of how Flip treats
                        // the bullet's own skeleton.
                        fx.GetComponentInChildren<SkeletonAnimation>().skeleton.flipX = isRight;
                        rigid.velocity = Vector3.zero;
                        DestroyIfSelf();

                    }

                }
                if (colliderShot.tag == "Ground")
                {
                    var fx = BattleManager.ins.CreateVFX("HitEffectGun");
                    fx.transform.position = point.position;
                    fx.transform.rotation = transform.rotation;
                    fx.GetComponent<EffectHitScripts>().LauchEffect();
                    rigid.velocity = Vector3.zero;
                    DestroyIfSelf();
                }
            }
        }

        public void LauchProjectile(Vector3 dic,bool isRight, float damage ,bool iscrit)
        {


            rigid.velocity = Vector3.zero;
            this.isRight = isRight;
            this.damage = damage;
            isCrit = iscrit;
            lifeTime = 1;
            Flip();
        }

        public void DestroyIfSelf()
        {
            SimplePool.Despawn(this.gameObject);
        }

        protected void Flip()
        {
            skeletonAnimator.skeleton.flipX = !isRight;
        }
    }
}
