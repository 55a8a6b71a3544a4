/*
 * Pulses the object on a loop. It widens along x to 1.05 over a curve-driven phase, eases back to
 * scale 1, and starts again.
 */
using UnityEngine;

namespace BRITEVEX.UI
{
    public class AnimScalePack : MonoBehaviour
    {
        public Transform desiredTRansform;
        /// <summary>
        /// Maps the phase to a lerp fraction. Widening ends only when the value reaches about
        /// 0.998, since x = 1 + 0.05 × value must hit 1.0499.
        /// </summary>
        public AnimationCurve transitionSpeed;
        private RectTransform myTransform;
        private float transition;
        private float transition2;

        private Vector3 startScale;
        private Vector3 targetScale;
        private bool isAnim;
        void Start()
        {
            startScale = Vector3.one;
            targetScale = new Vector3(1.05f, 1f, 0f);
        }

        private void Update()
        {

            if (isAnim == false)
            {
                // Dividing by 3 makes the curve's input advance by 1 every 3 seconds; the return
                // phase divides by 6.
                transition += Time.deltaTime / 3;
                var amtAnimate = transitionSpeed.Evaluate(transition);
                transform.localScale = Vector3.Lerp(startScale,targetScale,amtAnimate );
                if (transform.localScale.x >= 1.0499f)
                {
                    isAnim = true;
                    transition = 0;
                }
            }
            else
            {
                transition2 += Time.deltaTime / 6;
                var amtAnimate = transitionSpeed.Evaluate(transition2);
                // Lerps from the current scale, so each frame closes that fraction of the
                // remaining gap; the 1.001 tolerance lets the phase end before the value reaches
                // 1.
                transform.localScale = Vector3.Lerp(transform.localScale,Vector3.one, amtAnimate);
                if (transform.localScale.x <= 1.001f)
                {
                    isAnim = false;
                    transition2 = 0;
                }
            }
        }
    }
}
