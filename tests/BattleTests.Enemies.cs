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
            // float step off AttackRange.
            Battle(world: 2, tutorials: false);
            foreach (var (name, dx) in new[] { (CONSTANTS.EnemyName.E2, -6f), (CONSTANTS.EnemyName.E3, -5f), (CONSTANTS.EnemyName.F2, -6f),
                (CONSTANTS.EnemyName.G2, -2f), (CONSTANTS.EnemyName.M2, -6f), (CONSTANTS.EnemyName.M3, -5f), (CONSTANTS.EnemyName.Z2, -6f), (CONSTANTS.EnemyName.A2, -6f) })
            {
                Hero.transform.position = new Vector3(-7.98f, Hero.transform.position.y, 0f);
                var e = Spawn(name, dx);
                var anim = Get<Animator>(e, "anim");
                Until(() => anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"), 3f);
                Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"), name + " never attacked");
                e.gameObject.SetActive(false);
            }
            Assert.Empty(Engine.Exceptions);
        }
    }
}
