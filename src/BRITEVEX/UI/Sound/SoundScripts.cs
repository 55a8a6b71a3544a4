/*
 * Plays short UI sound effects through one AudioSource, reached from other code through the static
 * ins field. The first instance to start claims ins, and later instances destroy their GameObject.
 * When a is 0, the object also survives scene loads.
 */
using UnityEngine;

namespace BRITEVEX.UI.Sound
{
    public class SoundScripts : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start, not Awake, so it stays null until the first instance's Start has run.
        /// </summary>
        public static SoundScripts ins;
        public int a;

        
        AudioSource audioSource;
        [SerializeField] private AudioClip clipButton;
        [SerializeField] private AudioClip buyButton;
        [SerializeField] private AudioClip startGameButton;
        [SerializeField] private AudioClip popup;
        [SerializeField] private AudioClip claimRank;
        [SerializeField] private AudioClip selectHero;
        [SerializeField] private AudioClip buyHero;
        void Start()
        {
            if (ins == null)
            {
                ins = this;
                
            }
            else { Destroy(gameObject); }
            // A duplicate still runs this line and the next ones, since Destroy takes effect only
            // at the end of the frame.
            audioSource = GetComponent<AudioSource>();
            if (a == 0)
            {
                
                DontDestroyOnLoad(gameObject);
            }
            
        }

        /// <summary>
        /// PlayOneShot lets clips overlap instead of replacing the source's assigned clip; the
        /// methods below work the same way.
        /// </summary>
        public void PlayOneShoot()
        {
            audioSource.PlayOneShot(clipButton);
        }
        public void PlayOneShootBuy()
        {
            audioSource.PlayOneShot(buyButton);
        }
        public void PlayOneShootStartGame()
        {
            audioSource.PlayOneShot(startGameButton);
        }
        public void PlayOneShootPopup()
        {
            audioSource.PlayOneShot(popup);
        }
        public void PlayOneShootClaim()
        {
            audioSource.PlayOneShot(claimRank);
        }
        public void PlayOneShootSelectHero()
        {
            
            audioSource.PlayOneShot(selectHero);
            Debug.Log("dev test");
        }
        public void PlayOneShootBuyHero()
        {
            audioSource.PlayOneShot(buyHero);
        }
    } 
}
