/*
 * Drives one skill icon's look and state. Unlock and Lock set the canvas group's alpha to full or
 * 0.2 and keep isUnLock in step. UnLockLight and LockLight swap every light image to the unlocked
 * or locked sprite. Neither pair touches the other's state. Click shows the circle object and
 * returns it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.Upgrade
{
    public class SkillItemScript : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Image[] lightImgs;
        [SerializeField] private Sprite spriteLock;
        [SerializeField] private Sprite spriteUnLock;
        [SerializeField] private GameObject circleObj;
        [SerializeField] private CanvasGroup canvasGr;
        public bool isUnLock = false;
        public void Unlock()
        {
            canvasGr.alpha = 1;
            isUnLock = true;
        }
        public void Lock()
        {
            // An alpha of 0.2 dims the locked item but leaves it visible.
            canvasGr.alpha = 0.2f;
            isUnLock = false;
        }
        public void UnLockLight()
        {
            if (lightImgs.Length>0)
            {
                for(int i=0;i<lightImgs.Length;i++)
                {
                    lightImgs[i].sprite = spriteUnLock;
                }
            }
        }
        public void LockLight()
        {
            if (lightImgs.Length > 0)
            {
                for (int i = 0; i < lightImgs.Length; i++)
                {
                    lightImgs[i].sprite = spriteLock;
                }
            }
        }
        public void UpdateLevel()
        {
        }

        /// <summary>
        /// The same circle object is returned on every call, already active.
        /// </summary>
        public GameObject Click()
        {
            circleObj.SetActive(true);
            return circleObj;
        }
    }
}
