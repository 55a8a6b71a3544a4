/*
 * Starts the background track for the current world when the scene begins, and lets other code
 * switch to the boss track or stop playback.
 */
using UnityEngine;

namespace BRITEVEX.Battle
{

    public class SoundBackGround : MonoBehaviour
    {
        private AudioSource audioSource;
        /// <summary>
        /// Slots 0 to 3 hold the tracks for worlds 1 to 4 and slot 4 holds the boss track, so
        /// PlaySoundBoss needs at least five entries.
        /// </summary>
        [SerializeField] private AudioClip[] clips;
        [SerializeField] private AudioClip winClips;
        [SerializeField] private AudioClip loseClips;

        void Start()
        {
            audioSource = GetComponent<AudioSource>();
            // A world outside 1 to 4 matches no case, so nothing plays.
            switch (LevelManager.ins.indexWorld)
            {

                case 1:
                    PlaySound(clips[0]);
                    break;
                case 2:
                    PlaySound(clips[1]);
                    break;
                case 3:
                    PlaySound(clips[2]);
                    break;
                case 4:
                    PlaySound(clips[3]);
                    break;
            }
        }

        void PlaySound(AudioClip clip)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
        
        public void PlaySoundBoss()
        {
            audioSource.clip = clips[4];
            audioSource.Play();
        }

        public void StopSound()
        {
            audioSource.Stop();
        }
    }
}
