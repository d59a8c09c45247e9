// The scenes the scene files would hold: each builder creates the objects of its scene, names
// them so that a player can tap them, wires the scripts' fields and registers the prefabs. There is
// no art: sprites are names, animations have placeholder lengths.
using System.IO;
using UnityEngine;

/// <summary>
/// Program hands Kept to Player.Build before any level loads, and the props built by MapPrefab load
/// the Effect/GoldIncrease resource that Kept registers, so Kept has to run before GamePlay.
/// </summary>
public static class Scenes
{
    // typeLocal of hero type 1..9, the order of SelectHeroes' sound table.
    static readonly int[] typeLocal = { 1, 3, 2, 4, 0, 7, 6, 5, 8 };

    /// <summary>
    /// The parent is set before the position, so x and y are relative to the parent; with no parent
    /// they are world coordinates.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static tk2dSprite Sprite(string name, GameObject parent = null, string sprite = null, float x = 0, float y = 0)
    {
        tk2dSprite s = Obj(name, parent, x, y).AddComponent<tk2dSprite>();
        // The sprite name falls back to the object's name, so Sprite("bgMap") shows the sprite
        // bgMap.
        s.SetSprite(sprite ?? name);
        return s;
    }

    static tk2dTextMesh Text(string name, GameObject parent = null)
    {
        return Obj(name, parent).AddComponent<tk2dTextMesh>();
    }

    /// <summary>A tk2d UI button: a tap sends method to target (itself when target is null).</summary>
    static GameObject Button(string name, GameObject parent, GameObject target, string method, float x = 0, float y = 0)
    {
        GameObject go = Sprite(name, parent, null, x, y).gameObject;
        // The tk2d UI item takes its taps through a collider on the same object, so every button
        // gets a box collider.
        go.AddComponent<BoxCollider>();
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        // With a null target the button messages itself, which the SelectHeroes buttons rely on
        // for ClickMe.
        item.sendMessageTarget = target ?? go;
        item.SendMessageOnClickMethodName = method;
        return go;
    }

    /// <summary>
    /// Returns the same object so that hiding can wrap a builder call in one expression, as in the
    /// HeroSelected and Reward arrays.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static TextAsset Data(string file)
    {
        // Paths are rooted at the executable's base directory, not the working directory;
        // File.ReadAllText throws if the file is missing.
        return new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", file)));
    }

    /// <summary>Kept across scenes: the tables, the texts, the save and the audio; the Resources prefabs.</summary>
    public static void Kept()
    {
        // Every table and text asset is attached before the scene runs, so the readers have their
        // files when they start.
        CSVReader csv = Obj("CSVReader").AddComponent<CSVReader>();
        csv.csvFileMonterWave = Data("MonsterWave.csv");
        csv.csvFileMonter = Data("Monster.csv");
        csv.csvFileHeroes = Data("Heroes.csv");
        csv.csvFileSkill = Data("Skill.csv");
        csv.csvFileMap = Data("Map.csv");
        csv.csvFileReward = Data("Reward.csv");
        XMLReader xml = Obj("XMLReader").AddComponent<XMLReader>();
        xml.txtLanguage = Data("Language.xml");
        xml.txtLanguageVi = Data("Language_vi.xml");
        GameObject save = Obj("SaveLocalGame");
        save.tag = "Save";
        save.AddComponent<SaveLocalGame>();
        GameObject audio = Obj("AudioController");
        audio.AddComponent<AudioController>();
        // Both audio components share one object, so a single lookup finds either.
        audio.AddComponent<AudioControllerLocal>();

        GoldIncreament gold = Obj("GoldIncrease").AddComponent<GoldIncreament>();
        gold.goldLabel = Text("goldLabel", gold.gameObject);
        // Registered as Resources path Effect/GoldIncrease, which each map prop loads with
        // Resources.Load.
        Player.RegisterResource("Effect/GoldIncrease", Player.Prefab(gold.gameObject));
        string[,] monsters = csv.SplitCsvGrid(csv.csvFileMonter.text);
        // Rows run from index 1 to one below the grid's upper bound, so row 0 and the last row
        // index are never read.
        for (int y = 1; y < monsters.GetUpperBound(1); y++)
        {
            // Column 2 holds the monster name that names both the prefab and its resource path;
            // rows with an empty name are skipped.
            if (string.IsNullOrEmpty(monsters[2, y])) continue;
            GameObject monster = Sprite(monsters[2, y]).gameObject;
            // Only the monster named Dragon is a boss, which makes Enemy count its death in
            // coutBoss rather than countMonsters.
            monster.AddComponent<Enemy>().isBoss = monsters[2, y] == "Dragon";
            monster.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
            // The Monster/ prefix and name match the path EnemyEffectAppear loads when a wave
            // brings a monster out.
            Player.RegisterResource("Monster/" + monsters[2, y], Player.Prefab(monster));
        }
    }

    public static void SelectLevel()
    {
        GameObject root = Obj("SelectMapController");
        SelectMapController map = root.AddComponent<SelectMapController>();
        root.AddComponent<AdsController>();
        map._switchBtn = Button("btnSwitch", null, root, "SwitchMap").GetComponent<tk2dSprite>();
        map.MapEasy = Obj("MapEasy");
        map.MapHard = Obj("MapHard");
        // Both map sides get the same sixty stages with the same names and positions.
        foreach (GameObject side in new[] { map.MapEasy, map.MapHard })
            for (int level = 1; level <= 60; level++)
            {
                // Ten stages per row, 80 apart, rows 100 apart: level 23 gives x = 2 * 80 = 160
                // and y = 2 * 100 = 200.
                GameObject button = Button("Stage" + level, side, root, "SelectLevel", (level - 1) % 10 * 80, (level - 1) / 10 * 100);
                Stage stage = button.AddComponent<Stage>();
                stage.level = level;
                // Every tenth level is a boss stage: 10, 20 and so on up to 60.
                stage.isBoss = level % 10 == 0;
                stage.Stars = Obj("Stars", button);
                for (int i = 0; i < 3; i++) Sprite("Star", stage.Stars, "UI_Common_star");
            }
        // The marker loops between scale 1 and 1.2 at time scale 1.
        AnimationTk2d marker = Sprite("effectSelectMap").gameObject.AddComponent<AnimationTk2d>();
        marker.loop = true;
        marker.startScale = Vector3.one;
        marker.endScale = new Vector3(1.2f, 1.2f, 1);
        marker.timeScale = 1f;

        GameObject info = map._inforMap = Obj("InforMap");
        map.txtDesMap = Text("txtDesMap", info);
        map.txtNameMap = Text("txtNameMap", info);
        map.txtNameHero = Text("txtNameHero", info);
        map.txtNameHeroBand = Text("txtNameHeroBand", info);
        map.txtTypeGame = Text("txtTypeGame", info);
        map.btnQuestion = Sprite("btnQuestion", info).gameObject;
        // Icon i belongs to level i + 1, so arrMapIcon[0] is MapIcon1 for level 1.
        map.arrMapIcon = new GameObject[60];
        for (int i = 0; i < 60; i++) map.arrMapIcon[i] = Sprite("MapIcon" + (i + 1), info).gameObject;
        map.arrHeroesIcon = new GameObject[9];
        for (int i = 0; i < 9; i++) map.arrHeroesIcon[i] = Sprite("HeroIcon" + (i + 1), info).gameObject;
        map._bgMap = Sprite("bgMap", info);
        Button("btnNext", info, root, "nextSelectHeroes");
        Button("btnClose", info, root, "closePanels");
        // The info panel is built fully wired, then hidden until it is shown.
        Inactive(info);

        GameObject heroes = map._selectHeroes = Obj("SelectHeroes");
        // One appear effect is shared by all nine hero buttons; it grows from scale 0 to 1 at time
        // scale 0.5.
        AnimationTk2d appear = Sprite("effectApear").gameObject.AddComponent<AnimationTk2d>();
        appear.startScale = Vector3.zero;
        appear.endScale = Vector3.one;
        appear.timeScale = 0.5f;
        Player.Prefab(appear.gameObject);
        for (int type = 1; type <= 9; type++)
        {
            GameObject hero = Button("Hero" + type, heroes, null, "ClickMe");
            SelectHeroes select = hero.AddComponent<SelectHeroes>();
            select.type = type;
            // The table maps hero type to typeLocal: Hero2 gets typeLocal[1], which is 3.
            select.typeLocal = typeLocal[type - 1];
            select._active = Sprite("active", hero).gameObject;
            select._iconShop = Sprite("iconShop", hero).gameObject;
            select._effectApear = appear.gameObject;
            select._arrStars = new GameObject[6];
            // Six stars per hero, one for each level up to the top level 6 that SaveLocalGame
            // keeps.
            for (int i = 0; i < 6; i++) select._arrStars[i] = Sprite("Star", hero, "UI_Common_star").gameObject;
        }
        map._arrHeroesSelected = new GameObject[5];
        // Five picked-hero slots, all hidden at the start.
        for (int i = 0; i < 5; i++) map._arrHeroesSelected[i] = Inactive(Sprite("HeroSelected" + (i + 1), heroes).gameObject);
        Button("btnPlay", heroes, root, "PlayGame");
        Button("btnCloseHeroes", heroes, root, "closePanels");
        Inactive(heroes);

        GameObject mission = map._Mission = Obj("Mission");
        GameObject list = Obj("MissionList", mission);
        // The tag is spelled as the list is looked up elsewhere, so it stays exactly
        // MissiconController.
        list.tag = "MissiconController";
        ListMissionController missions = list.AddComponent<ListMissionController>();
        // The mission row is built once outside the list and passed through Player.Prefab as the
        // template in _missionOb.
        MissionController row = Obj("MissionRow").AddComponent<MissionController>();
        row.content = Text("content", row.gameObject);
        row.iconReward = Sprite("iconReward", row.gameObject);
        row._value = Text("value", row.gameObject);
        // The receive button messages its own row, and ReceiveBtn gets the row as its parent.
        row.btnReceive = Button("btnReceive", row.gameObject, row.gameObject, "ReceiveMission");
        row.btnReceive.AddComponent<ReceiveBtn>().parent = row.gameObject;
        row._txt = Text("txt", row.btnReceive);
        missions._missionOb = Player.Prefab(row.gameObject);
        missions._scroll = mission.AddComponent<tk2dUIScrollableArea>();
        // The scroll area moves the mission list, which is where the rows go.
        missions._scroll.contentContainer = list;
        Button("btnCloseMission", mission, root, "CloseMission");
        Inactive(mission);
        Button("btnMission", null, root, "OpenMission");
        map.activeMission = Sprite("activeMission").gameObject;

        // The shop panel is hidden as soon as it exists; the slot machine also holds it.
        GameObject shop = map.SHOP = Inactive(Obj("SHOP"));
        Button("btnShop", null, root, "OpenShop");
        GameObject slot = map.SlotMachine = Obj("SlotMachine");
        SlotMachineController machine = slot.AddComponent<SlotMachineController>();
        machine.arrSlot = new Transform[12];
        for (int i = 0; i < 12; i++)
        {
            // Dividing degrees by Rad2Deg gives radians: slot 3 is 90 degrees, about 1.571.
            float angle = i * 30 / Mathf.Rad2Deg;
            // With x from sine and y from cosine, slot 0 sits at (0, 200) at the top, slot 3 at
            // (200, 0), and the twelve go clockwise on a radius of 200.
            machine.arrSlot[i] = Sprite("SlotItem" + (i + 1), slot, null, 200 * (float)System.Math.Sin(angle), 200 * (float)System.Math.Cos(angle)).transform;
        }
        machine.slot_light = Sprite("slot_light", slot).gameObject;
        machine.btnPlay = Button("btnDraw", slot, slot, "OnClickDraw");
        machine.Shop = shop;
        Button("btnCloseSlot", slot, slot, "CloseSlotMachine");
        Inactive(slot);
        Button("btnSlot", null, root, "OpenSlotMachine");

        GameObject first = map.firstPurchase = Obj("firstPurchase");
        Button("btnGetFirstPurchase", first, root, "GetFirstPurchase");
        Button("btnCloseFirstPurchase", first, root, "CloseFirstPurchase");
        Inactive(first);
        map.btnFirstPur = Button("btnFirstPur", null, root, "OpenFirstPurchase");

        Button("btnBoss", null, root, "OpenBoss");
        Button("btnEndless", null, root, "OpenEndless");
        Button("btnFanpage", null, root, "openFanpage");
        Button("btnUpgrade", null, root, "Upgrade");
        map.txtGold = Text("txtGold");
        map.txtGem = Text("txtGem");
    }

    public static void GamePlay()
    {
        GameObject root = Obj("GamePlayManager");
        // Enemy finds GamePlayManager through the Manager tag to apply damage and bonus time, so
        // the tag must stay.
        root.tag = "Manager";
        GamePlayManager game = root.AddComponent<GamePlayManager>();
        game.effectAppear = Player.Prefab(Sprite("EffectAppear").gameObject);
        game.effectAppear.AddComponent<EnemyEffectAppear>();
        game.txtGold = Text("txtGold");
        game.txtWave = Text("txtWave");
        game.timeTextMesh = Text("txtTime");
        game._bgMap = Sprite("bgMap");
        game._123Go = Sprite("123Go").gameObject;
        game.StartIcon = Sprite("StartIcon").gameObject;
        game.StartIcon2 = Sprite("StartIcon2").gameObject;
        game.StartIcon3 = Sprite("StartIcon3").gameObject;
        TimeIncreament time = Obj("TimeIncrease").AddComponent<TimeIncreament>();
        // The time label goes on the prefab's own object rather than on a child.
        time.timeLabel = time.gameObject.AddComponent<tk2dTextMesh>();
        game.timeIncreaseObject = Player.Prefab(time.gameObject);

        GameObject win = game.panelWin = Obj("panelWin");
        game.Rewards = new GameObject[3];
        game.valueRewards = new tk2dTextMesh[3];
        // Three reward slots, each hidden sprite paired with a value text of the same index.
        for (int i = 0; i < 3; i++)
        {
            game.Rewards[i] = Inactive(Sprite("Reward" + (i + 1), win).gameObject);
            game.valueRewards[i] = Text("valueReward" + (i + 1), win);
        }
        Button("btnNextWin", win, root, "NextGame");
        Button("btnRestartWin", win, root, "Restart");
        Inactive(win);
        game.loseOb = Obj("loseOb");
        Button("btnLose", game.loseOb, root, "showUIGameOver");
        // The lose, game over and pause panels are each wired first and then hidden.
        Inactive(game.loseOb);
        game.GameOverOb = Obj("GameOverOb");
        Button("btnRestartOver", game.GameOverOb, root, "Restart");
        Button("btnHomeOver", game.GameOverOb, root, "NextGame");
        Inactive(game.GameOverOb);
        game.X2Btn = Button("X2Btn", null, root, "X2Speed").GetComponent<tk2dSprite>();
        game.pauseBtn = Button("pauseBtn", null, root, "btnPause").GetComponent<tk2dSprite>();
        game.soundBtn = Button("soundBtn", null, root, "SoundBtn").GetComponent<tk2dSprite>();
        Button("btnHome", null, root, "btnHome");
        game.panelPause = Obj("panelPause");
        Button("btnResume", game.panelPause, root, "btnResume");
        Button("btnRestart", game.panelPause, root, "btnRestart");
        Button("btnHomePause", game.panelPause, root, "btnHomePause");
        Inactive(game.panelPause);

        GameObject manager = Obj("TowerManager");
        TowerManager towers = manager.AddComponent<TowerManager>();
        towers.arrTowers = new GameObject[9];
        for (int type = 1; type <= 9; type++)
        {
            GameObject tower = Sprite("Tower" + type).gameObject;
            Tower t = tower.AddComponent<Tower>();
            // The ID is 400, the type, then 1: type 5 gives "40051", the key that Tower.Start and
            // TowerManager's price lookup use.
            t.ID = "400" + type + "1";
            t.typeLocal = typeLocal[type - 1];
            // The normal bullet is a follow shot, so Tower fires it from the tower's own position.
            t.bullet = Shot("Bullet", true);
            t.bullet.AddComponent<Bullet>();
            t.skillBullet = SkillShot(type);
            // Type 1 is stored at index 0, the index TowerManager.BuyTower reads with type - 1.
            towers.arrTowers[type - 1] = Player.Prefab(tower);
            // Buy buttons sit in a row at y = -350, 80 apart: type 1 at x = -320, type 9 at x =
            // 320.
            GameObject buy = Sprite("BuyTower" + type, null, null, -400 + type * 80, -350).gameObject;
            buy.AddComponent<SelectBuyTower>().type = type;
            // The tk2dButton sends BuyTower, which TowerManager takes as BuyTower(tk2dButton) and
            // reads the SelectBuyTower type from.
            buy.AddComponent<tk2dButton>().messageName = "BuyTower";
        }
        float[,] slots = { { -150, 120 }, { 100, 120 }, { -150, -120 }, { 100, -120 }, { 250, 60 }, { 250, -60 } };
        // The slots message the TowerManager object; they start with no children, so BuyTower
        // accepts them until a tower is parented under one.
        for (int i = 0; i < 6; i++) Button("Slot" + (i + 1), null, manager, "SelectSlot", slots[i, 0], slots[i, 1]);

        // All 66 entries point to the same map prefab.
        game.arrMap = new GameObject[66];
        // Index 6 is the type 7 tower, the hero that the second prop reveals.
        GameObject level = MapPrefab(towers.arrTowers[6]);
        for (int i = 0; i < 66; i++) game.arrMap[i] = level;
    }

    /// <summary>One placeholder map for every level: two paths to the main tower, two props.</summary>
    static GameObject MapPrefab(GameObject hiddenHero)
    {
        GameObject level = Obj("Map");
        // Each array holds x, y pairs in walking order; both paths end at (400, 0) in front of the
        // main tower.
        float[][] paths = { new float[] { -450, 200, -50, 200, -50, 0, 400, 0 }, new float[] { -450, -200, 50, -200, 50, 0, 400, 0 } };
        for (int p = 0; p < 2; p++)
        {
            GameObject path = Obj(p == 0 ? "Path" : "Path2", level);
            // The tags are Path and Path2, the ones Enemy looks up for path 1 and path 2.
            path.tag = path.name;
            path.AddComponent<Paths>();
            // The points are named Point1 to Point4 in the order of the pairs.
            for (int i = 0; i < paths[p].Length; i += 2) Obj("Point" + (i / 2 + 1), path, paths[p][i], paths[p][i + 1]);
        }
        // The main tower stands at x = 430, 30 past the last waypoint.
        GameObject main = Obj("MainTower", level, 430, 0);
        main.tag = "MainTower";
        SkeletonAnimation anim = main.AddComponent<SkeletonAnimation>();
        anim.AnimationName = "smile";
        anim.loop = true;
        // Only the two lose clips have lengths, because the animation has no art.
        anim.clips.Add(new SkeletonAnimation.Clip { name = "lose 1", length = 0.5f });
        anim.clips.Add(new SkeletonAnimation.Clip { name = "lose 2", length = 1f });
        Text("HealthUI", Obj("HealthBar", main, 0, 60)).gameObject.AddComponent<HealthUI>();

        // One health bar prefab is built and shared by both props.
        GameObject bar = Obj("PropHealthBar");
        bar.AddComponent<tk2dSprite>();
        Obj("Fill", bar).AddComponent<tk2dClippedSprite>();
        Player.Prefab(bar);
        for (int i = 0; i < 2; i++)
        {
            GameObject prop = Sprite("Prop" + (i + 1), level, "Prop", -250 + i * 350, 100).gameObject;
            prop.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
            PropMap propMap = prop.AddComponent<PropMap>();
            // The props get type 0 and type 9.
            propMap.type = i * 9;
            propMap.healthBar = bar;
            // The load only finds something because Kept registered Effect/GoldIncrease
            // beforehand.
            propMap.GoldInceament = (GameObject)Resources.Load("Effect/GoldIncrease");
            if (i == 1)
            {
                propMap.heroesInvisible = hiddenHero;
                propMap.posIns = Obj("posIns", prop, 0, -30).transform;
                // Only the second prop hides a hero, which appears at posIns, 30 below the prop,
                // at skin level 2.
                propMap.levelSkin = 2;
            }
        }
        return Player.Prefab(level);
    }

    static GameObject Effect(string name)
    {
        return Player.Prefab(Sprite(name).gameObject);
    }

    static GameObject Shot(string name, bool follow)
    {
        GameObject shot = Sprite(name).gameObject;
        Skill skill = shot.AddComponent<Skill>();
        skill.isFollow = follow;
        // Only follow shots destroy themselves, since hasDestroy is set from the same flag.
        skill.hasDestroy = follow;
        return Player.Prefab(shot);
    }

    /// <summary>Each hero's skill projectile: follow ones with their effects, a chain, NeverMore's contact skill.</summary>
    static GameObject SkillShot(int type)
    {
        // Type 7 has no skill shot, and Tower casts a skill only when skillBullet is set, so that
        // hero always fires plain bullets.
        if (type == 7) return null;
        // Types 6 and 9 are the only skills that do not follow, so Tower fires the chain from the
        // tower and places type 9 on the target.
        GameObject shot = Shot("Skill" + type, type != 6 && type != 9);
        Skill skill = shot.GetComponent<Skill>();
        switch (type)
        {
            case 1:
            case 8:
                GameObject explosion = Obj("Explosion");
                explosion.AddComponent<ParticleSystem>();
                explosion.AddComponent<Renderer>();
                SortLayerInGame layer = explosion.AddComponent<SortLayerInGame>();
                layer.nameLayer = "Effect";
                // The explosion draws on the Effect sorting layer at order 5.
                layer.sort = 5;
                AnimationEvent events = explosion.AddComponent<AnimationEvent>();
                GameObject flame = Sprite("ExplosionFlame", explosion).gameObject;
                flame.AddComponent<tk2dSpriteAnimator>();
                events._posParticleBullet = Obj("posParticleBullet", flame, 0, 10).transform;
                events._particleBullet = Effect("ParticleBullet");
                // The explosion carries its own Skill with a fixed 20 damage.
                explosion.AddComponent<Skill>().mDamage = 20;
                skill.hasEffect = true;
                skill.explosion = Player.Prefab(explosion);
                // Type 8 is type 1's explosion plus a stun.
                if (type == 8)
                {
                    skill.hasStun = true;
                    skill.stunOb = Effect("Stun");
                }
                break;
            case 2: skill.hasSlow = true; skill.frezze = Effect("Frezze"); break;
            case 3: skill.hasStun = true; skill.stunOb = Effect("Stun"); break;
            case 4: skill.hasBack = true; break;
            case 5: skill.hasBurning = true; skill._burning = Effect("Burning"); break;
            case 6: skill.hasMulti = true; break;
            case 9:
                SkeletonAnimation anim = shot.AddComponent<SkeletonAnimation>();
                anim.AnimationName = "animation";
                // The one-second clip fires the attack event halfway through, at 0.5 s.
                anim.clips.Add(new SkeletonAnimation.Clip { name = "animation", length = 1f, eventName = "attack", eventTime = 0.5f });
                BoxCollider2D box = shot.AddComponent<BoxCollider2D>();
                box.size = new Vector2(200, 200);
                // The 200 by 200 contact box starts disabled.
                box.enabled = false;
                break;
        }
        return shot;
    }

    public static void Upgrade()
    {
        // Here types run from 0 to 8, one button every 80 along x, not from 1 to 9 as in the other
        // scenes.
        for (int type = 0; type < 9; type++) Sprite("Upgrade" + type, null, null, type * 80).gameObject.AddComponent<BtnHeroesUpgrade>().type = type;
    }
}
