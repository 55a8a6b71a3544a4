using BRITEVEX.Battle;
using BRITEVEX.Contans;
using UnityEngine;
using Xunit;
using static Player.Scenes;

namespace Tests
{
    public partial class BattleTests
    {
        [Fact]
        public void ADashStartedFarFromTheHeroMissesHim()
        {
            Battle(world: 4);
            Set(Hero, "defMissNumber", 0f);
            // A4's dash after its second hit, with the hero 6 units to its left.
            var a4 = Spawn(CONSTANTS.EnemyName.A4, 6f);
            a4.isCanDo = false;
            Set(a4, "step", 2);
            float hp = Hero.currenthitPoint;
            a4.PullOn();
            Assert.Equal(hp, Hero.currenthitPoint);
            Assert.False(Hero.IsFreeze());
            a4.TakeDamage(1e6f);
            Engine.Run(1f);
            // B30 flashes at a hero within 7 units; from 6 units away its dash misses and it shoots instead.
            var b30 = Spawn(CONSTANTS.EnemyName.B30, 6f);
            Engine.Run(0.3f);
            Assert.Equal(hp, Hero.currenthitPoint);
            Assert.Equal("Attack2", b30.anim.CurrentState);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void EachAttackDealsItsOwnDamageFromTheTable()
        {
            Battle(world: 4);
            Set(Hero, "defMissNumber", 0f);
            Set(Hero, "defNumber", 0f);
            var a5 = (A5Enemy)Spawn(CONSTANTS.EnemyName.A5, 1f);
            var a6 = Spawn(CONSTANTS.EnemyName.A6, 1f);
            var a4 = Spawn(CONSTANTS.EnemyName.A4, 1f);
            a5.isCanDo = a6.isCanDo = a4.isCanDo = false;
            // A table whose attacks differ: A5's shot, A6's second swing and A4's dash each deal their own.
            Set(a5, "damage3", 11f);
            Set(a6, "damage2", 13f);
            Set(a4, "damage3", 17f);
            float hp = Hero.currenthitPoint;
            a5.ProjectOnHit(null);
            Assert.Equal(hp - 11f, Hero.currenthitPoint, 2);
            Set(a6, "step", 2f);
            a6.OnHitAttack();
            Assert.Equal(hp - 24f, Hero.currenthitPoint, 2);
            Set(a4, "step", 3);
            a4.PullOn();
            Assert.Equal(hp - 41f, Hero.currenthitPoint, 2);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AGunKillOfAnEnemyWithItsOwnTakeDamageCountsForTheGun()
        {
            Battle(world: 4);
            Run("press btnRight");
            Run("release btnRight");
            foreach (var name in new[] { CONSTANTS.EnemyName.A2, CONSTANTS.EnemyName.A5, CONSTANTS.EnemyName.B20 })
            {
                var e = Spawn(name, 3f);
                Set(e, "currentHitPoint", 1f);
                int gun = bm.killEnemyWeapon2;
                Run("press btnAttack2");
                Engine.Run(0.5f);
                Run("release btnAttack2");
                Assert.False(e.isAlive, name.ToString());
                Assert.Equal(gun + 1, bm.killEnemyWeapon2);
                Engine.Run(1.5f);
            }
        }

        [Fact]
        public void TheHammerHitsTheHeroOncePerSwing()
        {
            Battle();
            Set(Hero, "defMissNumber", 0f);
            Set(Hero, "defNumber", 0f);
            var b1 = Spawn(CONSTANTS.EnemyName.B1, 5f);
            // After a melee swing the hero has stepped back past AttackRange2, so the hammer comes down.
            Set(b1, "isStep1", false);
            Engine.Step(1);
            Assert.Equal("Attack2", b1.anim.CurrentState);
            float hp = Hero.currenthitPoint;
            Hero.transform.position = new Vector3(b1.transform.position.x, Hero.transform.position.y, 0f);
            Engine.Run(0.2f);
            Assert.Equal(hp - b1.damage, Hero.currenthitPoint, 2);
        }

        [Fact]
        public void TheFlyingBossShootsAtItsTableRate()
        {
            Battle(world: 4);
            var b40 = Spawn(CONSTANTS.EnemyName.B40, 3f);
            // Step 0: waiting for its slam to land; only the attack cooldown runs.
            Set(b40, "step", 0);
            b40.timeToAttack = 0f;
            Engine.Run(1f);
            Assert.Equal(1f, b40.timeToAttack, 1);
        }

        [Fact]
        public void ASecondBarrierHitEndsTheBarrierVolleyForTheCharge()
        {
            Battle(world: 2);
            Hero.transform.position = new Vector3(-6.5f, Hero.transform.position.y, 0f);
            var b20 = Spawn(CONSTANTS.EnemyName.B20, 1.5f);
            // One barrier of an earlier volley hit; the melee swing starts a new volley.
            Set(b20, "countStep2", 1);
            Until(() => b20.anim.CurrentState == "Attack_Run", 10f);
            Assert.Equal("Attack_Run", b20.anim.CurrentState);
            bool barrier = false;
            for (int i = 0; i < 60; i++)
            {
                Engine.Step(1);
                barrier |= b20.anim.CurrentState == "Attack2" || Object.FindObjectsOfType<VFXAttack2B20>().Length > 0;
            }
            Assert.False(barrier);
        }

        [Fact]
        public void ALaserVolleyThatMissesEndsInACharge()
        {
            Battle(world: 2, player: p => p.levelHealth = 20);
            var b20 = Spawn(CONSTANTS.EnemyName.B20, 1.5f);
            b20.TakeDamage(Hp(b20) * 0.6f);
            foreach (bool far in new[] { false, true })
            {
                // Its rage swing lands; it hides, reappears and fires a volley of lasers, the second
                // time from out of their reach.
                Until(() => b20.anim.CurrentState == "Attack2Rage", 15f);
                if (far) b20.transform.position = Hero.transform.position + new Vector3(40f, 0f, 0f);
                Until(() => b20.anim.CurrentState == "Hide2" || b20.anim.CurrentState == "Attack_Run", 5f);
                Assert.Equal(far ? "Attack_Run" : "Hide2", b20.anim.CurrentState);
            }
            float gap = Mathf.Abs(b20.transform.position.x - Hero.transform.position.x);
            Engine.Run(1f);
            Assert.True(Mathf.Abs(b20.transform.position.x - Hero.transform.position.x) < gap - 1f);
        }
    }
}
