/*
 * Keeps the player's progress in static fields that every scene reads and changes. Awake loads
 * each saved key into these fields and into SelectMapController's unlock and star fields, and
 * saveGame writes the same keys back with ES2. The object survives scene loads, so one Awake
 * restores the save at the start.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's progress, kept across scenes: gold, gems, hero levels, missions and the map
/// progress, loaded at Awake and saved by saveGame.
/// </summary>
public class SaveLocalGame : MonoBehaviour {
    public static ObscuredInt _goldGame = 0;
    public static ObscuredInt _gemGame = 0;
    // Hero levels by typeLocal: 0 is not owned, 6 is the top. A new player owns hero 1 at level 1.
    public static ObscuredInt[] arrTowerLevel = new ObscuredInt[] { 0, 1, 0, 0, 0, 0, 0, 0, 0 };
    // 0 open, 1 finished, 2 claimed.
    public static int[] arrMissionComplete = new int[20];
    // Each mission's reward: under 1000 is gems, from 1000 gold.
    public static int[] arrValueMission = new int[] { 5, 1000, 20, 50, 10, 2000, 30, 80, 5, 3000, 5, 1000, 10, 5000, 20, 2000, 10, 40, 5000, 100 };
    public static List<ObscuredString> arrContentMission = new List<ObscuredString>();
    public static List<int> arrEndlessMission = new List<int>();
    public static bool isPur = false;
    public static bool isPurCom = false;
    public static bool issda = false;

    void Awake () {
        DontDestroyOnLoad(this.gameObject);
        // A missing key leaves the field at its default, so a new save starts with no gold, no
        // gems and only hero 1.
        if (ES2.Exists("gold")) {
            _goldGame = ES2.Load<int>("gold");
        }
        if (ES2.Exists("gem")) {
            _gemGame = ES2.Load<int>("gem");
        }
        if (ES2.Exists("towerLevel")) {
            // The values are copied one by one over the nine defaults, so a saved array needs at
            // least nine entries.
            int[] levels = ES2.LoadArray<int>("towerLevel");
            for (int i = 0; i < arrTowerLevel.Length; i++) {
                arrTowerLevel[i] = levels[i];
            }
        }
        if (ES2.Exists("missionComplete")) {
            // The mission states are replaced as a whole, so the array keeps whatever length was
            // saved.
            arrMissionComplete = ES2.LoadArray<int>("missionComplete");
        }
        if (ES2.Exists("endlessMission")) {
            arrEndlessMission = ES2.LoadList<int>("endlessMission");
        }
        if (ES2.Exists("isPurCom")) {
            isPurCom = ES2.Load<bool>("isPurCom");
        }
        if (ES2.Exists("isAds")) {
            // The isAds key is loaded into issda.
            issda = ES2.Load<bool>("isAds");
        }
        if (ES2.Exists("levelUnlock")) {
            SelectMapController.levelUnlock = ES2.Load<int>("levelUnlock");
        }
        if (ES2.Exists("levelUnlockHard")) {
            SelectMapController.levelUnlockHard = ES2.Load<int>("levelUnlockHard");
        }
        if (ES2.Exists("starEasy")) {
            SelectMapController.arrStarEasy = ES2.LoadArray<int>("starEasy");
        }
        if (ES2.Exists("starHard")) {
            SelectMapController.arrStarHard = ES2.LoadArray<int>("starHard");
        }
    }

    public void saveGame () {
        // The obscured values are cast to plain ints before saving, and Awake reads them back as
        // ints.
        ES2.Save((int)_goldGame, "gold");
        ES2.Save((int)_gemGame, "gem");
        int[] levels = new int[arrTowerLevel.Length];
        for (int i = 0; i < levels.Length; i++) {
            levels[i] = arrTowerLevel[i];
        }
        ES2.Save(levels, "towerLevel");
        ES2.Save(arrMissionComplete, "missionComplete");
        ES2.Save(arrEndlessMission, "endlessMission");
        ES2.Save(isPurCom, "isPurCom");
        ES2.Save(issda, "isAds");
        ES2.Save((int)SelectMapController.levelUnlock, "levelUnlock");
        ES2.Save((int)SelectMapController.levelUnlockHard, "levelUnlockHard");
        ES2.Save(SelectMapController.arrStarEasy, "starEasy");
        ES2.Save(SelectMapController.arrStarHard, "starHard");
    }
}
