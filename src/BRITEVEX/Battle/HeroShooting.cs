/*
 * Holds editable gun values for a hero (20 damage per shot, 0.6 s between bullets and 5 units of
 * range by default) and fields for its particles, line renderer, audio and light. Start sets none
 * of them up.
 */
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class HeroShooting : MonoBehaviour
    {
        bool isShooting;

        //gun var
        public int damagePerShot = 20;
        public float timeBetweenBullets = 0.6f;
        public float range = 5f;

        //timer var
        float timer;

        //layer mask
        int shootableMask;

        //2 particel and line drawer
        ParticleSystem gunParticels;
        LineRenderer gunLine;
        AudioSource gunAudio;
        Light gunLight;


       
        void Start()
        {
            
        }
    }
}
