/*
 * Reward box that, when opened, asks the ad manager to show a native ad and passes Finish and Skip
 * as its completion and cancel callbacks. Show picks the health or coin variant and stores that
 * choice. Finish later reads it to grant either one health pickup or a burst of coins, then closes
 * the box; Skip only closes it.
 */
using System.Collections;
using UnityEngine;


namespace BRITEVEX.Battle
{
    public class NativeAdsScript : MonoBehaviour
    {
        [SerializeField] AudioSource audioOpen;
        [SerializeField] Animator anim;
        private bool isHealth = false;
        private bool isUse;
        private int percent;
        public void Show(bool isHealth)
        {
            audioOpen.Play();
            this.isHealth = isHealth;
            if (!isHealth)
            {
                // Raising layer 1's weight selects the coin look; layer 2 is used for the health
                // look.
                anim.SetLayerWeight(1, 1);
            }
            else
            {
                anim.SetLayerWeight(2, 1);
            }
        }
        void Skip()
        {
            anim.SetTrigger("Close");
          
                Debug.Log("Skip");
           
        }
        void Finish()
        {
            
                if (isHealth)
                {
                    var health = 
                    BattleManager.ins.CreateHealth().GetComponent<HealthScripts>();
                    health.transform.position = transform.position + BRITEVEX.Contans.CONSTANTS.TwoY;
                    health.OnAddForce(5,15);
                }
                else
                {
                    StartCoroutine(SpawnCoin());
                }

                anim.SetTrigger("Close");
          
        }
        IEnumerator SpawnCoin()
        {
            int i = 0;
            // Spawns 20 coins, one every 0.1 s, so the burst lasts about two seconds. It runs on
            // this component alongside the Close trigger that Finish fires right after starting
            // it.
            while (i < 20)
            {
                i++;
                var coin = BattleManager.ins.CreateCoin().GetComponent<CoinScripts>();
                coin.transform.position = transform.position + BRITEVEX.Contans.CONSTANTS.halfOneY;
                coin.OnAddForce(5,5);
                yield return new WaitForSeconds(0.1f);
            }
            yield return null;
        }

        void Update()
        {

        }

        public void OnOpen()
        {
            anim.SetTrigger("Open");
        }
        public void Open()
        {
            AdManager.ins.ShowNativeAds(Finish, Skip);
            audioOpen.Play();
            Debug.Log("Robin test");
        }

     
    }
}
