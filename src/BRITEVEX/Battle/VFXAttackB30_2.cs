/*
 * Wave-shaped attack. pos is a base point that advances along transform.right, or against it when
 * facing left, at speed units per second. Each frame the object is placed at that point plus a
 * sine offset of up to 1.5 units along transform.up. The first Player contact calls the stored
 * callback and despawns it.
 */
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class VFXAttackB30_2 : MonoBehaviour
    {
        public delegate void CallbackOnHitTarget();
        public CallbackOnHitTarget OnHitTarget;
        float speed;
        bool isFacingRight;
        private Vector3 pos;

        private float frequency = 5f;
        private float magnitude = 1.5f;
        private Vector3 localScale;

        public void LauchAttack(float damage, float speed, bool isFacingRight, CallbackOnHitTarget OnHitTarget)
        {
            this.speed = speed;
            this.isFacingRight = isFacingRight;

            this.OnHitTarget = OnHitTarget;
            // Captures the start point the wave advances from.
            pos = transform.position;
        }
        void Update()
        {
            if (isFacingRight)
            {
                MoveRight();
            }
            else
            {

                MoveLeft();
            }

        }
        void MoveRight()
        {

            pos += transform.right * Time.deltaTime * speed;
            // The phase comes from global Time.time, not time since launch. With frequency 5 one
            // full wave takes about 1.26 s, and the first frame can already sit up to 1.5 units
            // off the launch line.
            transform.position = pos + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;
        }

        void MoveLeft()
        {
            pos -= transform.right * Time.deltaTime * speed;
            transform.position = pos + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;
        }
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Player")
            {
                OnHitTarget.Invoke();
                DestroyIfSelf();
            }
        }

        public void DestroyIfSelf()
        {
            SimplePool.Despawn(this.gameObject);
        }
    }
}
