/*
 * Drives a skill effect on a Spine skeleton. SetAnim places and flips the skeleton, starts the
 * non-looping "War_Skill_02" animation, stores the damage and takes the current list of live
 * enemies. Spine's start event opens a damage window and its complete event closes it. While the
 * window is open, Update damages every listed enemy within 1.5 units of posDamage.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class Skill2Scripts : MonoBehaviour
    {
        [SerializeField] private SkeletonAnimation skeletonAnimation;
        [SerializeField] public Transform posDamage;
        private bool isDamage;
        private float damage;

        private List<UnitEnemyObject> lists;
        private void Start()
        {
            if (skeletonAnimation != null)
            {
                skeletonAnimation.state.Complete += OnEndSpineAnimation;
                skeletonAnimation.state.Start += OnStartSpineAnimation;
            }
        }

        private void Update()
        {
            if (isDamage)
            {
                for (int i = 0; i < lists.Count; i++)
                {
                    // Damage lands on every frame an enemy stays within 1.5 units, not once per
                    // cast, so the total grows with frame rate and animation length.
                    if (Vector3.Distance(posDamage.position, lists[i].transform.position) < 1.5f)
                    {
                        lists[i].TakeDamage(damage);
                    }
                }
            }
        }

        private void OnEndSpineAnimation(Spine.TrackEntry trackEntry)
        {
            isDamage = false;
        }
        private void OnStartSpineAnimation(Spine.TrackEntry trackEntry)
        {
            isDamage = true;
        }

        public void SetAnim(bool isFacingRight, float damage)
        {
            if (!isFacingRight)
            {
                // The skeleton's local offset depends on facing: x = -0.75 when facing left and
                // 2.06 when facing right, with y = -3.4 in both cases.
                skeletonAnimation.transform.localPosition = new Vector2(-0.75f, -3.4f);
            }
            else
            {
                skeletonAnimation.transform.localPosition = new Vector2(2.06f, -3.4f);
            }
            skeletonAnimation.skeleton.flipX = isFacingRight;
            skeletonAnimation.AnimationState.SetAnimation(0, "War_Skill_02", false);

            this.damage = damage;
            // The enemy list is captured once here, so enemies that spawn while the animation
            // plays are never hit by this cast.
            lists = SpawnEnemyManager.ins.GetEnemyAlive();
        }
    }
}
