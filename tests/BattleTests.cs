/*
 * Shared helpers and end-to-end battle tests that drive the game as a player does, through the
 * menu, on-screen buttons and console key lines. Battle must run first: it loads the save from the
 * menu, seeds Random with 7, sets world, map, difficulty, hero and boosters, and loads the Battle
 * scene. Every other helper reads the live singletons (BattleManager.ins, SpawnEnemyManager.ins,
 * Perloader.ins, LevelManager.ins). Fight, Until and OpenChest advance Engine time in small steps
 * until a condition holds or a time limit runs out. After that, tests assert on scene objects, UI
 * text and saved player values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRITEVEX.Battle;
using BRITEVEX.Contans;
using BRITEVEX.UI;
using BRITEVEX.UI.InGame;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player.Scenes;

namespace Tests
{
    public partial class BattleTests
    {
        /// <summary>
        /// These properties re-read the singletons on each access, so after a restart or reload
        /// they return the new scene's objects; tests keep a local copy when they need the old one.
        /// </summary>
        static BattleManager bm => BattleManager.ins;
        static UnitHeroObject Hero => bm.heroPlayer;
        static List<UnitEnemyObject> Alive => SpawnEnemyManager.ins.GetEnemyAlive();

        /// <summary>From the menu into a battle, with the map and difficulty set as the map dialog sets them.</summary>
        static void Battle(int world = 1, int map = 1, CONSTANTS.Difficulty diff = CONSTANTS.Difficulty.Normal, int hero = 0, bool tutorials = true,
            Action<Perloader> player = null, bool[] boosters = null)
        {
            Game.Menu();
            // The player callback runs after the menu has loaded the save, so its edits to
            // Perloader take effect before the level settings below.
            player?.Invoke(Perloader.ins);
            // A fixed seed makes the engine's random rolls repeat from run to run.
            UnityEngine.Random.InitState(7);
            // With tutorials true, entries 2 and 3 are marked done so no tutorial interrupts. With
            // false they keep their saved values, which lets the in-game tutorial appear.
            if (tutorials) { Perloader.ins.Tutorials[2] = 1; Perloader.ins.Tutorials[3] = 1; }
            Perloader.ins.indexHero = hero;
            LevelManager.ins.indexWorld = world;
            LevelManager.ins.indexMapBattle = map;
            LevelManager.ins.diff = diff;
            // A null booster array becomes six false flags, so no booster is enabled unless asked
            // for.
            LevelManager.ins.boosterCanUse = boosters ?? new bool[6];
            LoadingPanel.ins.LoadLevel("Battle");
            // One step starts the scene load, and the following second lets the battle settle
            // before a test acts.
            Engine.Step(1);
            Engine.Run(1f);
        }

        /// <summary>
        /// Lines such as "press btnRight", "release btnAttack2", "key L", "hold L" and "let L" are
        /// passed to the game console as typed.
        /// </summary>
        static void Run(string line) => Game.Console.Run(line);

        /// <summary>Plays as a player does: walks to the nearest enemy on the on-screen arrows, holds
        /// attack when in reach, walks right while no enemy is about; until the battle ends or time is up.</summary>
        static void Fight(float seconds = 400f, Func<bool> until = null)
        {
            // held remembers the arrow that is down, so a press or release is sent only when the
            // wanted direction changes.
            string held = null;
            // Each pass runs 0.3 s. The loop ends on a win, the lose or revive panel, the until
            // callback, or the time limit (400 s by default).
            for (float t = 0f; t < seconds && !bm.isWin && !Game.Active("panelLose") && !Game.Active("panelRevive") && !(until?.Invoke() ?? false); t += 0.3f)
            {
                // The nearest enemy is chosen by x distance only, since height is ignored.
                var enemy = Alive.OrderBy(e => Mathf.Abs(e.transform.position.x - Hero.transform.position.x)).FirstOrDefault();
                // With no enemy alive, dx is 1, so the hero walks right to bring on the next wave.
                float dx = enemy == null ? 1f : enemy.transform.position.x - Hero.transform.position.x;
                // Within 0.6 no arrow is held. For example, dx = -2.5 gives btnLeft and dx = 0.4
                // gives none.
                string arrow = Mathf.Abs(dx) < 0.6f ? null : dx > 0 ? "btnRight" : "btnLeft";
                if (arrow != held)
                {
                    if (held != null) Run("release " + held);
                    if (arrow != null) Run("press " + arrow);
                    held = arrow;
                }
                // Attack is held within 1 unit, so between 0.6 and 1 the hero both walks and
                // attacks.
                Run(enemy != null && Mathf.Abs(dx) < 1f ? "hold L" : "let L");
                Engine.Run(0.3f);
            }
            // Releasing at the end leaves no button or attack held for the next step of the test.
            if (held != null) Run("release " + held);
            Run("let L");
        }

        static UnitEnemyObject Spawn(CONSTANTS.EnemyName name, float dx, int level = 1)
        {
            // The enemy appears at the hero's height, offset along x. One step runs before
            // returning, so its state exists when the caller reads it.
            var enemy = SpawnEnemyManager.ins.SpawnEnemy2(name, level, Hero.transform.position + new Vector3(dx, 0f, 0f));
            Engine.Step(1);
            return enemy;
        }

        /// <summary>
        /// Reads the enemy's current health by member name. hitPoint is the maximum used elsewhere.
        /// </summary>
        static float Hp(UnitEnemyObject e) => Get<float>(e, "currentHitPoint");
        /// <summary>The enemy's level as its table gives it: the level whose health it has.</summary>
        static int Level(UnitEnemyObject e)
        {
            // Loads the enemy's JSON table from the data folder. Row lv - 1 holds level lv.
            var rows = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Data.Folder, "enemies", e.nameEnemy + ".json"))).RootElement;
            // Exact float match on health. First throws if none of levels 1 to 10 matches.
            return Enumerable.Range(1, 10).First(lv => rows[lv - 1].GetProperty("health").GetSingle() == Get<float>(e, "hitPoint"));
        }

        static Animator HeroAnim => Hero.GetComponentInChildren<Animator>();
        /// <summary>
        /// Null while no ad chest exists in the scene, which callers use as a wait condition.
        /// </summary>
        static NativeAdsScript Chest => UnityEngine.Object.FindObjectOfType<NativeAdsScript>();

        /// <summary>Walks up to the ad chest and hits it, then waits while it pays and closes.</summary>
        static void OpenChest(NativeAdsScript chest)
        {
            Run("press btnRight");
            // Walks right in 0.05 s steps until within 0.8 of the chest, giving up after 200 steps
            // (10 s).
            for (int i = 0; i < 200 && chest.transform.position.x - Hero.transform.position.x > 0.8f; i++) Engine.Run(0.05f);
            Run("release btnRight");
            Run("key L");
            Engine.Run(3f);
            // After the hit and 3 s, the chest must have deactivated itself.
            Assert.False(chest.gameObject.activeSelf);
        }

        [Fact]
        public void MeleeJumpAttackGunAndDashHurtEnemiesThatDieAndDropCoins()
        {
            Battle();
            int kills = Perloader.ins.allEnemyKill;
            // A level 10 M4 stands 0.7 to the right, in reach of the first swing.
            var e = Spawn(CONSTANTS.EnemyName.M4, 0.7f, 10);
            float hp = Hp(e);
            Run("key L");
            // The animator state is read straight after the key, before any time passes.
            Assert.Equal("Attack1", HeroAnim.CurrentState);
            Engine.Run(0.3f);
            Assert.True(Hp(e) < hp);
            // Single fails unless exactly one combat number uses the enemy sprite, so any other
            // hit number on screen would break this.
            var number = UnityEngine.Object.FindObjectsOfType<CombatText>().Single(c => c.name.StartsWith("CombatNumber") && c.calculator.sprite.name == "calcuEnemy");
            // Each enabled digit image contributes the last character of its sprite name; sprites
            // ending in 1 and 7 read as 17.
            int shown = int.Parse(string.Concat(new[] { number.number1, number.number2, number.number3 }.Where(i => i.enabled).Select(i => i.sprite.name.Last())));
            // The shown number must equal the health lost, rounded to an integer.
            Assert.Equal(Mathf.RoundToInt(hp - Hp(e)), shown);

            hp = Hp(e);
            Run("key Space");
            // After 0.15 s the hero is airborne, so the next L press gives the JumpAttack state.
            Engine.Run(0.15f);
            Assert.False(Hero.isGround);
            Run("key L");
            Assert.Equal("JumpAttack", HeroAnim.CurrentState);
            Engine.Run(1f);
            Assert.True(Hero.isGround);
            Assert.True(Hp(e) < hp);

            Run("press btnRight");
            Run("release btnRight");
            e.transform.position = Hero.transform.position + new Vector3(4f, 0f, 0f);
            // Health is summed over all live enemies, since the shot may hit any of them.
            float total = Alive.Sum(Hp);
            Run("press btnAttack2");
            Engine.Run(0.5f);
            Run("release btnAttack2");
            Assert.True(Alive.Sum(Hp) < total);
            // The ammo text must show herodblv[0].bullet + 5 less the one shot fired.
            Assert.Equal((Hero.herodblv[0].bullet + 5 - 1).ToString(), Game.Find<TMPro.TextMeshProUGUI>("bulletText").text);

            e.transform.position = Hero.transform.position + new Vector3(2f, 0f, 0f);
            float x = Hero.transform.position.x;
            Run("key B");
            Engine.Run(0.4f);
            // The dash must carry the hero more than 2 units in 0.4 s.
            Assert.True(Hero.transform.position.x - x > 2f);

            Fight(20f, () => !e.isAlive);
            Assert.False(e.isAlive);
            // The lifetime kill count grows by exactly the battle's kills, and every kill is
            // credited to one of the two weapons.
            Assert.Equal(kills + bm.allEnemy, Perloader.ins.allEnemyKill);
            Assert.Equal(bm.allEnemy, bm.killEnemyWeapon1 + bm.killEnemyWeapon2);
            Run("let L");
            // Up to 30 short nudges of 0.1 s toward the nearest coin, until one is collected.
            for (int i = 0; i < 30 && bm.coin == 0; i++)
            {
                var coin = UnityEngine.Object.FindObjectsOfType<CoinScripts>().OrderBy(c => Mathf.Abs(c.transform.position.x - Hero.transform.position.x)).First();
                string arrow = coin.transform.position.x > Hero.transform.position.x ? "btnRight" : "btnLeft";
                Run("press " + arrow);
                Engine.Run(0.1f);
                Run("release " + arrow);
            }
            Assert.True(bm.coin > 0);
            Assert.Equal(bm.coin.ToString(), Game.Find<TMPro.TextMeshProUGUI>("coinText").text);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SkillsDemonFormAndBoostersWorkInBattle()
        {
            var all = Enumerable.Repeat(true, 6).ToArray();
            // Map 9 with skills 4, 9 and 16 unlocked, two each of the first two boosters, and all
            // six booster flags on.
            Battle(map: 9, player: p => { p.SkillLevel[4] = p.SkillLevel[9] = p.SkillLevel[16] = 1; p.CountBooster = new[] { 2, 2, 0, 0, 0, 0 }; }, boosters: all);
            var war = Hero;
            Assert.Equal(4, war.numberSkillUnlock);
            Assert.True(Game.Find<Button>("btnSkill4").interactable);
            var db = war.herodblv[0];
            // Weapon damage is the base times 1.05 and 1.3. For example, a base of 100 gives
            // 136.5.
            Assert.Equal(db.damage * 1.05f * 1.3f, Get<float>(war, "damageWeapon1"), 2);
            Assert.Equal(db.moveSpeed.MoveSpeed() * 1.3f, Get<float>(war, "runSpeed"), 3);
            bm.comboEnemy = 5;
            // A combo of 5 makes the crit check pass.
            Assert.True(war.IsCrit());

            war.TakeDamage(war.maxhitPoint / 2f);
            float hp = war.currenthitPoint;
            Game.Tap("btnHp");
            // The health booster heals a quarter of max, capped at max. For example, max 200 at
            // 100 goes to 150.
            Assert.Equal(Mathf.Min(war.maxhitPoint, hp + war.maxhitPoint * 0.25f), war.currenthitPoint, 1);
            // One of the two health boosters is used.
            Assert.Equal(1, Perloader.ins.CountBooster[0]);
            Game.Tap("btnRage");
            Assert.True(war.isRage);
            var coin = bm.CreateCoin().GetComponent<CoinScripts>();
            coin.transform.position = war.transform.position + new Vector3(5f, 0f, 0f);
            // The coin is thrown from 5 units to the hero's right with a value of 3, and after 1.5
            // s bm.coin must have grown by exactly 3.
            coin.OnAddForce(5f, 3);
            int coins = bm.coin;
            Engine.Run(1.5f);
            Assert.Equal(coins + 3, bm.coin);

            foreach (var skill in new[] { "btnSkill1", "btnSkill2", "btnSkill3" })
            {
                var e = Spawn(CONSTANTS.EnemyName.M4, 1.5f, 10);
                float before = Hp(e);
                Game.Tap(skill);
                // skill.Last() is the button's digit, so btnSkill2 must start the Skill2 state at
                // once.
                Assert.Equal("Skill" + skill.Last(), HeroAnim.CurrentState);
                Engine.Run(1.5f);
                Assert.True(Hp(e) < before, skill);
                // A fill above zero shows the skill's cooldown has started.
                Assert.True(Game.Find<Image>("imgSkill" + skill.Last()).fillAmount > 0f);
            }
            Game.Tap("btnSkill4");
            Engine.Run(2f);
            Assert.IsType<UnitDemon>(Hero);
            // In demon form Hero returns the demon unit while the warrior object is deactivated.
            Assert.True(Hero.isAlive && !war.gameObject.activeSelf);
            // Fights for up to 62 s until Hero is the warrior again, so the demon form must end
            // within that time.
            Fight(62f, () => Hero == war);
            Assert.Same(war, Hero);
            Assert.True(war.isAlive && war.gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        static void Until(Func<bool> done, float seconds = 300f)
        {
            // done is checked before each 0.1 s run. On timeout Until returns quietly, so callers
            // assert afterwards.
            for (float t = 0f; t < seconds && !done(); t += 0.1f) Engine.Run(0.1f);
        }

        [Fact]
        public void EnemiesKillTheHeroWhoRevivesForThreeThenFiveGemsOrAVideoThenLoses()
        {
            // Crazy difficulty with 20 gems, enough for one gem revive.
            Battle(diff: CONSTANTS.Difficulty.Crazy, player: p => p.Gem = 20);
            Until(() => Hero.currenthitPoint < Hero.maxhitPoint);
            var number = UnityEngine.Object.FindObjectsOfType<CombatText>().Where(c => c.name.StartsWith("CombatNumber"))
                .OrderBy(c => Vector3.Distance(c.transform.position, Hero.transform.position)).First();
            Assert.Equal("calcuHero", number.calculator.sprite.name);
            Until(() => Game.Active("panelRevive"));
            Assert.False(Hero.isAlive);
            // The first revive costs 3 gems and restores 30 percent of max health. The gem count
            // goes from 20 to 17.
            Assert.Equal("3", Game.Find<TMPro.TextMeshProUGUI>("panelRevive/gemText").text);
            Game.Tap("panelRevive/goldRevive");
            Assert.Equal(Hero.maxhitPoint * 0.3f, Hero.currenthitPoint, 0);
            Engine.Run(1.5f);
            Assert.Equal(17, Perloader.ins.Gem);
            Assert.True(Hero.isAlive);
            Assert.False(Game.Active("panelRevive"));

            Until(() => Game.Active("panelRevive"));
            // The second revive is priced at 5 gems.
            Assert.Equal("5", Game.Find<TMPro.TextMeshProUGUI>("panelRevive/gemText").text);
            // A skipped ad leaves the hero dead. A finished ad revives at half health, and no gems
            // are spent.
            UnityEngine.Advertisements.Advertisement.Outcome = UnityEngine.Advertisements.ShowResult.Skipped;
            Game.Tap("panelRevive/watchVideoRevive");
            Assert.False(Hero.isAlive);
            UnityEngine.Advertisements.Advertisement.Outcome = UnityEngine.Advertisements.ShowResult.Finished;
            Game.Tap("panelRevive/watchVideoRevive");
            Assert.Equal(Hero.maxhitPoint * 0.5f, Hero.currenthitPoint, 0);
            Engine.Run(1.5f);
            Assert.Equal(17, Perloader.ins.Gem);

            // The third death goes straight to the lose panel, with no revive offer.
            Until(() => Game.Active("panelLose"));
            Assert.False(Game.Active("panelRevive"));
            Assert.Equal("Lagash world 1-1", Game.Find<TMPro.TextMeshProUGUI>("panelLose/nameLevelText").text);
            Assert.Equal(Perloader.ins.missionInformations[0].Mission2, Game.Find<TMPro.TextMeshProUGUI>("panelLose/mission2Txt").text);
            var lost = Hero;
            Game.Tap("panelLose/restartBtn");
            Engine.Run(1f);
            Assert.Equal("Battle", Engine.ActiveScene);
            // Unity's == treats a destroyed object as null, which shows the restart replaced the
            // hero.
            Assert.True(lost == null && Hero.isAlive);
            Hero.TakeDamage(1e6f);
            Until(() => Game.Active("panelRevive"));
            // Leaving the revive panel opens the lose panel, whose upgrade button returns to the
            // menu's main screen.
            Game.Tap("panelRevive/btnExit");
            Engine.Run(0.1f);
            Game.Tap("panelLose/upgradeBtn");
            Engine.Run(1f);
            Assert.Equal("Menu", Engine.ActiveScene);
            Assert.Equal(ScreenFirst.Main, Perloader.ins.screenFirst);
        }

        [Fact]
        public void PauseStopsTimeAndResumeRestartAndMenuGoOn()
        {
            Battle();
            Engine.Run(4f);
            Game.Tap("btnPause");
            Assert.True(Game.Active("panelPause"));
            // Pausing sets timeScale to 0, so a 2 s run moves neither level time nor the enemy.
            Assert.Equal(0f, Time.timeScale);
            float t = Time.timeSinceLevelLoad;
            var enemy = Alive.First();
            var at = enemy.transform.position;
            Engine.Run(2f);
            Assert.Equal(t, Time.timeSinceLevelLoad);
            Assert.Equal(at, enemy.transform.position);
            Game.Tap("panelPause/continueBtn");
            Assert.False(Game.Active("panelPause"));
            Engine.Run(2f);
            Assert.Equal(1f, Time.timeScale);
            // After continuing, time runs at scale 1 again and the enemy moves.
            Assert.NotEqual(at, enemy.transform.position);
            var hero = Hero;
            Game.Tap("btnPause");
            Game.Tap("panelPause/playAgianBtn");
            Engine.Run(1f);
            // Play again replaces the hero and leaves the pause panel closed at normal speed.
            Assert.True(hero == null && Hero.isAlive);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Game.Active("panelPause"));
            Game.Tap("btnPause");
            Game.Tap("panelPause/menuBtn");
            Engine.Run(0.5f);
            Assert.Equal("Menu", Engine.ActiveScene);
            // Going to the menu from pause restores timeScale to 1.
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TutorialsEndAndWinPanelPaysTwiceByVideoRestartsGoesOnAndToTheMenu()
        {
            Battle(tutorials: false);
            Assert.True(Game.Active("tutorialInGame"));
            Engine.Run(5f);
            // No enemy appears while the in-game tutorial is shown. Three taps on an empty path
            // close it and record entry 2 as done.
            Assert.Empty(Alive);
            for (int i = 0; i < 3; i++) Game.Tap("");
            Assert.False(Game.Active("tutorialInGame"));
            Assert.Equal(1, Perloader.ins.Tutorials[2]);
            Fight();
            Engine.Run(3f);
            Assert.True(Game.Active("panelWin/tutorial"));
            for (int i = 0; i < 3; i++) Game.Tap("");
            Assert.False(Game.Active("panelWin/tutorial"));
            Assert.Equal(1, Perloader.ins.Tutorials[3]);
            int gold = Perloader.ins.Gold, coin = bm.coin;
            Game.Tap("videoX2Btn");
            // The video pays the battle's coins once more. For example, 50 coins adds 50 gold and
            // the panel reads 100.
            Assert.Equal(gold + coin, Perloader.ins.Gold);
            Assert.Equal((2 * coin).ToString(), Game.Find<TMPro.TextMeshProUGUI>("panelWin/goldText").text);
            // The video button hides after use, so the bonus can be taken only once.
            Assert.False(Game.Active("videoX2Btn"));
            Game.Tap("panelWin/restartBtn");
            Engine.Run(1f);
            Assert.Equal(1, LevelManager.ins.indexMapBattle);
            // Restart resets the kill count to zero on the same map.
            Assert.Equal(0, bm.allEnemy);
            Fight();
            Engine.Run(3f);
            Game.Tap("panelWin/nextLevelBtn");
            Engine.Run(1f);
            // Next level moves to map 2 and stays in the Battle scene.
            Assert.Equal(2, LevelManager.ins.indexMapBattle);
            Assert.Equal("Battle", Engine.ActiveScene);
            Fight();
            Engine.Run(3f);
            Assert.Equal(4, Perloader.ins.World1Mission_Normal[1]);
            Game.Tap("panelWin/mainMenuBtn");
            Engine.Run(0.5f);
            Assert.Equal("Menu", Engine.ActiveScene);
            Game.Restart();
            // The tutorial flags survive a game restart.
            Assert.Equal(new[] { 1, 1 }, Perloader.ins.Tutorials.Skip(2).Take(2));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FarmineThrowsKnivesWinsPostingHerAvatarAndHardAndCrazyRaiseTheEnemyLevels()
        {
            Battle(hero: 1, diff: CONSTANTS.Difficulty.Hard, player: p => p.SkillLevelHero2[2] = 5);
            Assert.IsType<UnitFamineObject>(Hero);
            // Five levels of hero skill 2 cut skill 1's 20 s cooldown by a quarter, to 15 s.
            Assert.Equal(20f * (1f - 25f / 100f), Hero.timetoSkill1, 3);
            // The ammo text is the infinity sign, since knives do not run out.
            Assert.Equal("\u221E", Game.Find<TMPro.TextMeshProUGUI>("bulletText").text);
            var e = Spawn(CONSTANTS.EnemyName.M4, -3f, 10);
            float hp = Hp(e);
            Run("press btnAttack2");
            Run("release btnAttack2");
            // One throw puts three knife projectiles in the scene.
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<KnifeProjectile>().Length);
            Engine.Run(2f);
            Assert.True(Hp(e) < hp);
            Until(() => Alive.Count > 1);
            // On Hard, wave enemies other than the one spawned by hand are level 4 or 5 by their
            // health. On Crazy they are level 8 or 9.
            Assert.All(Alive.Where(a => a != e), a => Assert.InRange(Level(a), 4, 5));
            Fight();
            Engine.Run(3f);
            Assert.True(bm.isWin);
            Assert.Equal(4, Perloader.ins.World1Mission_Hard[0]);
            Engine.Run(0.1f);
            // Run 0.1 s before reading the Leaders node. This player's entry must carry heroimg 2.
            var leaders = FirebaseDatabase.DefaultInstance.GetReference("Leaders").GetValueAsync().Result;
            Assert.Equal(2, System.Convert.ToInt32(leaders.Children.Single(c => (string)c.Child("name").Value == Perloader.ins.Name).Child("heroimg").Value));

            Battle(hero: 1, diff: CONSTANTS.Difficulty.Crazy);
            Until(() => Alive.Count > 0);
            Assert.All(Alive, a => Assert.InRange(Level(a), 8, 9));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BossMapShowsTheWarningBossBarAndMusic()
        {
            // Health and weapon levels of 20 let the hero survive the boss.
            Battle(map: 5, player: p => p.levelHealth = p.levelWeapon1 = 20);
            var music = UnityEngine.Object.FindObjectOfType<SoundBackGround>().GetComponent<AudioSource>();
            // Map music is clips0 until the boss bar shows, then clips4 plays.
            Assert.Equal("clips0", music.clip.name);
            Fight(until: () => Game.Active("barBoss"));
            var boss = Alive.Single(e => e.typeBeHitDown == CONSTANTS.TypeBeHitDown.Boss);
            Assert.Equal(CONSTANTS.EnemyName.B1, boss.nameEnemy);
            Assert.Equal("clips4", music.clip.name);
            Assert.True(music.isPlaying);
            Engine.Run(0.5f);
            Assert.True(Game.Find<Image>("waring").fillAmount > 0f);
            Assert.True(Game.Find<CanvasGroup>("whenBoss").alpha > 0f);
            // Fights until the boss is below half health. The bar text, with its percent sign
            // trimmed, must then read 1 to 50.
            Fight(until: () => Hp(boss) < Get<float>(boss, "hitPoint") / 2f);
            Assert.InRange(float.Parse(Game.Find<Text>("bossHealth").text.TrimEnd('%')), 1f, 50f);
            Fight();
            Engine.Run(3f);
            Assert.True(bm.isWin);
            Assert.Equal(1, bm.enemyBoss);
            // A boss win sets achievement 26 and daily quest 10 to 1.
            Assert.Equal(1, BRITEVEX.Achievement.AchievementManager.ins.valueReallyAchievement[26]);
            Assert.Equal(1, BRITEVEX.DailyQuest.DailyQuestManager.ins.valueReallyDialyQuest[10]);
            Assert.False(Game.Active("barBoss"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void KillsAndWinsAdvanceAchievementsAndDailyQuestsAtTheEnd()
        {
            Battle();
            // The arrays are held by reference, so later asserts see the values as they are after
            // the win.
            var a = BRITEVEX.Achievement.AchievementManager.ins.valueReallyAchievement;
            var d = BRITEVEX.DailyQuest.DailyQuestManager.ins.valueReallyDialyQuest;
            Fight(until: () => bm.allEnemy >= 3);
            // After three kills, achievement 0 and daily quest 0 are both still zero, so kills are
            // counted into them only when the battle ends.
            Assert.Equal(0, a[0] + d[0]);
            Fight();
            Engine.Run(3f);
            Assert.Equal(new[] { 20, bm.enemyM2, bm.enemyM1, bm.killEnemyWeapon2, 1, 1, 1 }, new[] { a[0], a[6], a[7], a[8], a[9], a[10], a[13] });
            // All twenty kills on this map are M1 or M2.
            Assert.Equal(20, bm.enemyM1 + bm.enemyM2);
            Assert.Equal(new[] { 20, bm.enemyM1, bm.enemyM2, bm.killEnemyWeapon1, 1 }, new[] { d[0], d[1], d[3], d[4], d[7] });
            Game.Tap("panelWin/mainMenuBtn");
            Game.Restart();
            // The totals survive a restart.
            Assert.Equal(20, BRITEVEX.Achievement.AchievementManager.ins.valueReallyAchievement[0]);
            Assert.Equal(20, BRITEVEX.DailyQuest.DailyQuestManager.ins.valueReallyDialyQuest[0]);
        }

        [Fact]
        public void CheckpointsSpawnTheirWavesInTimeOrderAndHardShortensTheWaveGap()
        {
            Game.Menu();
            var lm = LevelManager.ins;
            // ApplyCheckPoint builds the level's checkpoints. World 1 map 1 has three checkpoints
            // with 6, 6 and 8 spawns.
            lm.ApplyCheckPoint(1, 1, CONSTANTS.Difficulty.Normal);
            var normal = lm.level.spawnLevel.Select(c => c.spawnCheckPoint.Select(i => i.time).ToList()).ToList();
            Assert.Equal(new[] { 6, 6, 8 }, normal.Select(c => c.Count));
            Assert.Equal(new[] { 2f, 4f, 6f, 10f, 12f, 14f }, normal[0]);
            lm.ApplyCheckPoint(1, 1, CONSTANTS.Difficulty.Hard);
            // Hard keeps the first three spawn times and moves the later ones 0.5 s earlier, so 10
            // becomes 9.5.
            Assert.Equal(new[] { 2f, 4f, 6f, 9.5f, 11.5f, 13.5f }, lm.level.spawnLevel[0].spawnCheckPoint.Select(i => i.time));
            Assert.All(lm.level.spawnLevel.SelectMany(c => c.spawnCheckPoint), i => Assert.Contains(i.type, new[] { CONSTANTS.EnemyName.M1, CONSTANTS.EnemyName.M2 }));

            // The scene is loaded directly, with only the in-game tutorial marked done.
            lm.indexWorld = 1; lm.indexMapBattle = 1;
            Perloader.ins.Tutorials[2] = 1;
            LoadingPanel.ins.LoadLevel("Battle");
            Engine.Step(1);
            int wave = 0, left = 0;
            var order = new List<int>();
            Until(() =>
            {
                int w = Get<int>(bm, "currentWave");
                var toSpawn = Get<List<SpawnInfomation>>(bm, "toSpawn");
                // The queue of pending spawns must stay ordered by time.
                Assert.Equal(toSpawn.OrderBy(i => i.time).Select(i => i.time), toSpawn.Select(i => i.time));
                // When the wave number changes, left takes that wave's spawn count.
                if (w != wave) { wave = w; left = Get<int>(bm, "amnToSpawn"); }
                // Each entry the queue has lost since the last poll records the current wave. For
                // example, left 6 with 4 queued adds two entries.
                for (; left > toSpawn.Count; left--) order.Add(w);
                // Killing everything at once keeps each wave short.
                foreach (var e in Alive) e.TakeDamage(1e6f);
                // While the game waits for the next wave, the hero is placed 6 units right of the
                // camera, which is where the next area's wave begins.
                if (Get<bool>(bm, "isWaitNextWave")) Hero.transform.position = new Vector3(Camera.main.transform.position.x + 6f, Hero.transform.position.y, 0f);
                return bm.isWin;
            }, 200f);
            // Wave 1 spawns 6, wave 2 spawns 6 and wave 3 spawns 8, in that order.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3 }, order);
        }

        [Fact]
        public void HitsDealWeaponDamageCritsAddFortyPercentRageSeventyAndEachEnemyIsHitOnce()
        {
            Battle();
            // The crit chance is zeroed, so the first hit is plain weapon damage.
            Set(Hero, "ispercentCrit1", 0f);
            float damage = Get<float>(Hero, "damageWeapon1");
            var e = Spawn(CONSTANTS.EnemyName.M4, 0.5f, 10);
            e.isCanDo = false;
            float hp = Hp(e);
            Hero.LauchAttack(damage, 1.5f, 2f);
            Assert.Equal(hp - damage, Hp(e), 2);
            // A combo of 10 makes the hit a crit at 1.4 times damage, and the hit raises the combo
            // to 11.
            bm.comboEnemy = 10;
            hp = Hp(e);
            Hero.LauchAttack(damage, 1.5f, 2f);
            Assert.Equal(hp - damage * 1.4f, Hp(e), 2);
            Assert.Equal(11, bm.comboEnemy);
            Hero.OnRage();
            hp = Hp(e);
            Hero.OnHitAttack();
            // In rage a hit deals 1.7 times damage. For example, 20 gives 34, against 28 for a
            // crit.
            Assert.Equal(hp - damage * 1.7f, Hp(e), 2);

            e.TakeDamage(1e6f);
            Engine.Run(1f);
            var again = Spawn(CONSTANTS.EnemyName.M4, 0.5f, 10);
            // The pool hands the dead enemy's object back for the next spawn of that type.
            Assert.Same(e, again);
            SpawnEnemyManager.ins.SpawnEnemy(CONSTANTS.EnemyName.M1, CONSTANTS.Difficulty.Normal, 1, 1, false);
            // A further spawn must not list any enemy twice among the living.
            Assert.Equal(Alive.Count, Alive.Distinct().Count());
        }

        [Fact]
        public void WinsPayGoldGemsOnTheFirstClearAndKeepEveryStarLossesPayNothing()
        {
            // Mission 2 cannot be met and mission 3 is met on the first run.
            Battle(player: p => p.missionInformations[0] = new MissionInformation { Mission2 = "Kill 99 enemies", Mission3 = "Win in under 5 minutes" });
            int gem = Perloader.ins.Gem, points = Perloader.ins.SkillPoint;
            Fight();
            Engine.Run(3f);
            Assert.Equal(3, Perloader.ins.World1Mission_Normal[0]);
            // The first clear pays one gem and one skill point, and records value 3.
            Assert.Equal(new[] { gem + 1, points + 1 }, new[] { Perloader.ins.Gem, Perloader.ins.SkillPoint });
            Assert.Equal("1", Game.Find<TMPro.TextMeshProUGUI>("panelWin/gemText").text);
            Assert.True(Game.Active("doneOrNotImg3") && !Game.Active("doneOrNotImg2") && !Game.Active("star3"));

            Perloader.ins.missionInformations[0] = new MissionInformation { Mission2 = "Kill 20 enemies", Mission3 = "Win in under 0 minutes" };
            Game.Tap("panelWin/restartBtn");
            Engine.Run(1f);
            Fight();
            Engine.Run(3f);
            // With the missions swapped, the record becomes 4 and no gem is paid again.
            Assert.Equal(4, Perloader.ins.World1Mission_Normal[0]);
            Assert.Equal(gem + 1, Perloader.ins.Gem);
            Assert.True(Game.Active("doneOrNotImg2") && !Game.Active("doneOrNotImg3") && Game.Active("star2"));

            int gold = Perloader.ins.Gold;
            Game.Tap("panelWin/restartBtn");
            Engine.Run(1f);
            // Coins are picked up and then the hero dies and exits. Gold and the mission record
            // stay as they were.
            Fight(until: () => bm.coin > 0);
            Hero.TakeDamage(1e6f);
            Until(() => Game.Active("panelRevive"));
            Game.Tap("panelRevive/btnExit");
            Assert.True(Game.Active("panelLose"));
            Assert.Equal(gold, Perloader.ins.Gold);
            Assert.Equal(4, Perloader.ins.World1Mission_Normal[0]);
        }

        [Fact]
        public void ALegendRankHeroFightsWithTheLastRankBound()
        {
            foreach (int hero in new[] { 0, 1 })
            {
                // At player level 19, maxExp is the last entry of ExpLevel, and adding that much
                // experience leaves it there.
                Battle(hero: hero, player: p => p.level = 19);
                Assert.True(Hero.isAlive);
                Assert.Equal(CONSTANTS.ExpLevel.Last(), Hero.maxExp);
                Hero.AddExp(CONSTANTS.ExpLevel.Last());
                Assert.Equal(CONSTANTS.ExpLevel.Last(), Hero.maxExp);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void AFreezingEnemyLetsTheHeroGoWhenItDies()
        {
            Battle(world: 4);
            foreach (var name in new[] { CONSTANTS.EnemyName.A5, CONSTANTS.EnemyName.A4 })
            {
                var e = Spawn(name, 1f);
                e.isCanDo = false;
                // A5 freezes the hero through its projectile hit. A4 is put at step 2 and made to
                // pull.
                if (e is A5Enemy a5) a5.ProjectOnHit(null);
                else { Set(e, "step", 2); e.PullOn(); }
                Assert.True(Hero.IsFreeze());
                e.TakeDamage(1e6f);
                Engine.Run(1f);
                // One second after the enemy's death, the hero is no longer frozen.
                Assert.False(Hero.IsFreeze());
            }
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheAdChestGivesAHeroUnderHalfHealthAPickupThatHealsFifteenPercent()
        {
            Battle();
            // Health is forced to 30 percent on every poll, so the chest appears for a hero under
            // half health.
            Fight(until: () => { Hero.currenthitPoint = Hero.maxhitPoint * 0.3f; return Chest != null; });
            OpenChest(Chest);
            // The chest's pickup must leave the hero at 40 percent or more.
            Assert.True(Hero.currenthitPoint >= Hero.maxhitPoint * 0.4f, Hero.currenthitPoint + " of " + Hero.maxhitPoint);
            // The pool hands the chest's pickup back for the next drop, which heals as a plain item again.
            foreach (var e in Alive) e.gameObject.SetActive(false);
            Hero.currenthitPoint = Hero.maxhitPoint * 0.3f;
            var item = bm.CreateHealth().GetComponent<HealthScripts>();
            item.transform.position = Hero.transform.position + Vector3.up;
            item.OnAddForce(5f);
            Engine.Run(2f);
            // A plain pickup heals 0.1 plus valueSkill[14] percent of max. For example, 5 gives
            // 0.15.
            Assert.Equal(0.1f + Get<int[]>(Hero, "valueSkill")[14] / 100f, Hero.currenthitPoint / Hero.maxhitPoint - 0.3f, 3);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void World1Map1IsPlayedFromTheFirstWaveToTheWinPanel()
        {
            Battle();
            int gold = Perloader.ins.Gold;
            Assert.True("Battle" == Engine.ActiveScene, Game.Log.ToString());
            Assert.IsType<UnitHeroObject>(Hero);
            Assert.True(Hero.isAlive);
            var waves = new List<int>();
            // Wave records each new wave number and returns false, so in the first Fight only the
            // chest's appearance stops the loop.
            bool Wave() { int w = Get<int>(bm, "currentWave"); if (!waves.Contains(w)) waves.Add(w); return false; }
            Fight(until: () => Wave() || Chest != null);
            // The first checkpoint cleared, the ad chest stands in the next area; a healthy hero gets coins.
            var chest = Chest;
            int coin = bm.coin;
            // The chest stands at x 5, y -1.32.
            Assert.Equal(Vector3.zero, chest.transform.position - new Vector3(5f, -1.32f, 0f));
            OpenChest(chest);
            // A healthy hero gets at least 100 coins from the chest.
            Assert.True(bm.coin >= coin + 100, bm.coin + " after " + coin);
            Fight(until: Wave);
            Engine.Run(3f);
            Assert.Equal(new[] { 1, 2, 3 }, waves);
            Assert.True(bm.isWin);
            Assert.True(Game.Active("panelWin"));
            Assert.Equal(20, bm.allEnemy);
            Assert.Equal(4, Perloader.ins.World1Mission_Normal[0]);
            Assert.Equal(gold + bm.coin, Perloader.ins.Gold);
            Assert.True(bm.coin > 0 && bm.expBattle > 0);
            // The battle's experience becomes the player's total, and the player's name must
            // appear under Leaders.
            Assert.Equal(bm.expBattle, Perloader.ins.ExpAll);
            Assert.Equal(bm.coin.ToString(), Game.Find<TMPro.TextMeshProUGUI>("panelWin/goldText").text);
            Engine.Run(0.1f);
            var leaders = FirebaseDatabase.DefaultInstance.GetReference("Leaders").GetValueAsync().Result;
            Assert.Contains(leaders.Children, c => (string)c.Child("name").Value == Perloader.ins.Name);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
