/*
 * Drives a projectile after one of the Fly methods launches it. The physics launchers clear the
 * Rigidbody2D velocity and push it with one AddForce whose x sign follows facing. FlyTranslate
 * instead stores a speed that Update uses to move Meteor projectiles straight at their target.
 * Update also despawns anything below y = -3, keeps Single and Meteor sprites aimed along the
 * start-to-target line and runs the optional lifetime set by AutoDestroyAfter. Trigger contacts
 * report Player hits through OnHitTarget and ground hits through OnHitTarget2, then return the
 * object to SimplePool.
 */
using DG.Tweening;
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class ProjectileObject : MonoBehaviour
    {
        public enum ProjectileType
        {
            Single = 1,
            Bomb = 2,
            Meteor =3,
            SingleSpine =4
        }
        public enum TargeType
        {
            None =0,
            Unit = 1,
            Position = 2,
        }
        /// <summary>
        /// Callbacks receive the projectile itself and run before it is despawned, so handlers can
        /// still read its position or target.
        /// </summary>
        public delegate void CallbackOnHitTarget(ProjectileObject projectile);
        public CallbackOnHitTarget OnHitTarget;
        public CallbackOnHitTarget OnHitTarget2;
        public UnitHeroObject target;
        private Rigidbody2D rigid;
        private Vector2 targetPos;
        private Vector2 startPos;
        private Vector3 nextPos;
        /// <summary>
        /// Unit keeps the projectile alive after a Player hit; any other value despawns it on that
        /// hit.
        /// </summary>
        [SerializeField] TargeType Type;
        [SerializeField] ProjectileType projectileType;
        private float _lifetime;
        public float offset;
        private float speedTranslate;
        private bool isCheckGround;
        /// <summary>
        /// Needs rigid, which Awake caches, so it must not be called before Awake. A positive
        /// localScale.x sends the push to the left: scale 1 gives (-17, 6), scale -1 gives (17, 6).
        /// </summary>
        public void FlyToPostionM2(Vector3 endPos, CallbackOnHitTarget onHit, float speed = 1f)
        {

            rigid.velocity = Vector2.zero;
            targetPos = endPos;
            startPos = transform.position;
            OnHitTarget = onHit;
            rigid.AddForce(new Vector2(transform.localScale.x > 0 ? -17 : 17, 6));

        }
        public void FlyToPostionM5(Vector3 endPos, CallbackOnHitTarget onHit, float speed)
        {

            rigid.velocity = Vector2.zero;
            targetPos = endPos;
            OnHitTarget = onHit;
            rigid.AddForce(new Vector2(transform.localScale.x > 0 ? -14 : 14, 4));


        }
        public void FlyToPostionM3(Vector3 endPos, CallbackOnHitTarget onHit, float speed)
        {

            rigid.velocity = Vector2.zero;
            targetPos = endPos;
            OnHitTarget = onHit;
            rigid.AddForce(new Vector2(transform.localScale.x > 0 ? -11 : 11, 0));


        }

        public void FlyToPostionE3(Vector3 endPos, CallbackOnHitTarget onHit, float speed = 1f)
        {

            rigid.velocity = Vector2.zero;
            targetPos = endPos;
            startPos = transform.position;
            OnHitTarget = onHit;
            rigid.AddForce(new Vector2(transform.localScale.x>0?-11:11, 0));


        }
        /// <summary>
        /// x and y are the force components, with x mirrored by facing as in the fixed-value
        /// launchers.
        /// </summary>
        public void FlyToPostionE2(Vector3 endPos, CallbackOnHitTarget onHit, float speed,int x,int y = 0)
        {

            rigid.velocity = Vector2.zero;
            targetPos = endPos;
            startPos = transform.position;
            OnHitTarget = onHit;
            rigid.AddForce(new Vector2(transform.localScale.x > 0 ? -x : x, y));


        }

        /// <summary>
        /// Also arms ground detection. OnTriggerEnter2D then calls onhit2 on Ground contact without
        /// a null check, so onhit2 must be supplied.
        /// </summary>
        public void FlyToPostion(Vector3 endPos, CallbackOnHitTarget onHit,CallbackOnHitTarget onhit2,int x,int y = 0)
        {

            rigid.velocity = Vector2.zero;
            targetPos = endPos;
            startPos = transform.position;
            OnHitTarget = onHit;
            OnHitTarget2 = onhit2;
            isCheckGround = true;
            rigid.AddForce(new Vector2(transform.localScale.x > 0 ? -x : x, y));


        }



        public void FlyToPostionM6(Vector3 endPos, CallbackOnHitTarget onHit, float speed)
        {

            rigid.velocity = Vector2.zero;
            targetPos = endPos;
            OnHitTarget = onHit;
            rigid.AddForce(new Vector2(transform.localScale.x > 0 ? -11 : 11, 0));




        }




        /// <summary>
        /// Only stores state. Motion comes from Update, which moves the object by speedTranslate
        /// units per second, and only for Meteor projectiles.
        /// </summary>
        public void FlyTranslate(Vector3 targetPos, float speed, CallbackOnHitTarget onhit, bool isRight)
        {

            this.targetPos = targetPos;
            speedTranslate = speed;

            OnHitTarget = onhit;

            startPos = transform.position;


        }
        public void FlyTranslate(Vector3 targetPos, float speed, CallbackOnHitTarget onhit,CallbackOnHitTarget onhit2, bool isRight)
        {

            this.targetPos = targetPos;
            speedTranslate = speed;
            OnHitTarget2 = onhit2;
            OnHitTarget = onhit;
            isCheckGround = true;
          
            startPos = transform.position;


        }

        void Awake()
        {
            rigid = GetComponent<Rigidbody2D>();

        }

        public void DestroyIfSelf()
        {
            SimplePool.Despawn(gameObject);
        }

        // Update is called once per frame
        void Update()
        {
            // Anything at or below y = -3 is despawned at once, and the rest of the frame is
            // skipped.
            if (transform.position.y <= -3)
            {
                DestroyIfSelf();
                return;
            }
            if (projectileType == ProjectileType.Single) {

                // Uses the start-to-target direction, not the current velocity, so the angle stays
                // fixed for the whole flight. For a leftward target the vector is reversed, which
                // keeps the angle within -90..90 degrees.
                if (targetPos.x > startPos.x)
                {
                    transform.rotation = LookAt2D(targetPos - startPos);
                }

                else
                {
                    transform.rotation = LookAt2D(startPos - targetPos);
                }
            }
            if (projectileType == ProjectileType.Meteor)
            {
                transform.position = Vector2.MoveTowards(transform.position, targetPos, speedTranslate * Time.deltaTime);
                // MoveTowards lands exactly on targetPos once the remaining distance fits in one
                // step, so this equality holds on arrival.
                if (this.transform.position.ToVector2() == targetPos)
                {

                    DestroyIfSelf();


                }
                if (targetPos.x > startPos.x)
                {
                    transform.rotation = LookAt2D(targetPos - startPos);
                }

                else
                {
                    transform.rotation = LookAt2D(startPos - targetPos);
                }


            }
            // A lifetime of 0 or less means no timeout. For example, AutoDestroyAfter(2) despawns
            // after about two seconds, and a Bomb projectile leaves a VFXBomb at its last
            // position.
            if (_lifetime > 0)
            {
                _lifetime -= Time.deltaTime;
                if (_lifetime <= 0)
                {
                    if (projectileType == ProjectileType.Bomb)
                    {
                        var vfx = BattleManager.ins.CreateVFX("VFXBomb");
                        vfx.transform.position = this.transform.position;
                        vfx.transform.SetParent(BattleManager.ins.transform);
                    }
                    DestroyIfSelf();
                }
            }
        }

        public void AutoDestroyAfter(float time)
        {
            _lifetime = time;

        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag.Equals("Player"))
            {
                if (OnHitTarget == null)
                {
                    return;

                }
                // Invoked before despawning, so the handler sees this object's current position.
                OnHitTarget.Invoke(this);

                if (Type == TargeType.Unit)
                {
                    return;
                }
                DestroyIfSelf();
            }
            if (other.tag.Equals("Ground")&&isCheckGround)
            {
                OnHitTarget2.Invoke(this);
                DestroyIfSelf();
            }
        }

        private Quaternion LookAt2D(Vector2 forwards)
        {
            // Example: direction (3, 1) gives an atan2 of about 18.4 degrees. With offset 1 that
            // is the z rotation; with offset 2 it halves to about 9.2.
            return Quaternion.Euler(0, 0, Mathf.Atan2(forwards.y, forwards.x) * Mathf.Rad2Deg / offset);
        }
    }
}
