/*
 * Hit area that arms 0.4 seconds after LauchAttack resets its timer. It then calls the callback
 * once, for the first Player collider found inside its trigger, and disarms.
 */
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class VFXA2 : MonoBehaviour
    {
        public delegate void CallbackOnHitPlayer();
        public CallbackOnHitPlayer OnHitTarget;

        private float timeAttack;
        bool isAttack;
        bool firstTime;

        public void LauchAttack(CallbackOnHitPlayer onHit)
        {
            OnHitTarget = onHit;
            timeAttack = 0;
            isAttack = false;
            firstTime = false;
        }

        void Update()
        {
            timeAttack += Time.deltaTime;
            // firstTime stops the timer from re-arming after the hit, so each LauchAttack yields
            // at most one callback.
            if (timeAttack >= 0.4f && !firstTime)
            {
                firstTime = true;
                isAttack = true;
            }
        }
        private void OnTriggerStay2D(Collider2D other)
        {
            if (isAttack && other.tag == "Player")
            {
                OnHitTarget.Invoke();
                isAttack = false;
            }
        }
    }
}
