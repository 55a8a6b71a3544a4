/*
 * Plays one non-looping Spine animation on start and, when it completes, reports a battle loss to
 * BattleManager. The completion handler is attached before the animation starts, and nothing
 * happens if no skeleton is assigned.
 */
using UnityEngine;
using Spine.Unity;

namespace BRITEVEX.Battle
{
    public class DemonDie : MonoBehaviour
    {
        [SerializeField] private SkeletonAnimation skeletonAnimation;
        [SerializeField] private string animationName;

        private void Start()
        {
            if (skeletonAnimation != null)
            {
                skeletonAnimation.state.Complete += OnEndSpineAnimation;
                skeletonAnimation.AnimationState.SetAnimation(0, animationName, false);
            }
        }
        private void OnEndSpineAnimation(Spine.TrackEntry t)
        {
            BattleManager.ins.Lose();
        }
    }
}
