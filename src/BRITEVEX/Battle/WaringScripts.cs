/*
 * Plays a warning animation on this object's Image and two extra images: it fills them together,
 * flashes the main image red and white, then empties them. OnWarning starts the coroutine, and
 * Start must already have run to fetch the Image and build the red colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.Battle
{
    public class WaringScripts : MonoBehaviour
    {
        bool isWarning;
        Image img;
        [SerializeField] private Image img1;
        [SerializeField] private Image img2;
        Color32 colorRed;
        int count;
        void Start()
        {
            img = GetComponent<Image>();
            colorRed = new Color32(77,1,1,255);
        }

        void Update()
        {

        }

        public void OnWarning()
        {
     
            StartCoroutine(IEWarning());
        }
        private IEnumerator IEWarning()
        {
        

            // Only the main image's fill ends this loop, and img1 and img2 move by the same steps.
            // At 1.5 per second, filling from 0 takes about two thirds of a second.
            while (img.fillAmount< 1)
            {
                img.fillAmount += Time.deltaTime * 1.5f;
                img1.fillAmount += Time.deltaTime * 1.5f;
                img2.fillAmount += Time.deltaTime * 1.5f;
                yield return new WaitForEndOfFrame();
            }
            count = 0;
            // Each pass takes 0.2 seconds, so the four passes flash for about 0.8 seconds before
            // the images drain.
            while (img.fillAmount >= 1 && count<4)
            {
                
                img.color = colorRed;
                yield return new WaitForSeconds(0.1f);
                img.color = Color.white;
                yield return new WaitForSeconds(0.1f);
                count++;
            }

            while (img.fillAmount > 0)
            {
                img.fillAmount -= Time.deltaTime * 1.5f;
                img1.fillAmount -= Time.deltaTime * 1.5f;
                img2.fillAmount -= Time.deltaTime * 1.5f;
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
    }
}
