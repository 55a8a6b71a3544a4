using System.Collections.Generic;
using System.Linq;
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
        public void FarmineHitsEachEnemyOnceLessForEachMoreAndHerSkillAndDashTakeTheirUpgrades()
        {
            Battle(hero: 1);
            Assert.False(SpawnEnemyManager.ins.IsAnyEnemyAlive());
            var near = Spawn(CONSTANTS.EnemyName.M4, -0.5f, 10);
            var far = Spawn(CONSTANTS.EnemyName.M4, -1.2f, 10);
            near.isCanDo = far.isCanDo = false;
            var value = Get<int[]>(Hero, "valueSkill");
            float damage = Get<float>(Hero, "damageWeapon1"), hpNear = Hp(near), hpFar = Hp(far);
            // The near enemy is in reach and in the box: hit once, in full; the second target takes 18
            // percent; each crit adds 40 percent of the full damage.
            Set(Hero, "ispercentCrit1", 100f);
            Hero.LauchAttack(damage, 3.5f, 3f);
            Assert.Equal(hpNear - damage * 1.4f, Hp(near), 2);
            Assert.Equal(hpFar - damage * 0.58f, Hp(far), 2);

            hpFar = Hp(far);
            Game.Tap("btnSkill1");
            Engine.Run(1.5f);
            Assert.Equal(hpFar - damage * (3f + value[0] / 100f), Hp(far), 2);
            far.transform.position = Hero.transform.position + new Vector3(-1.5f, 0f, 0f);
            hpFar = Hp(far);
            Engine.Run(1f);
            Run("key B");
            Engine.Run(0.6f);
            Assert.Equal(hpFar - damage / 5f * (1f + value[8] / 100f), Hp(far), 2);
            // A wave brings an enemy of its own (the two above are spawned as summons).
            Until(() => Alive.Count > 2);
            Assert.True(SpawnEnemyManager.ins.IsAnyEnemyAlive());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FarmineKnivesGoForTheEnemyNearestThem()
        {
            Battle(hero: 1);
            Set(bm, "isStopDoAnyThing", true); // no wave enemy comes meanwhile
            var knives = Get<List<KnifeProjectile>>(Hero, "knifeProjectiles");
            // Thrown with no enemy about, the knives wait; then each takes the enemy nearest to it, not
            // the one nearest the world's origin.
            Run("press btnAttack2");
            Run("release btnAttack2");
            var near = SpawnEnemyManager.ins.SpawnEnemy2(CONSTANTS.EnemyName.M4, 10, Hero.transform.position + new Vector3(-1.5f, 0f, 0f));
            var far = SpawnEnemyManager.ins.SpawnEnemy2(CONSTANTS.EnemyName.M4, 10, new Vector3(0f, Hero.transform.position.y, 0f));
            near.isCanDo = far.isCanDo = false;
            Engine.Step(1);
            Assert.All(knives, k => Assert.Same(near.transform, Get<Transform>(k, "target")));
            Engine.Run(3f);
            Assert.True(Hp(near) < Get<float>(near, "hitPoint"));
            // Thrown with both about, they go for the one nearest the first knife.
            Run("press btnAttack2");
            Run("release btnAttack2");
            Assert.Equal(3, knives.Count);
            Assert.All(knives, k => Assert.Same(near.transform, Get<Transform>(k, "target")));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FarmineDemonCritsEachTargetAloneAndItsPullPassesOverABoss()
        {
            Battle(hero: 1, player: p => p.SkillLevelHero2[16] = 1);
            Game.Tap("btnSkill4");
            Engine.Run(2f);
            Assert.IsType<UnitDemon2>(Hero);
            foreach (var e in Alive) e.TakeDamage(1e6f);
            var three = Enumerable.Range(0, 3).Select(_ => Spawn(CONSTANTS.EnemyName.M4, -0.3f, 10)).ToList();
            three.ForEach(e => e.isCanDo = false);
            var hp = three.Select(Hp).ToList();
            // Every roll crits: each target takes 1.4 times the swing's damage, no more.
            Set(Hero, "ispercentCrit1", 100f);
            Hero.OnHitAttack();
            float crit = Get<float>(Hero, "damageWeapon1") * 2f * 1.4f;
            Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(hp[i] - crit, Hp(three[i]), 2));

            // Skill 2 passes over a boss and still pulls and hits the enemy beside it.
            foreach (var e in Alive) e.TakeDamage(1e6f);
            var boss = Spawn(CONSTANTS.EnemyName.B1, -5f);
            var minion = Spawn(CONSTANTS.EnemyName.M4, -3f, 10);
            boss.isCanDo = minion.isCanDo = false;
            float before = Hp(minion);
            Game.Tap("btnSkill2");
            Engine.Run(1f);
            Assert.True(Hp(minion) < before);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
