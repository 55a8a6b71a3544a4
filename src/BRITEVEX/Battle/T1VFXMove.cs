/*
 * Moves the object every frame by (x, y) units per second along its own local axes, with values
 * set by Fly. Each time a Player-tagged collider enters its trigger it calls the Fly callback,
 * without despawning.
 */
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class T1VFXMove : MonoBehaviour
    {
        public delegate void CallbackOnHitPlayer();
        public CallbackOnHitPlayer OnHitTarget;
        public float x;
        public float y;

        public void Fly( CallbackOnHitPlayer onhit, float x,float y)
        {
            OnHitTarget = onhit;
            this.x = x;
            this.y = y;

        }
        void Update()
        {
            transform.Translate(new Vector2(x, y) * Time.deltaTime);
        }
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Player")
            {
                OnHitTarget.Invoke();
            }
        }
    }
}
