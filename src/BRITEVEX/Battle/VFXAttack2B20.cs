/*
 * Straight-flying attack: Update moves it left or right at speed units per second. The first
 * Player contact calls the stored callback and returns it to SimplePool.
 */
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class VFXAttack2B20 : MonoBehaviour
    {
        public delegate void CallbackOnHitTarget();
        public CallbackOnHitTarget OnHitTarget;
        float speed;
        bool isFacingRight;

        public void LauchAttack(float damage, float speed, bool isFacingRight, CallbackOnHitTarget OnHitTarget)
        {
            this.speed = speed;
            this.isFacingRight = isFacingRight;
            this.OnHitTarget = OnHitTarget;


        }
        void Update()
        {
            if (isFacingRight)
            {
                // Translate works in local space by default, so a rotated object travels along its
                // own x axis.
                transform.Translate(Vector2.right * speed * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector2.left * speed * Time.deltaTime);
            }
        }
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Player")
            {
                OnHitTarget.Invoke();
                // Despawning right after the callback limits each launch to one hit.
                DestroyIfSelf();
                Debug.Log("test damage");

            }
        }

        public void DestroyIfSelf()
        {
            SimplePool.Despawn(this.gameObject);
        }
    }
}
