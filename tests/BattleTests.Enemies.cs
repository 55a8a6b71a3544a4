/*
 * Battle tests of enemy behaviour in world 2 with the tutorials left as the save has them. One
 * test sets the hero's x for each of nine enemy types, spawns the enemy at a fixed offset from the
 * hero and waits up to 3 s for its animator to enter a state tagged Attack. The other records
 * every drop in the hero's health frame by frame to check swing damage orders, a direct air-shot
 * hit and the spacing of a roll's hits. Each spawned enemy is deactivated before the next, so only
 * one acts at a time, and both tests end by requiring no engine exceptions.
 */
using System.Collections.Generic;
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
        public void EnemiesThatStandAtTheirRangeAttackWhereTheGapRoundsOffIt()
        {
            // The tutorial holds the waves; the hero stands where each stand point's gap comes out a
            // float step off AttackRange (for M5, a step over it).
            Battle(world: 2, tutorials: false);
            // Each pair is an enemy name and its x offset from the hero; Spawn adds the offset to
            // the hero's x, so -7.98 with -6 puts E2 at -13.98.
            foreach (var (name, dx) in new[] { (CONSTANTS.EnemyName.E2, -6f), (CONSTANTS.EnemyName.E3, -5f), (CONSTANTS.EnemyName.F2, -6f),
                (CONSTANTS.EnemyName.G2, -2f), (CONSTANTS.EnemyName.M2, -6f), (CONSTANTS.EnemyName.M3, -5f), (CONSTANTS.EnemyName.M5, -6f), (CONSTANTS.EnemyName.Z2, -6f), (CONSTANTS.EnemyName.A2, -6f) })
            {
                // The hero's x is set absolutely each round, so the spawn points do not drift from
                // where the previous enemy left the hero.
                Hero.transform.position = new Vector3(name == CONSTANTS.EnemyName.M5 ? -6.77f : -7.98f, Hero.transform.position.y, 0f);
                var e = Spawn(name, dx);
                var anim = Get<Animator>(e, "anim");
                // Until polls before each 0.1 s run and stops silently at 3 s, so the assert below
                // is what fails if no Attack state was reached.
                Until(() => anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"), 3f);
                Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"), name + " never attacked");
                // Deactivated rather than killed, so it stops acting before the next enemy spawns
                // in the same place.
                e.gameObject.SetActive(false);
            }
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void F7AndG7AlternateTheirSwingsZ2sAirShotDealsDamage2AndM6RollsHitOncePerAttackTime()
        {
            Battle(world: 2, tutorials: false);
            // With both defence values at zero, each hit lowers health by exactly the damage the
            // enemy deals, which is what the exact sequences below compare against.
            Set(Hero, "defMissNumber", 0f);
            Set(Hero, "defNumber", 0f);
            var frames = new List<int>();
            // Hits resets the hero to full health, steps one frame at a time for seconds / 0.02
            // frames (5 s gives 250), and appends each health drop and its frame index; the frame
            // list is shared and cleared on each call.
            List<float> Hits(UnitEnemyObject e, float seconds)
            {
                var hits = new List<float>();
                frames.Clear();
                float hp = Hero.currenthitPoint = Hero.maxhitPoint;
                for (int frame = 0; frame < seconds / 0.02f; frame++)
                {
                    Engine.Step(1);
                    // hp is updated after each drop, so a hit is recorded once even though health
                    // stays low afterwards.
                    if (Hero.currenthitPoint < hp) { hits.Add(hp - Hero.currenthitPoint); frames.Add(frame); hp = Hero.currenthitPoint; }
                }
                e.gameObject.SetActive(false);
                return hits;
            }
            var f7 = Spawn(CONSTANTS.EnemyName.F7, 1f);
            Set(f7, "damage2", 3f);
            // F7's damage2 is set to 3, so its first four hits must alternate 3 with 10; GetRange
            // fails if fewer than four hits landed in 5 s.
            Assert.Equal(new[] { 3f, 10f, 3f, 10f }, Hits(f7, 5f).GetRange(0, 4));
            // G7 opens with its charge (damage), then its swings deal damage2 and damage3 in turn.
            var g7 = Spawn(CONSTANTS.EnemyName.G7, 3f);
            Set(g7, "damage2", 3f);
            Set(g7, "damage3", 7f);
            Assert.Equal(new[] { 15f, 3f, 7f, 3f, 7f }, Hits(g7, 7f).GetRange(0, 5));

            var z2 = (Z2Enemy)Spawn(CONSTANTS.EnemyName.Z2, -6f);
            Set(z2, "damage2", 3f);
            float hp = Hero.currenthitPoint;
            // ProjectOnHit2 is called directly, so the air shot's damage is checked without
            // waiting for a projectile to travel.
            z2.ProjectOnHit2();
            Assert.Equal(hp - 3f, Hero.currenthitPoint);
            z2.gameObject.SetActive(false);

            // M6's roll hits the hero on contact once per attack time (1 s, 50 frames).
            Hits(Spawn(CONSTANTS.EnemyName.M6, 3f), 5f);
            // The first two hit frames must lie 49 to 60 frames apart, which allows a hit to land
            // one frame early or up to ten frames late.
            Assert.InRange(frames[1] - frames[0], 49, 60);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
