/*
 * Xunit rule tests that drive the running game through the GameTest base. Each fact sets static
 * game state such as saved tower levels, stars, gold or the unlock level, then loads a scene or
 * battle. It then taps named objects, advances frames or seconds, and asserts on statics,
 * components and UI text. SaveLocalGame and SelectMapController hold static arrays, so each fact
 * sets the values it needs before the scene or battle that reads them. The classes cover CSV and
 * XML data loading, level selection, battle outcomes and tower behaviour.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class CSVReaderRules : GameTest
{
    [Fact]
    public void QuotedCellsWithDoubledQuotesAndEmptyCells()
    {
        // The input has an empty second cell and a quoted third cell whose doubled quotes collapse
        // to one. The grid is indexed [column, row], so grid[2, 0] holds say "hi".
        string[,] grid = Obj("CSVReader").GetComponent<CSVReader>().SplitCsvGrid("a,,\"say \"\"hi\"\"\",d\n");
        Assert.Equal("a", grid[0, 0]);
        Assert.Equal("", grid[1, 0]);
        Assert.Equal("say \"hi\"", grid[2, 0]);
        Assert.Equal("d", grid[3, 0]);
    }

    [Fact]
    public void WaveIdsOfOneAndTwoDigitLevels()
    {
        // Expected IDs put the level number, zero-padded to two digits, between a leading digit
        // and a wave index: level 3 gives 1003xx and level 12 gives 1012xx. The Diff variant
        // called with (3, 3) expects a leading 3 instead of 1.
        Assert.Equal(new[] { "100301", "100302" }, CSVReader.getWavesIDinMap(3));
        Assert.Equal(new[] { "101201", "101202", "101203" }, CSVReader.getWavesIDinMap(12));
        Assert.Equal(new[] { "300301", "300302" }, CSVReader.getWavesIDinMapDiff(3, 3));
    }

    [Fact]
    public void MonstersAndCountsFromIdCountPairs()
    {
        // Each list entry is one monster, with its ID at [1,0] and its count at [0,1]. For wave
        // 100102 the expected entries are monster 10002 twice and then monster 10001 once.
        List<float[,]> wave = CSVReader.getMonterIDAndCount("100102");
        Assert.Equal(2, wave.Count);
        Assert.Equal(new float[] { 10002, 2, 10001, 1 }, new[] { wave[0][1, 0], wave[0][0, 1], wave[1][1, 0], wave[1][0, 1] });
        Assert.Equal(2, CSVReader.getPathWave("100102"));
    }

    [Fact]
    public void AMissingMapIdLeavesTheMapUnchanged()
    {
        MapLevel map = new MapLevel();
        // The known id fills the map first. The unknown id must then leave id and mapTime as the
        // first call set them.
        CSVReader.getInforMap("100101", map);
        CSVReader.getInforMap("999999", map);
        Assert.Equal("100101", map.id);
        Assert.Equal("90", map.mapTime);
    }

    [Fact]
    public void ASkillReadsItsOwnCriticalAndBulletSpeedColumns()
    {
        Skill skill = new GameObject("Shot").AddComponent<Skill>();
        // Critical chance, critical damage and bullet speed must each come from their own column
        // of skill 50001's row, not from a neighbouring column.
        CSVReader.GetSkill("50001", skill);
        Assert.Equal(new[] { "10", "150", "800" }, new[] { skill.mCriticalPer, skill.mCriticalDamage, skill.mBulletSpeed });
    }

    [Fact]
    public void DecimalPointsInACommaLocaleAndAHeroRowWithoutItsSkillCells()
    {
        CSVReader reader = Obj("CSVReader").GetComponent<CSVReader>();
        // Both static grids are replaced with one-row tables so the test controls every value. The
        // hero row ends before the SkillID and SkillPer header columns, so those cells do not
        // exist.
        CSVReader.gridMonter = reader.SplitCsvGrid("MonsterID,Name,Action,Hp,Speed,Mushroom,Gold,Damage\n10009,Bat,Bat,60,1.5,1,10,1\n");
        CSVReader.gridHeroes = reader.SplitCsvGrid("HeroID,,,,,,,,,,,,,,,,,,,,SkillID,,SkillPer\n40071,Windrunner,,,,,,,,1,1,140,70,40,30,240,8,5,15\n");
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German formatting uses a comma as the decimal separator, yet 1.5 must still parse as one
        // and a half. The finally block puts the previous culture back.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Enemy bat = new GameObject("Bat").AddComponent<Enemy>();
            CSVReader.getMonter("10009", bat);
            Assert.Equal(1.5f, bat.speed);
            Tower tower = new GameObject("Tower7").AddComponent<Tower>();
            CSVReader.getHero("40071", tower);
            // The absent skill cells are expected to read as 0, while range 240 comes from the
            // row's own cells.
            Assert.Equal(new[] { 240f, 0f, 0f }, new[] { tower.atkRange, tower.skill, tower.skillPer });
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}

public class XMLReaderRules : GameTest
{
    [Fact]
    public void TheLastOfTwoEqualKeysWinsAndMissionsKeepFileOrder()
    {
        // The appended entry reuses a key from the language data. The map-name label then shows
        // this later entry.
        XMLReader.entries.Add(new XMLReader.TxtLanguage("map_name_1", "Green field"));
        Tap("Stage1");
        Assert.Equal("Green field", Text("txtNameMap"));
        // Twenty missions are expected, in file order, with index 1 and index 19 holding the texts
        // checked here.
        Assert.Equal(20, SaveLocalGame.arrContentMission.Count);
        Assert.Equal("Win 10 easy levels", (string)SaveLocalGame.arrContentMission[1]);
        Assert.Equal("Have seven heroes at level 6", (string)SaveLocalGame.arrContentMission[19]);
    }
}

public class SelectMapRules : GameTest
{
    /// <summary>
    /// Reloading reruns the scene's startup, and the short wait lets it finish. Checks that follow
    /// therefore see values computed from the statics set before the reload.
    /// </summary>
    static void Reload()
    {
        Application.LoadLevel("SelectLevel");
        Player.Wait(0.1f);
    }

    [Fact]
    public void FiveHeroesAtMostAndASixthReplacesTheLastPicked()
    {
        // All nine heroes get level 1 so any can be picked. After six picks only five flags remain
        // set: index 5 is cleared and HeroSelected5 shows the sixth pick's sprite.
        for (int i = 0; i < 9; i++) SaveLocalGame.arrTowerLevel[i] = 1;
        Tap("Stage1", "btnNext", "Hero1", "Hero2", "Hero3", "Hero4", "Hero5", "Hero6");
        Assert.Equal(new[] { 1, 1, 1, 1, 0, 1 }, Enumerable.Range(1, 6).Select(t => (int)SelectMapController.arrSelectHeroes[t]));
        Assert.Equal("UI_Battle_BigSkill__huonv", Sprite("HeroSelected5"));
        // Tapping an already picked hero unflags it, and the fifth selection slot then disappears.
        Tap("Hero3");
        Assert.Equal(0, (int)SelectMapController.arrSelectHeroes[3]);
        Assert.Null(GameObject.Find("HeroSelected5"));
    }

    [Fact]
    public void MissionFlagsFromStarsAndHeroLevelsAtTheirThresholds()
    {
        // First pass: nine easy stars, one hard level with two stars and three heroes at level 3.
        // Missions 0 and 4 are expected among the first six, and 12, 15, 16 and 18 among 12 to 19.
        SelectMapController.levelUnlock = 10;
        for (int i = 0; i < 9; i++) SelectMapController.arrStarEasy[i] = 1;
        SelectMapController.arrStarHard[0] = 2;
        int[] levels = { 3, 3, 3, 0, 0, 0, 0, 0, 0 };
        for (int i = 0; i < 9; i++) SaveLocalGame.arrTowerLevel[i] = levels[i];
        Reload();
        Assert.Equal(new[] { 1, 0, 0, 0, 1, 0 }, SaveLocalGame.arrMissionComplete.Take(6));
        Assert.Equal(new[] { 1, 0, 0, 1, 1, 0, 1, 0 }, SaveLocalGame.arrMissionComplete.Skip(12));
        // A tenth easy star sets mission 1. Six heroes at level 6 plus one at level 5 set 12 to 18
        // but not 19, which turns on only once a seventh hero reaches level 6.
        SelectMapController.arrStarEasy[9] = 1;
        levels = new[] { 6, 6, 6, 6, 6, 6, 5, 1, 0 };
        for (int i = 0; i < 9; i++) SaveLocalGame.arrTowerLevel[i] = levels[i];
        Reload();
        Assert.Equal(1, SaveLocalGame.arrMissionComplete[1]);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 0 }, SaveLocalGame.arrMissionComplete.Skip(12));
        SaveLocalGame.arrTowerLevel[6] = 6;
        Reload();
        Assert.Equal(1, SaveLocalGame.arrMissionComplete[19]);
    }

    [Fact]
    public void ALockedLevelLosesItsStars()
    {
        // Level index 4 is treated as locked here. One frame clears its easy stars, but its hard
        // stars are cleared only after btnSwitch.
        SelectMapController.arrStarEasy[4] = 3;
        SelectMapController.arrStarHard[4] = 2;
        Player.Frame();
        Assert.Equal(0, SelectMapController.arrStarEasy[4]);
        Assert.Equal(2, SelectMapController.arrStarHard[4]);
        Tap("btnSwitch");
        Assert.Equal(0, SelectMapController.arrStarHard[4]);
    }

    [Fact]
    public void AClaimFrom1000PaysGoldAndTheRowIsGone()
    {
        // Mission 1's flag makes it claimable. The btnReceive tap with index 2 is expected to pay
        // 1000 gold and no gems and to remove the row titled Win 10 easy levels.
        SaveLocalGame.arrMissionComplete[1] = 1;
        Tap("btnMission");
        Assert.True(Player.Tap("btnReceive", 2));
        Assert.Equal(1000, (int)SaveLocalGame._goldGame);
        Assert.Equal(0, (int)SaveLocalGame._gemGame);
        Assert.DoesNotContain(Obj("MissionList").transform.Cast<Transform>(), row => row.GetChild(0).GetComponent<tk2dTextMesh>().text == "Win 10 easy levels");
    }

    [Fact]
    public void ASpinWithoutTheGoldOpensTheShopAndHeroLevelRewardsStopAt6()
    {
        // With 9999 gold, btnDraw opens the shop and gold stays unchanged.
        SaveLocalGame._goldGame = 9999;
        Tap("btnSlot", "btnDraw");
        Assert.NotNull(GameObject.Find("SHOP"));
        Assert.Equal(9999, (int)SaveLocalGame._goldGame);
        // Reward 1 raises hero 5 from level 5 to level 6, and a second reward 1 leaves it at 6.
        SaveLocalGame.arrTowerLevel[5] = 5;
        Obj("SlotMachine").SendMessage("CheckReward", 1);
        Assert.Equal(6, (int)SaveLocalGame.arrTowerLevel[5]);
        Obj("SlotMachine").SendMessage("CheckReward", 1);
        Assert.Equal(6, (int)SaveLocalGame.arrTowerLevel[5]);
    }
}

public class BattleRules : GameTest
{
    /// <summary>
    /// Flags a win and runs one frame so the win handling executes before the caller asserts.
    /// </summary>
    static void Win()
    {
        GamePlayManager.isWin = true;
        Player.Frame();
    }

    [Fact]
    public void StarsByHealthLeftNeverLowerASavedCountAndOnlyTheFurthestLevelUnlocks()
    {
        // Winning level 1 with 14 health gives two stars, 200 gold and unlock level 2. A replay
        // with 13 health keeps the saved two stars, shows 50 and leaves levelUnlock at 2.
        Battle(1);
        Manager.health = 14;
        Win();
        Assert.Equal(2, SelectMapController.arrStarEasy[0]);
        Assert.Equal("200", Text("valueReward1"));
        Assert.Equal(2, (int)SelectMapController.levelUnlock);
        Tap("btnRestartWin");
        Manager.health = 13;
        Win();
        Assert.Equal(2, SelectMapController.arrStarEasy[0]);
        Assert.Equal("50", Text("valueReward1"));
        Assert.Equal(2, (int)SelectMapController.levelUnlock);
        // With the saved stars cleared, the same 13 health records one star, so 14 health earns
        // two stars and 13 earns one.
        SelectMapController.arrStarEasy[0] = 0;
        Tap("btnRestartWin");
        Manager.health = 13;
        Win();
        Assert.Equal(1, SelectMapController.arrStarEasy[0]);
    }

    [Fact]
    public void BossAndEndlessPayByKillsInTiers()
    {
        SelectMapController.levelUnlock = 41;
        Tap("btnBoss", "btnNext", "Hero1", "btnPlay");
        // Each row holds boss kills, monster kills, expected gold and an inclusive gem range. For
        // example, row 1 expects 30*20 + 40*5 = 800 gold and 1 to 2 gems. The Reward2 label must
        // appear for every row except the first.
        int[,] tiers = { { 29, 40, 29 * 10 + 40 * 3, 0, 0 }, { 30, 40, 30 * 20 + 40 * 5, 1, 2 }, { 100, 0, 100 * 30, 2, 4 }, { 500, 0, 500 * 40, 5, 9 } };
        for (int i = 0; i < 4; i++)
        {
            int gold = SaveLocalGame._goldGame, gems = SaveLocalGame._gemGame;
            GamePlayManager.coutBoss = tiers[i, 0];
            GamePlayManager.countMonsters = tiers[i, 1];
            Win();
            Assert.Equal(tiers[i, 2], SaveLocalGame._goldGame - gold);
            Assert.Equal(tiers[i, 2] + "", Text("valueReward1"));
            Assert.InRange(SaveLocalGame._gemGame - gems, tiers[i, 3], tiers[i, 4]);
            Assert.Equal(i > 0, GameObject.Find("Reward2") != null);
            Tap("btnRestartWin");
        }
    }

    [Fact]
    public void ADeadEnemyPaysGoldAndItsTimeBonusJoinsOthersInOneLabel()
    {
        Battle(1);
        // The 4.3-second wait lets the first goblin appear. Its hp is zeroed and two time bonuses
        // are added before a single frame runs.
        Player.Wait(4.3f);
        GameObject goblin = Obj("Goblin");
        goblin.GetComponent<Enemy>().hp = 0;
        Manager.IncreaseTime();
        Manager.IncreaseTime();
        Player.Frame();
        // A destroyed object compares equal to null in Unity, so == is used rather than
        // Assert.Null.
        Assert.True(goblin == null);
        Assert.DoesNotContain(goblin, GamePlayManager.arrEnemies);
        Assert.Equal(510, (int)GamePlayManager.golds);
        Assert.Equal(1, (int)GamePlayManager.countMonsters);
        Player.Wait(1.1f);
        // The two manual bonuses and the kill's bonus show together as +3 in one label.
        Assert.Equal("+3", Text("TimeIncrease"));
        Assert.Null(Player.Active("TimeIncrease", 2));
        Player.Wait(0.7f);
        Assert.Equal("02:00", Text("txtTime"));
    }

    [Fact]
    public void EndlessModeReplaysItsWavesFromTheFirst()
    {
        SelectMapController.levelUnlock = 41;
        Tap("btnEndless");
        // Setting isEndlessType after btnEndless overrides whatever the button stored. After 16.5
        // seconds the counter reads 3 and the newest enemy is a Goblin again.
        SelectMapController.isEndlessType = 1;
        Tap("btnNext", "Hero1", "btnPlay");
        Player.Wait(16.5f);
        Assert.Equal("Goblin", GamePlayManager.arrEnemies.Last().name);
        Assert.Equal(3, GamePlayManager.currentWave);
    }

    [Fact]
    public void OnAType0MapTheNextWaveWaitsForAClearField()
    {
        Battle(2);
        // At 7.5 seconds enemies remain, so level 2 is still on wave 1. About a second after all
        // of them are killed, the counter moves to 2.
        Player.Wait(7.5f);
        Assert.Equal(1, GamePlayManager.currentWave);
        foreach (GameObject enemy in GamePlayManager.arrEnemies) enemy.GetComponent<Enemy>().hp = 0;
        Player.Wait(1.1f);
        Assert.Equal(2, GamePlayManager.currentWave);
    }

    [Fact]
    public void AnEnemyAtTheEndHurtsTheMainTowerWhichRecovers()
    {
        Battle(1);
        SkeletonAnimation tower = Obj("MainTower").GetComponent<SkeletonAnimation>();
        // Frames run, up to 1000, until health leaves 20. One arrival costs one health, plays
        // "lose 1" and leaves four enemies.
        for (int i = 0; i < 1000 && Manager.health == 20; i++) Player.Frame();
        Assert.Equal(19, Manager.health);
        Assert.Equal("lose 1", tower.state.ToString());
        Assert.Equal(4, GamePlayManager.arrEnemies.Count);
        // With speedEnemy1 at 0 no further enemy arrives. After 0.6 seconds the tower is back to
        // "smile" and the game is not over.
        SettingVariable.speedEnemy1 = 0;
        Player.Wait(0.6f);
        Assert.Equal("smile", tower.state.ToString());
        Assert.False(GamePlayManager.isGameOver);
    }

    [Fact]
    public void SlowStunPushBackAndBurnForTheirTime()
    {
        Battle(1);
        Player.Wait(4.3f);
        Enemy goblin = Obj("Goblin").GetComponent<Enemy>();
        // Every effect lasts one second, and each one-second wait lets it expire before the next
        // effect starts. Slowed, the goblin moves 15 units in 0.5 seconds; stunned, it stays in
        // place.
        float x = goblin.transform.position.x;
        goblin.slowEnemy(1f);
        Player.Wait(0.5f);
        Assert.Equal(x + 15, goblin.transform.position.x, 1);
        Player.Wait(1);
        x = goblin.transform.position.x;
        goblin.StunEnemy(1f);
        Player.Wait(0.5f);
        Assert.Equal(x, goblin.transform.position.x);
        Player.Wait(1);
        x = goblin.transform.position.x;
        // Pushed back, it ends 30 units behind its start. Burning for 0.5 seconds leaves hp at 57.
        goblin.backEnemy(1f);
        Player.Wait(0.5f);
        Assert.Equal(x - 30, goblin.transform.position.x, 1);
        goblin.BurnEnemy(1f);
        Player.Wait(0.5f);
        Assert.Equal(57, goblin.hp, 1);
    }
}

public class TowerRules : GameTest
{
    [Fact]
    public void NoTowerWithoutGoldForAnUnpickedHeroOrOnATakenSlot()
    {
        // Hero index 3 gets level 1 without being picked. With 99 gold the buy builds nothing.
        SaveLocalGame.arrTowerLevel[3] = 1;
        Battle(1);
        Tap("Slot1");
        GamePlayManager.golds = 99;
        Tap("BuyTower1");
        Assert.Equal(0, Obj("Slot1").transform.childCount);
        GamePlayManager.golds = 1000;
        // Gold falls only from 1000 to 900 and Slot1 holds one child, so only one of the three
        // taps builds a tower.
        Tap("BuyTower2", "BuyTower1", "BuyTower1");
        Assert.Equal(900, (int)GamePlayManager.golds);
        Assert.Equal(1, Obj("Slot1").transform.childCount);
    }

    [Fact]
    public void ASavedLevelScalesTheTowerWhichShootsPropsWithoutEnemies()
    {
        // A saved level of 3 is expected to give attack 56, range 200 and skill chance 40. With no
        // enemy yet, its shots bring Prop1 below 3000 health within two seconds.
        SaveLocalGame.arrTowerLevel[1] = 3;
        Battle(1);
        Tap("Slot1", "BuyTower1");
        Tower tower = Obj("Tower1").GetComponent<Tower>();
        Assert.Equal(new[] { 56f, 200f, 40f }, new[] { tower.atkPower, tower.atkRange, tower.skillPer });
        Player.Wait(2);
        Assert.True(Obj("Prop1").GetComponent<PropMap>().health < 3000);
    }

    [Fact]
    public void DamageIsDividedBy13BeforeLevel11AndBy2After()
    {
        Battle(1);
        Tap("Slot1", "BuyTower1");
        Tower tower = Obj("Tower1").GetComponent<Tower>();
        // Skill chance 0 limits hits to plain attacks. Before level 11 a 130-power hit takes the
        // goblin from 1000 to 900. With levelUnlock at 11 the next hit takes 130/2 = 65, leaving
        // 835.
        tower.skillPer = 0;
        tower.atkPower = 130;
        Player.Wait(4.3f);
        Enemy goblin = Obj("Goblin").GetComponent<Enemy>();
        goblin.hp = 1000;
        for (int i = 0; i < 300 && goblin.hp == 1000; i++) Player.Frame();
        Assert.Equal(900, goblin.hp, 2);
        SelectMapController.levelUnlock = 11;
        for (int i = 0; i < 300 && goblin.hp == 900; i++) Player.Frame();
        Assert.Equal(835, goblin.hp, 2);
    }

    static List<Enemy> Goblins()
    {
        // Enemy components of the live enemies, in arrEnemies order.
        return GamePlayManager.arrEnemies.Select(e => e.GetComponent<Enemy>()).ToList();
    }

    /// <summary>Level 50's seven goblins, at 1000 hp, coming down to that hero's tower on Slot3, which always casts its skill.</summary>
    static void GoblinsUntilTheSkillIsCast(int type, int typeLocal)
    {
        SaveLocalGame.arrTowerLevel[typeLocal] = 1;
        Battle(50, false, type);
        Player.Wait(1);
        Tap("Slot3", "BuyTower" + type);
        Obj("Tower" + type).GetComponent<Tower>().skillPer = 100;
        // Eleven seconds lets all seven goblins spawn. Their hp is reset to 1000 so damage starts
        // from a known value, and frames then run until the Skill object named after the type
        // exists.
        Player.Wait(11);
        Assert.Equal(7, GamePlayManager.arrEnemies.Count);
        foreach (Enemy goblin in Goblins()) goblin.hp = 1000;
        for (int i = 0; i < 300 && GameObject.Find("Skill" + type) == null; i++) Player.Frame();
    }

    [Fact]
    public void AChainHitsFourEnemiesAtMost()
    {
        GoblinsUntilTheSkillIsCast(6, 7);
        // Once the chain effect ends, exactly four of the seven goblins must be below 1000 hp.
        for (int i = 0; i < 60 && GameObject.Find("Skill6") != null; i++) Player.Frame();
        Assert.Equal(4, Goblins().Count(g => g.hp < 1000));
    }

    [Fact]
    public void NeverMoresContactSkillHitsEveryEnemyItCoversOnItsAttackEvent()
    {
        GoblinsUntilTheSkillIsCast(9, 8);
        // After 0.4 seconds no goblin has been hit. By 0.6 seconds at least two have lost 160/2 =
        // 80 hp at once and the attack sound has played.
        Player.Wait(0.4f);
        Assert.All(Goblins(), g => Assert.Equal(1000, g.hp));
        Player.Wait(0.2f);
        Assert.True(Goblins().Count(g => g.hp == 1000 - 160 / 2f) >= 2);
        Assert.Contains("NVM_attack", AudioController.playing);
        Player.Wait(0.5f);
        Assert.Null(GameObject.Find("Skill9"));
    }

    [Fact]
    public void SkillsSlowStunAndBurnWithTheirEffects()
    {
        // All heroes get level 1, and heroes 2, 3 and 5 are flagged so their towers can be bought.
        for (int i = 0; i < 9; i++) SaveLocalGame.arrTowerLevel[i] = 1;
        SelectMapController.arrSelectHeroes[2] = 1;
        SelectMapController.arrSelectHeroes[3] = 1;
        SelectMapController.arrSelectHeroes[5] = 1;
        Battle(1);
        GamePlayManager.golds = 1000;
        Tap("Slot1", "BuyTower2", "Slot2", "BuyTower3", "Slot3", "BuyTower5");
        // With every skill firing on each attack, frames run until enemies carry three differently
        // named child effects. The sorted names must be exactly Burning, Frezze and Stun.
        foreach (string tower in new[] { "Tower2", "Tower3", "Tower5" }) Obj(tower).GetComponent<Tower>().skillPer = 100;
        HashSet<string> seen = new HashSet<string>();
        for (int i = 0; i < 600 && seen.Count < 3; i++)
        {
            Player.Frame();
            foreach (GameObject enemy in GamePlayManager.arrEnemies)
                foreach (Transform effect in enemy.transform) seen.Add(effect.name);
        }
        Assert.Equal(new[] { "Burning", "Frezze", "Stun" }, seen.OrderBy(n => n));
    }
}
