/*
 * Connects a Spine-animated unit's skeleton and animator to its game logic. The bone properties
 * search the skeleton by name, so callers can read weapon, projectile and effect bones; each
 * returns null when there is no SkeletonAnimator. The public event methods forward to the
 * UnitHeroObject or UnitEnemyObject chosen by type, and do nothing when the type does not match.
 * Awake caches the components and the fill-phase shader property, and Start subscribes
 * SetSpeedAnimation to the battle's speed event. The flash routine briefly raises the mesh's fill
 * phase through a MaterialPropertyBlock, then clears it.
 */
using System.Collections;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace BRITEVEX.Battle
{
    public class UnitAnimation : MonoBehaviour
    {
        /// <summary>
        /// Selects which unit object each forwarding method calls. For Hero or Enemy, only the
        /// matching field is read, so the other may stay unassigned.
        /// </summary>
        public TypeCharacter type;
        public UnitEnemyObject unitEnemyObject;
        public UnitHeroObject unitHeroObject;

        /// <summary>
        /// Animator whose speed SetSpeedAnimation changes; Awake takes it from the same GameObject.
        /// </summary>
        private Animator anim;

        /// <summary>
        /// Null when the GameObject has no SkeletonAnimator; every bone property then returns null
        /// without logging.
        /// </summary>
        private SkeletonAnimator skeletonAnimator;

        /// <summary>
        /// Must exist on the same GameObject, because Awake calls SetPropertyBlock on it
        /// immediately.
        /// </summary>
        private MeshRenderer meshRenderer;
        /// <summary>
        /// Per-renderer override of shader values, so the flash changes this unit only and not the
        /// shared material.
        /// </summary>
        private MaterialPropertyBlock block;

      
        private Animator damageImgAnim;

        private const string DamageImgAnim = "DamageImage";

        /// <summary>
        /// Unlike the other bone properties, a missing head bone returns null without an error log.
        /// </summary>
        public Bone HeadBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    return skeletonAnimator.skeleton.FindBone("dau");
                }
                return null;
            }
        }

        /// <summary>
        /// Tries the name sword2 first and falls back to sword_02, logging an error only when
        /// neither exists; callers must handle the null that follows.
        /// </summary>
        public Bone SwordBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("sword2");

                    if (bone == null)
                    {
                        bone = skeletonAnimator.skeleton.FindBone("sword_02");
                    }
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone sword"));
                    }
                    return bone;
                }
                return null;
            }
        }

        /// <summary>
        /// Each read searches the skeleton by name again. A missing bone is logged and returned as
        /// null, so callers must check the result; the properties below follow the same pattern
        /// with other bone names.
        /// </summary>
        public Bone Combo5Bone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("Normal_combo_03");

                   
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone Normal_combo_03"));
                    }

                    return bone;
                }
                return null;
            }
        }

        public Bone Skill2Bone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("Dame_Skill_02");

                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone Dame_Skill_02 "));
                    }

                    return bone;
                }
                return null;
            }
        }

        /// <summary>
        /// Paired with ShootBone2, which looks up a second bone under its own name and logs its own
        /// absence.
        /// </summary>
        public Bone ShootBone1
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("Dan_Sung_1");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone Dan_Sung_1 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone JumpShootBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("JumpShoot");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone JumpShoot "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone ShootBone2
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("Dan_Sung_2");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone Dan_Sung_2 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone Combo3Demon
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("bone13");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone bone13 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone RopeBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("canroi12");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone canroi12 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        /// <summary>
        /// The three Demon2 properties differ only in the name suffix, 1_4, 2_4 and 3_4, and each
        /// missing bone is logged separately.
        /// </summary>
        public Bone Demon2_1_4Bone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("xuctu1_4");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone xuctu1_4 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone Demon2_2_4Bone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("xuctu2_4");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone xuctu2_4 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone Demon2_3_4Bone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("xuctu3_4");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone xuctu3_4 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        /// <summary>
        /// Searches bone_xoay2, a different name from the shoot bone read by ShootBoneMap2.
        /// </summary>
        public Bone ShootBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("bone_xoay2");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone bone_xoay2 "));
                    }
                    return bone;

                }
                return null;
            }
        }

        /// <summary>
        /// Looks up the same name as Attack2B20, so both properties return the same bone of a given
        /// skeleton.
        /// </summary>
        public Bone ShootBoneMap2
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("shoot");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone shoot"));
                    }

                    return bone;
                }
                return null;
            }
        }

        /// <summary>
        /// Searches bom1, a different bone from bom, which HeadShootBone reads.
        /// </summary>
        public Bone BombBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("bom1");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone bom1 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        /// <summary>
        /// The searched name contains an accented character and must match the skeleton data
        /// exactly; the error message spells it without the accent.
        /// </summary>
        public Bone HammerBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("rìu");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone riu "));
                    }
                    return bone;
                   
                }
                return null;
            }
        }

        /// <summary>
        /// Searches for the bone literally named bone; the log text calls it B10 instead.
        /// </summary>
        public Bone BoneB10
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("bone");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone B10 "));
                    }
                    return bone;

                }
                return null;
            }
        }

        public Bone HeadShootBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("bom");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone bom "));
                    }
                    return bone;

                }
                return null;
            }
        }

        public Bone HookBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("moc");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone moc "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone BallSkillBone
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("ball");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone ball "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone Attack2B20
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("shoot");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone shoot "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone Attack2RageB20
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("eff2");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone eff2 "));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone F2Enemy
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("bong");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone bong "));
                    }
                    return bone;
                }
                return null;
            }
        }

        /// <summary>
        /// shoot_2 and shoot_3, read by the next property, are distinct from the plain shoot bone
        /// read by Attack2B20.
        /// </summary>
        public Bone Attack2B30_1
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("shoot_2");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone shoot_2"));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone Attack2B30_2
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("shoot_3");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone shoot_3"));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone Attack1A2
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("shoot_eff_atk1");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone shoot_eff_atk1"));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone Attack2A2
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("eff_ban_set_atk2");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone eff_ban_set_atk2"));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone AttackA5
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("qua_cau_bang");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone qua_cau_bang"));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone AttackA7
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("dan");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone dan"));
                    }
                    return bone;
                }
                return null;
            }
        }

        public Bone AttackZ2
        {
            get
            {
                if (skeletonAnimator != null)
                {
                    var bone = skeletonAnimator.skeleton.FindBone("qua_cau");
                    if (bone == null)
                    {
                        Debug.LogError(string.Format("Can't find bone qua_cau"));
                    }
                    return bone;
                }
                return null;
            }
        }

        /// <summary>
        /// Runs before Start, so the components and block are ready before any event or flash call;
        /// a missing MeshRenderer makes it throw.
        /// </summary>
        void Awake()
        {
            skeletonAnimator = GetComponent<SkeletonAnimator>();
            anim = GetComponent<Animator>();
            meshRenderer = GetComponent<MeshRenderer>();

            block = new MaterialPropertyBlock();
            // Applies the still-empty block at once, so later flash calls only need to update it.
            meshRenderer.SetPropertyBlock(block);

            // Caching the property ID lets the flash methods set the value without a string lookup
            // on each call.
            _FillPhase = Shader.PropertyToID("_FillPhase");
        }

        /// <summary>
        /// Subscribes in Start, so BattleManager.ins must already exist when the unit starts.
        /// </summary>
        void Start()
        {
            BattleManager.ins.SpeedAnimation.AddListener(SetSpeedAnimation);
        }

        /// <summary>
        /// Only heroes react; for an enemy the call does nothing.
        /// </summary>
        public void OnAppear()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnAppear();
            }
        }

        /// <summary>
        /// Forwards for both types, unlike most handlers here, which serve only heroes or only
        /// enemies.
        /// </summary>
        public void OnHitAttack()
        {
            if (type == TypeCharacter.Enemy)
            {
                unitEnemyObject.OnHitAttack();
            }
            else if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnHitAttack();
            }
        }

        /// <summary>
        /// Enemy-only counterpart of OnHitAttack, calling the enemy's second hit method.
        /// </summary>
        public void OnHitAttackEnemy2()
        {
            if (type == TypeCharacter.Enemy)
            {
                unitEnemyObject.OnHitAttack2();
            }
        }

        public void OnHitAttack2_4()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnHitAttack2_4();
            }
        }

        /// <summary>
        /// Hero-only; calls OnHitAttack4, not a method named after this handler.
        /// </summary>
        public void OnCombo4()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnHitAttack4();
            }
        }

        /// <summary>
        /// Hero-only; calls AttackCombo5 on the hero object.
        /// </summary>
        public void OnComboAttack5()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.AttackCombo5();
            }
        }

        public void OnCombo8()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnCombo8();
            }
        }
        //Combo New
        public void OnHitCombo5New()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnHitAttack5();
            }
        }

        public void OnHitAttack2New()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnHitAttack2();
            }
        }

        public void OnHitAttack2_10()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnHitAttack2_10();
            }
        }

        public void OnHitAttack2_10_2()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnHitAttack2_10_2();
            }
        }

        public void OnEndJumpAttack()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.EndJumpAttack();
            }
        }

        public void MakeDamgeSkill1()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.OnMakeDamageSkill1();
            }
        }

        public void JumpShoot()
        {
            if (type == TypeCharacter.Hero)
            {
            }
        }

        public void OnSkill3()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.MakeDamageSkill3();
            }
        }

        /// <summary>
        /// Pairs with OffSkill2: this handler calls TurnOnSkill2 on the hero and the other calls
        /// TurnOffSkill2.
        /// </summary>
        public void OnSkill2()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.TurnOnSkill2();
            }
        }

        public void OffSkill2()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.TurnOffSkill2();
            }
        }

        public void OnSkill4()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.MakeSkill4();
            }
        }
        /// <summary>
        /// Forwards to the hero, which makes the combo choice; nothing is decided here.
        /// </summary>
        public void RandomCombo()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.RandomCombo();
            }
        }

        public void ShootAttack1()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.Shotting1();
            }
        }

        public void ShootAttack2()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.Shotting2();
            }
        }

        /// <summary>
        /// Any type other than Enemy goes to unitHeroObject here, whereas the other hero handlers
        /// check for Hero explicitly.
        /// </summary>
        public void OnDead()
        {
            if (type == TypeCharacter.Enemy)
            {
                unitEnemyObject.OnDeath();
            }
            else
            {
                unitHeroObject.OnDeath();
            }

        }
        /// <summary>
        /// From here the handlers are enemy-only and call the matching methods on unitEnemyObject;
        /// for a hero they do nothing.
        /// </summary>
        public void OnBack()
        {
            if (type == TypeCharacter.Enemy)
            {
                unitEnemyObject.OnBack();
            }
        }

        public void OnSkill()
        {
            if (type == TypeCharacter.Enemy)
            {
                unitEnemyObject.OnSkill();
            }
        }

        public void OnEndAttack2()
        {
            if (type == TypeCharacter.Enemy)
            {
                unitEnemyObject.OnEndAttack2();
            }
        }

        public void OnPullOn()
        {
            if (type == TypeCharacter.Enemy)
            {
                unitEnemyObject.PullOn();
            }
        }

        public void OnAttack2RageB20()
        {
            if (type == TypeCharacter.Enemy)
            {
                unitEnemyObject.OnAttack2RageB20();
            }
        }

        /// <summary>
        /// From here the handlers are hero-only again, forwarding to the hero's Demon-suffixed
        /// attack and skill methods.
        /// </summary>
        public void OnComboAttack3Demon()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.AttackCombo3Demon();
            }
        }
        public void OnSkill1Demon()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.Skill1Demon();
            }
        }

        public void OnSkill2Demon()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.Skill2Demon();
            }
        }

        public void OnSkill3Demon()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.Skill3Demon();
            }
        }

        public void OnChangeHero()
        {
            if (type == TypeCharacter.Hero)
            {
                unitHeroObject.WhenChangeHero();
            }
        }

        public void SetAnimation(UnitState state)
        {
            switch (state)
            {
                case UnitState.Idle:
                    break;

                case UnitState.Run:
                    break;

                case UnitState.Attack:
                    break;

                case UnitState.Jump:
                    break;

                case UnitState.JumpAttack:
                    break;

                case UnitState.End_JumpAttack:
                    break;

                case UnitState.Flash:
                    break;
            }
        }

        //flash when get damage
        private bool isIEnumerator;
        /// <summary>
        /// _FillPhase receives its shader property ID in Awake and is the value the flash methods
        /// write.
        /// </summary>
        private int fillAlpha, fillColor, _FillPhase;

        /// <summary>
        /// Each call starts a separate coroutine, and the first to finish resets the tint. Example:
        /// hits at 0 s and 0.1 s both set 0.8, the first resets at 0.2 s, so the second flash shows
        /// only 0.1 s.
        /// </summary>
        public void OnFlashRoutine()
        {
            StartCoroutine(FlashRoutine());
        }

        /// <summary>
        /// Sets the fill phase to 0.8, waits 0.2 seconds of scaled game time, then resets it to 0.
        /// If the flag is set on entry, it first waits one frame and then carries on the same way.
        /// </summary>
        private IEnumerator FlashRoutine()
        {
            if (isIEnumerator)
            {
                yield return null;
            }

            block.SetFloat(_FillPhase, 0.8f);
            meshRenderer.SetPropertyBlock(block);

            yield return new WaitForSeconds(0.2f);
            isIEnumerator = true;
            ResetFlashRoutine();
            yield return null;
        }

        /// <summary>
        /// Public so other code can end a flash at once. It writes 0 to the fill phase and clears
        /// the flag, and any running FlashRoutine still resets again when it ends.
        /// </summary>
        public void ResetFlashRoutine()
        {
            block.SetFloat(_FillPhase, 0f);
            meshRenderer.SetPropertyBlock(block);
            isIEnumerator = false;
        }

        /// <summary>
        /// Listener for BattleManager's speed event: 1 plays at normal rate, 0 pauses the Animator
        /// and 2 doubles its rate.
        /// </summary>
        public void SetSpeedAnimation(float speed)
        {
            anim.speed = speed;
        }
    } 
}
