/*
 * Runs one tower-defense battle scene. Awake resets the shared static state and places the map
 * prefab and background for the chosen story level, boss mode or endless mode. Start then loads
 * map, wave and reward data through CSVReader and schedules spawning and the clock with Invoke.
 * Spawning is a timed chain in which InstanceEnemy and SinhQuai re-invoke each other, walking the
 * groups of a wave and then the waves, while CoutTime ticks once a second. Update polls the static
 * isWin flag to show the win panel, grant rewards and store stars and unlocks, while Damage and
 * CoutTime end the battle through isWin, isGameOver and GameOver.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GamePlayManager : MonoBehaviour
{
	/// <summary>
	/// Enemy IDs and spawn counts per group, filled in parallel by GetContentWave and never
	/// cleared, so currentCount keeps indexing forward into the groups appended by later waves.
	/// </summary>
	List<string> listEnemyInWave = new List<string>();
	List<int> listCountInWave = new List<int>();
	List<string> listWavesID = new List<string>();
	List<float[,]> contentWave = new List<float[,]>();
	/// <summary>
	/// Its Count reaching zero is what lets a story win show and, on maps of Type "0", what lets
	/// the next wave start. Static fields outlive scene loads, so Awake recreates it.
	/// </summary>
	public static List<GameObject> arrEnemies = new List<GameObject>();
	/// <summary>
	/// Static so the mute choice carries over when the scene is restarted or reloaded.
	/// </summary>
	public static bool isSound = true;
	string rewardID1;
	string rewardID2;
	string rewardID3;
	string rewardID;
	Reward reward1;
	Reward reward2;
	Reward reward3;
	/// <summary>
	/// wave indexes listWavesID, currentCount indexes the group lists, and countEnemy counts spawns
	/// made so far in the current group.
	/// </summary>
	int wave = 0;
	int countEnemy = 0;
	int currentCount = 0;
	public GameObject effectAppear;
	[HideInInspector]
	public int health;
	/// <summary>
	/// Copy of the starting health, taken in Start and compared with health at a story win to rate
	/// stars.
	/// </summary>
	int healthMax;
	/// <summary>
	/// Spawn point for the current wave: the first point of the path that GetContentWave selected.
	/// </summary>
	Transform posFirst;
	public static bool isStop;
	public static ObscuredInt golds;
	/// <summary>
	/// Boss and monster tallies that Reward(4) turns into gold and gems. They are reset in Awake.
	/// </summary>
	public static ObscuredInt coutBoss;
	public static ObscuredInt countMonsters;
	public tk2dTextMesh txtGold;
	public tk2dTextMesh txtWave;
	public static int currentWave;
	public GameObject panelWin;
	public static bool isWin;
	float path;
	public GameObject[] arrMap;
	public MapLevel map;
	public Reward reward;
	string levelGet;
	public tk2dTextMesh timeTextMesh;
	/// <summary>
	/// Clock in seconds. It counts down from the map time plus 30, or counts up from zero when the
	/// map time is 0.
	/// </summary>
	ObscuredInt timeCount;
	public static bool timeIncrease;
	public static int countIndexEnless;
	/// <summary>
	/// InCreasing is true while a time-bonus label is scheduled. timeLocal holds the seconds
	/// gathered for it.
	/// </summary>
	bool InCreasing = false;
	ObscuredInt timeLocal;
	public GameObject timeIncreaseObject;
	public GameObject StartIcon;
	public GameObject StartIcon2;
	public GameObject StartIcon3;
	public GameObject[] Rewards;
	public tk2dTextMesh[] valueRewards;
	GameObject towerMain;
	public static bool isGameOver;
	public GameObject loseOb;
	public GameObject GameOverOb;
	public tk2dSprite _bgMap;
	public GameObject _123Go;
	public tk2dSprite X2Btn;
	public tk2dSprite pauseBtn;
	public GameObject panelPause;
	public tk2dSprite soundBtn;
	/// <summary>
	/// Resets every static flag and counter, because statics keep their values when the scene is
	/// reloaded, and resets Time.timeScale because a pause can leave it at 0.
	/// </summary>
	void Awake() {
		Time.timeScale = 1;
		arrEnemies = new List<GameObject> ();
		coutBoss = 0;
		countMonsters = 0;
		isWin = false;
		isGameOver = false;
		timeIncrease = false;
		isStop = false;
		// Each boss type picks a background sprite and a map prefab. Types 2 and 4 share prefab
		// 54.
		if (SelectMapController.isBoss) {
			if (SelectMapController.isBossType == 0) {
				_bgMap.SetSprite ("Map_Ground_02");
				Instantiate(arrMap [60], arrMap [60].transform.position, arrMap [60].transform.rotation);
			} else if (SelectMapController.isBossType == 1) {
				_bgMap.SetSprite ("Map_Ground_forrest");
				Instantiate(arrMap [61], arrMap [61].transform.position, arrMap [61].transform.rotation);
			} else if (SelectMapController.isBossType == 2) {
				_bgMap.SetSprite ("Map_Ground_03");
				Instantiate(arrMap [54], arrMap [54].transform.position, arrMap [54].transform.rotation);
			}else if (SelectMapController.isBossType == 3) {
				_bgMap.SetSprite ("Map_Ground_forrest");
				Instantiate(arrMap [32], arrMap [32].transform.position, arrMap [32].transform.rotation);
			}else if (SelectMapController.isBossType == 4) {
				_bgMap.SetSprite ("Map_Ground_03");
				Instantiate(arrMap [54], arrMap [54].transform.position, arrMap [54].transform.rotation);
			}else if (SelectMapController.isBossType == 5) {
				_bgMap.SetSprite ("Map_Ground_02");
				Instantiate(arrMap [16], arrMap [16].transform.position, arrMap [16].transform.rotation);
			}
		} else if (SelectMapController.isEndless) {
			if (SelectMapController.isEndlessType == 0) {
				_bgMap.SetSprite ("Map_Ground_02");
				Instantiate(arrMap [62], arrMap [62].transform.position, arrMap [62].transform.rotation);
			} else if (SelectMapController.isEndlessType == 1) {
				_bgMap.SetSprite ("Map_Ground_forrest");
				Instantiate(arrMap [63], arrMap [63].transform.position, arrMap [63].transform.rotation);
			} else if (SelectMapController.isEndlessType == 2) {
				_bgMap.SetSprite ("Map_Ground_02");
				Instantiate(arrMap [64], arrMap [64].transform.position, arrMap [64].transform.rotation);
			}else if (SelectMapController.isEndlessType == 3) {
				_bgMap.SetSprite ("Map_Ground_03");
				Instantiate(arrMap [65], arrMap [65].transform.position, arrMap [65].transform.rotation);
			}
		} else {
			// Level 0 is treated as level 1, so the prefab index below never becomes -1.
			if (SelectMapController.levelSelected == 0) {
				SelectMapController.levelSelected = 1;
			}
			// Backgrounds change every ten levels. For example, level 15 falls in the 11–20 band
			// and gets "Map_Ground_02". Levels above 60 keep the sprite already set.
			if (SelectMapController.levelSelected > 0 && SelectMapController.levelSelected < 11) {
				_bgMap.SetSprite ("Map_Ground_forrest");
			} else if (SelectMapController.levelSelected > 10 && SelectMapController.levelSelected < 21) {
				_bgMap.SetSprite ("Map_Ground_02");
			} else if (SelectMapController.levelSelected > 20 && SelectMapController.levelSelected < 31) {
				_bgMap.SetSprite ("Map_Ground_03");
			} else if (SelectMapController.levelSelected > 30 && SelectMapController.levelSelected < 41) {
				_bgMap.SetSprite ("Map_Ground_forrest");
			} else if (SelectMapController.levelSelected > 40 && SelectMapController.levelSelected < 51) {
				_bgMap.SetSprite ("Map_Ground_02");
			} else if (SelectMapController.levelSelected > 50 && SelectMapController.levelSelected < 61) {
				_bgMap.SetSprite ("Map_Ground_03");
			}
			// The story prefab index is the level minus one, so level 15 instantiates arrMap[14].
			Instantiate(arrMap [SelectMapController.levelSelected - 1], arrMap [SelectMapController.levelSelected - 1].transform.position, arrMap [SelectMapController.levelSelected - 1].transform.rotation);
		}
	}
	#region ADS
	void OnEnable() {
		// display banner
		if (SaveLocalGame.issda == false) {
			AdsController.CreateBanner ();
		}


		// OnDisable removes these same handlers, so the UniRate instance is not left holding
		// callbacks into a destroyed scene object.
		UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
		UniRate.Instance.OnUserDeclinedToRate += OnUserDeclinedToRate;
	}

	void OnDisable() {

		// dispose of banner
		UniRate.Instance.OnUserAttemptToRate -= OnUserAttemptToRate;
		UniRate.Instance.OnUserDeclinedToRate -= OnUserDeclinedToRate;
		if (SaveLocalGame.issda == false) {
			AdsController.DestroyBanner ();
		}
	}




	/// <summary>
	/// Both answers store 1 under "rate", and Update checks that key so it stops prompting once the
	/// player has responded either way.
	/// </summary>
	private void OnUserAttemptToRate()
	{
		ES2.Save (1, "rate");
	}

	private void OnUserDeclinedToRate() {
		ES2.Save (1, "rate");
	}
	#endregion
	/// <summary>
	/// Loads the data, then staggers the opening: the countdown object is hidden at 3 s, and
	/// spawning and the clock both start at 4 s.
	/// </summary>
	void Start () {
		
		countIndexEnless = 0;
		AudioController.Play ("Battle");
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		currentWave = 1;
		wave = 0;
		map = new MapLevel ();
		reward = new Reward ();

		towerMain = GameObject.FindGameObjectWithTag ("MainTower");
		// Pads the level to two digits so it fits the map ID. For example, 7 becomes "07" and 12
		// stays "12".
		if (SelectMapController.levelSelected < 10) {
			levelGet = "0" + SelectMapController.levelSelected;
		} else {
			levelGet = "" + SelectMapController.levelSelected;
		}
		if (SelectMapController.isBoss) {
			switch (SelectMapController.isBossType) {
			case 0:
				CSVReader.getInforMap ("400101", map);
				break;
			case 1:
				CSVReader.getInforMap ("300101", map);
				break;
			case 2:
				CSVReader.getInforMap ("300301", map);
				break;
			case 3:
				CSVReader.getInforMap ("300301", map);
				break;
			case 4:
				CSVReader.getInforMap ("300301", map);
				break;
			case 5:
				CSVReader.getInforMap ("300301", map);
				break;
			}
		} else if (SelectMapController.isEndless) {
			switch (SelectMapController.isEndlessType) {
			case 0:
				CSVReader.getInforMap ("200101", map);
				break;			
			case 1:
				CSVReader.getInforMap ("200101", map);
				break;
			case 2:
				CSVReader.getInforMap ("200102", map);
				break;
			case 3:
				CSVReader.getInforMap ("200103", map);
				break;
			}
		} else {
			// Story map IDs are built from the padded level. For example, hard level 7 gives "10"
			// + "07" + "02" = "100702".
			if (SelectMapController.isHard) {
				CSVReader.getInforMap ("10" + levelGet + "02", map);
			} else {
				CSVReader.getInforMap ("10" + levelGet + "01", map);
			}
		}
		// map.mapTime must be an integer string, or int.Parse throws and the rest of Start never
		// runs.
		timeCount = int.Parse(map.mapTime);

		if (SelectMapController.isBoss) {
			switch (SelectMapController.isBossType) {
			case 0:
				listWavesID = CSVReader.getWavesIDinMapDiff (1, 4);
				break;
			case 1:
				listWavesID = CSVReader.getWavesIDinMapDiff (1, 3);
				break;
			case 2:
				listWavesID = CSVReader.getWavesIDinMapDiff (3, 3);
				break;
			case 3:
				listWavesID = CSVReader.getWavesIDinMapDiff (3, 3);
				break;
			case 4:
				listWavesID = CSVReader.getWavesIDinMapDiff (3, 3);
				break;
			case 5:
				listWavesID = CSVReader.getWavesIDinMapDiff (3, 3);
				break;
			}
		} else if (SelectMapController.isEndless) {
			switch (SelectMapController.isEndlessType) {
			case 0:
				listWavesID = CSVReader.getWavesIDinMapDiff (2, 2);
				break;			
			case 1:
				listWavesID = CSVReader.getWavesIDinMapDiff (1, 2);
				break;
			case 2:
				listWavesID = CSVReader.getWavesIDinMapDiff (1, 2);
				break;
			case 3:
				listWavesID = CSVReader.getWavesIDinMapDiff (1, 2);
				break;
			}
		} else {
			listWavesID = CSVReader.getWavesIDinMap (SelectMapController.levelSelected);
		}
		golds = int.Parse(map.startGold);
		health = int.Parse(map.myHP);
		// Replaying the highest unlocked level counts as a first clear and uses rewardFirst. Any
		// other level uses rewardSecond.
		if (SelectMapController.levelSelected == SelectMapController.levelUnlock) {
			rewardID = map.rewardFirst;
		} else {
			rewardID = map.rewardSecond;
		}
		// rewardID holds three 4-character IDs at offsets 0, 5 and 10. The single character
		// between each pair is skipped, so the string needs at least 14 characters.
		rewardID1 = rewardID.Substring (0, 4);
		rewardID2 = rewardID.Substring (5, 4);
		rewardID3 = rewardID.Substring (10, 4);
		reward1 = new Reward ();
		reward2 = new Reward ();
		reward3 = new Reward ();
		CSVReader.getReward (rewardID1, reward1, 1);
		CSVReader.getReward (rewardID2, reward2, 2);
		CSVReader.getReward (rewardID3, reward3, 3);

        // Must run before the first InstanceEnemy, because it sets posFirst and fills the group
        // lists that InstanceEnemy indexes.
        GetContentWave ();
		Invoke ("InstanceEnemy", 4f);
		AudioController.Play ("123Go");
		Invoke ("DeActive", 3);
		healthMax = health;
		// A map time of 0 makes the clock count up with no limit. Otherwise 30 extra seconds are
		// added before the countdown starts.
		if (timeCount == 0) {
			timeIncrease = true;
		} else {
			timeIncrease = false;
			timeCount += 30;
		}
		// Applies the static sound choice, so a restarted scene keeps the volume and button sprite
		// from before.
		if (isSound) {
			SingletonMonoBehaviour<AudioController>.Instance.Volume = 1;
			soundBtn.SetSprite ("music on");
		} else {
			SingletonMonoBehaviour<AudioController>.Instance.Volume = 0;
			soundBtn.SetSprite ("mucsic off");
		}
		InvokeRepeating ("CoutTime", 4, 1f);
	}
	/// <summary>
	/// Toggles volume and the static flag. When sound is turned back on, it restarts the battle
	/// music if it is not already playing.
	/// </summary>
	void SoundBtn(){
		AudioController.Play ("ButtonCommon");
		if (isSound) {
			SingletonMonoBehaviour<AudioController>.Instance.Volume = 0;
			isSound = false;
			soundBtn.SetSprite ("mucsic off");
		} else {
			SingletonMonoBehaviour<AudioController>.Instance.Volume = 1;
			isSound = true;
			soundBtn.SetSprite ("music on");
			if (!AudioController.IsPlaying ("Battle")) {
				AudioController.Play ("Battle");
			}
		}
	}
	void DeActive() {
		_123Go.SetActive (false);
	}

    /// <summary>
    /// Reads the current wave's enemy groups and path number, places the path's start marker, and
    /// appends the wave's groups to the running lists.
    /// </summary>
    private void GetContentWave()
    {
		contentWave = CSVReader.getMonterIDAndCount(listWavesID[wave]);
        path = CSVReader.getPathWave(listWavesID[wave]);
        // Path numbers 1–8 select the object tagged "Path", "Path2" … "Path8". Any other value
        // leaves posFirst and every marker unchanged.
        if (path == 1)
        {
            posFirst = GameObject.FindGameObjectWithTag("Path").GetComponent<Paths>().pathArr[0];
			StartIcon.transform.position = GameObject.FindGameObjectWithTag("Path").GetComponent<Paths>().pathArr[0].position;
			Vector3 dir = GameObject.FindGameObjectWithTag("Path").GetComponent<Paths>().pathArr [1].position - GameObject.FindGameObjectWithTag("Path").GetComponent<Paths>().pathArr [0].position;
			// Points the marker along the path's first segment. For example, a segment running
			// straight up, dir (0, 1), gives Atan2 = 90 degrees.
			float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			StartIcon.transform.eulerAngles = new Vector3 (0, 0, rot);
			Invoke ("BackStartIcon", 3f);
        }
        else if (path == 2)
        {
            posFirst = GameObject.FindGameObjectWithTag("Path2").GetComponent<Paths>().pathArr[0];
			StartIcon2.transform.position = GameObject.FindGameObjectWithTag("Path2").GetComponent<Paths>().pathArr[0].position;
			Vector3 dir = GameObject.FindGameObjectWithTag("Path2").GetComponent<Paths>().pathArr [1].position - GameObject.FindGameObjectWithTag("Path2").GetComponent<Paths>().pathArr [0].position;
			float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			StartIcon2.transform.eulerAngles = new Vector3 (0, 0, rot);
			Invoke ("BackStartIcon2", 3f);
        }
		else if (path == 3)
		{
			posFirst = GameObject.FindGameObjectWithTag("Path3").GetComponent<Paths>().pathArr[0];
			StartIcon3.transform.position = GameObject.FindGameObjectWithTag("Path3").GetComponent<Paths>().pathArr[0].position;
			Vector3 dir = GameObject.FindGameObjectWithTag("Path3").GetComponent<Paths>().pathArr [1].position - GameObject.FindGameObjectWithTag("Path3").GetComponent<Paths>().pathArr [0].position;
			float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			StartIcon3.transform.eulerAngles = new Vector3 (0, 0, rot);
			Invoke ("BackStartIcon3", 3f);
		}
		else if (path == 4)
		{
			// Paths 3 through 8 all share StartIcon3, so only one of those markers can show at a
			// time.
			posFirst = GameObject.FindGameObjectWithTag("Path4").GetComponent<Paths>().pathArr[0];
			StartIcon3.transform.position = GameObject.FindGameObjectWithTag("Path4").GetComponent<Paths>().pathArr[0].position;
			Vector3 dir = GameObject.FindGameObjectWithTag("Path4").GetComponent<Paths>().pathArr [1].position - GameObject.FindGameObjectWithTag("Path4").GetComponent<Paths>().pathArr [0].position;
			float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			StartIcon3.transform.eulerAngles = new Vector3 (0, 0, rot);
			Invoke ("BackStartIcon3", 3f);
		}
		else if (path == 5)
		{
			posFirst = GameObject.FindGameObjectWithTag("Path5").GetComponent<Paths>().pathArr[0];
			StartIcon3.transform.position = GameObject.FindGameObjectWithTag("Path5").GetComponent<Paths>().pathArr[0].position;
			Vector3 dir = GameObject.FindGameObjectWithTag("Path5").GetComponent<Paths>().pathArr [1].position - GameObject.FindGameObjectWithTag("Path5").GetComponent<Paths>().pathArr [0].position;
			float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			StartIcon3.transform.eulerAngles = new Vector3 (0, 0, rot);
			Invoke ("BackStartIcon3", 3f);
		}
		else if (path == 6)
		{
			posFirst = GameObject.FindGameObjectWithTag("Path6").GetComponent<Paths>().pathArr[0];
			StartIcon3.transform.position = GameObject.FindGameObjectWithTag("Path6").GetComponent<Paths>().pathArr[0].position;
			Vector3 dir = GameObject.FindGameObjectWithTag("Path6").GetComponent<Paths>().pathArr [1].position - GameObject.FindGameObjectWithTag("Path6").GetComponent<Paths>().pathArr [0].position;
			float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			StartIcon3.transform.eulerAngles = new Vector3 (0, 0, rot);
			Invoke ("BackStartIcon3", 3f);
		}
		else if (path == 7)
		{
			posFirst = GameObject.FindGameObjectWithTag("Path7").GetComponent<Paths>().pathArr[0];
			StartIcon3.transform.position = GameObject.FindGameObjectWithTag("Path7").GetComponent<Paths>().pathArr[0].position;
			Vector3 dir = GameObject.FindGameObjectWithTag("Path7").GetComponent<Paths>().pathArr [1].position - GameObject.FindGameObjectWithTag("Path7").GetComponent<Paths>().pathArr [0].position;
			float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			StartIcon3.transform.eulerAngles = new Vector3 (0, 0, rot);
			Invoke ("BackStartIcon3", 3f);
		}else if (path == 8)
		{
			posFirst = GameObject.FindGameObjectWithTag("Path8").GetComponent<Paths>().pathArr[0];
			StartIcon3.transform.position = GameObject.FindGameObjectWithTag("Path8").GetComponent<Paths>().pathArr[0].position;
			Vector3 dir = GameObject.FindGameObjectWithTag("Path8").GetComponent<Paths>().pathArr [1].position - GameObject.FindGameObjectWithTag("Path8").GetComponent<Paths>().pathArr [0].position;
			float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			StartIcon3.transform.eulerAngles = new Vector3 (0, 0, rot);
			Invoke ("BackStartIcon3", 3f);
		}
        // Each group's enemy ID comes from cell [1,0] and its spawn count from cell [0,1]. Entries
        // are appended rather than replaced, which keeps currentCount valid across waves.
        for (int i = 0; i < contentWave.Count; i++)
        {
            listEnemyInWave.Add(contentWave[i][1, 0].ToString());
            listCountInWave.Add(int.Parse(contentWave[i][0, 1].ToString()));
        }
    }

	/// <summary>
	/// Moves the marker to a fixed off-screen position 3 s after it was shown.
	/// </summary>
	void BackStartIcon() {
		StartIcon.transform.position = new Vector3 (-821, 0, 0);
	}
	void BackStartIcon2() {
		StartIcon2.transform.position = new Vector3 (-821, 0, 0);
	}
	void BackStartIcon3() {
		StartIcon3.transform.position = new Vector3 (-821, 0, 0);
	}
	public void showUIGameOver(){
		GameOverOb.SetActive (true);
		loseOb.SetActive (false);
	}
    /// <summary>
    /// Advances the spawn sequence one step per call. Either SinhQuai spawns and schedules the next
    /// call, or the method moves to the next group, the next wave or the end of the battle.
    /// </summary>
    void InstanceEnemy()
    {
		if (!isGameOver) {
			// A group is finished once countEnemy reaches its count. The next group then spawns
			// immediately, with countEnemy restarting at 0.
			if (countEnemy < listCountInWave [currentCount]) {
				SinhQuai ();
			} else {
				if (currentCount < listCountInWave.Count - 1) {
					currentCount++;
					countEnemy = 0;
					SinhQuai ();
				} else if (wave < listWavesID.Count - 1) {
					// On maps of Type "0", the next wave waits until the field is clear, polling
					// once a second. Other maps move on after 2 s regardless of enemies still
					// alive.
					if (map.Type == "0") {
						if (arrEnemies.Count == 0) {
							wave++;
							GetContentWave ();
							Invoke ("InstanceEnemy", 3f);
							currentWave++;
						} else {
							Invoke ("InstanceEnemy", 1f);
						}

					} else {
						wave++;
						GetContentWave ();
						Invoke ("InstanceEnemy", 2f);
						currentWave++;
					}
				} else if (SelectMapController.isEndless || SelectMapController.isBoss) {
					wave = 0;
					GetContentWave ();
					Invoke ("InstanceEnemy", 2f);
					currentWave++;
					countIndexEnless++;
				} else {
					// The chain stops here. Update shows the win only after arrEnemies is empty.
					isWin = true;
				}
			}
		}
    }

    /// <summary>
    /// Spawns the appear effect at posFirst and hands it the enemy ID and path. The next step
    /// follows 1 s later, so a group spawns one enemy per second.
    /// </summary>
    void SinhQuai()
    {
		AudioController.Play ("MonsterOut");
        GameObject effectObject = Instantiate(effectAppear, posFirst.position, effectAppear.transform.rotation) as GameObject;
        effectObject.GetComponent<EnemyEffectAppear>().ID = listEnemyInWave[currentCount];
        effectObject.GetComponent<EnemyEffectAppear>().path = path;
        Invoke("InstanceEnemy", 1f);
        countEnemy++;
    }
	/// <summary>
	/// Switches between 1x and 2x speed. While paused (timeScale 0), neither branch matches and
	/// nothing changes.
	/// </summary>
	public void X2Speed() {
		AudioController.Play ("ButtonCommon");
		if (Time.timeScale == 1) {
			Time.timeScale = 2;
			X2Btn.SetSprite ("UI_Battle_X2");
		} else if (Time.timeScale == 2) {
			Time.timeScale = 1;
			X2Btn.SetSprite ("UI_Battle_X1");
		}
	}
	/// <summary>
	/// Toggles between paused and normal speed. Resuming always returns to 1x, so the speed button
	/// is reset to its 1x sprite.
	/// </summary>
	public void btnPause () {
		AudioController.Play ("ButtonCommon");
		if (Time.timeScale != 0) {
			Time.timeScale = 0;
			pauseBtn.SetSprite ("UI_Battle_zanting");
		} else {
			Time.timeScale = 1;
			pauseBtn.SetSprite ("UI_Battle_play");
			if (Time.timeScale == 1) {
				X2Btn.SetSprite ("UI_Battle_X1");
			} else if (Time.timeScale == 2) {
				X2Btn.SetSprite ("UI_Battle_X2");
			}
		}
	}
	public void	btnHome(){
		AudioController.Play ("ButtonCommon");
		panelPause.SetActive (true);
		Time.timeScale = 0;
	}
	/// <summary>
	/// Time.timeScale is global and survives the scene load, so it is set back to 1 before loading.
	/// </summary>
	public void Restart (){
		AudioController.Play ("ButtonCommon");
		Time.timeScale = 1;
		Application.LoadLevel ("GamePlay");
	}
	public void NextGame () {
		Time.timeScale = 1;
		AudioController.Play ("ButtonCommon");
		Application.LoadLevel ("SelectLevel");
	}
	// Update is called once per frame
	void Update () {
		// Escape opens the pause panel, the same as the home button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			btnHome ();
		}
        txtGold.text = "" + golds;
		// Boss and endless modes have no fixed wave count, so the total shows as "00".
		if (SelectMapController.isEndless || SelectMapController.isBoss) {
			txtWave.text = currentWave + "/00";
		} else {
			txtWave.text = currentWave + "/" + listWavesID.Count;
		}
        if (isWin)
        {
			// Boss and endless wins come from survival, so they skip the clear-field check. They
			// grant the tally reward and cancel every pending Invoke, which stops both spawning
			// and the clock.
			if (SelectMapController.isBoss || SelectMapController.isEndless) {
				if (SaveLocalGame.issda == false) {
					SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
				}
				// Prompts for a rating every third level from level 3 onward (3, 6, 9 …) until the
				// "rate" key has been set to 1.
				if (ES2.Load<int> ("rate") != 1 && SelectMapController.levelSelected > 2 && SelectMapController.levelSelected % 3 == 0) {
					UniRate.Instance.PromptIfNetworkAvailable ();
				}
				panelWin.SetActive(true);
				AudioController.Play("Win");
				Reward(4);
				isWin = false;
				CancelInvoke();
			} else {
				// A story win shows only once no enemy is left, and it is re-checked every frame
				// until then. Spawning has already stopped, so only the clock needs cancelling.
				if (arrEnemies.Count == 0) {
					if (SaveLocalGame.issda == false) {
						SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
					}
					if (ES2.Load<int> ("rate") != 1 && SelectMapController.levelSelected > 2 && SelectMapController.levelSelected % 3 == 0) {
						UniRate.Instance.PromptIfNetworkAvailable ();
					}
					panelWin.SetActive(true);
					AudioController.Play("Win");
					isWin = false;
					CancelInvoke("CoutTime");
					// On maps whose Type is not "0", the zero-based level index is recorded once.
					// The loop counts matches so the same level is never added twice.
					if (map.Type != "0") {
						if (SaveLocalGame.arrEndlessMission.Count == 0) {
							SaveLocalGame.arrEndlessMission.Add(SelectMapController.levelSelected - 1);
						} else {

							int check = 0;
							for (int k = 0; k < SaveLocalGame.arrEndlessMission.Count; k++) {
								if(SaveLocalGame.arrEndlessMission[k] == SelectMapController.levelSelected - 1) {
									check++;
								}
							}
							if (check == 0) {
								SaveLocalGame.arrEndlessMission.Add(SelectMapController.levelSelected - 1);
							}
						}

					}
					// Stars: full health gives 3 stars, at least two thirds of the starting health
					// gives 2, and anything lower gives 1. With healthMax 20 the two-thirds cut is
					// 13.33, so health 14 earns 2 stars and 13 earns 1. A stored rating is never
					// lowered.
					if (SelectMapController.isHard == false) {
						if (health == healthMax) {
							SelectMapController.arrStarEasy [SelectMapController.levelSelected - 1] = 3;
							Reward (2);
						} else if (health >= healthMax * 2 / 3f) {
							if (SelectMapController.arrStarEasy [SelectMapController.levelSelected - 1] < 3) {
								SelectMapController.arrStarEasy [SelectMapController.levelSelected - 1] = 2;
							}
							Reward (1);
						} else {
							if (SelectMapController.arrStarEasy [SelectMapController.levelSelected - 1] < 2) {
								SelectMapController.arrStarEasy [SelectMapController.levelSelected - 1] = 1;
							}
							Reward (0);
						}
						// Only beating the highest unlocked level opens the next one. Replays
						// leave the unlock unchanged.
						if (SelectMapController.levelUnlock == SelectMapController.levelSelected) {
							SelectMapController.levelUnlock++;
						}
					} else {
						if (health == healthMax) {
							SelectMapController.arrStarHard [SelectMapController.levelSelected - 1] = 3;
							Reward (2);
						} else if (health >= healthMax * 2 / 3f) {
							if (SelectMapController.arrStarHard [SelectMapController.levelSelected - 1] < 3) {
								SelectMapController.arrStarHard [SelectMapController.levelSelected - 1] = 2;
							}
							Reward (1);
						} else {
							if (SelectMapController.arrStarHard [SelectMapController.levelSelected - 1] < 2) {
								SelectMapController.arrStarHard [SelectMapController.levelSelected - 1] = 1;
							}
							Reward (0);
						}
						if (SelectMapController.levelUnlockHard == SelectMapController.levelSelected) {
							SelectMapController.levelUnlockHard++;
						}
					}
				}
			}
        }

    }
	/// <summary>
	/// star 4 is the boss/endless reward, paid from the tallies. Values 0–2 index the per-star
	/// percentages and amounts of the three loaded rewards.
	/// </summary>
	void Reward(int star) {
		if (star == 4) {
			Rewards [0].GetComponent<tk2dSprite> ().SetSprite ("UI_Battle_BigSkill__zuanshi");
			// The tier is chosen by coutBoss. For example, 40 bosses and 100 monsters fall in the
			// under-100 tier, giving 40*20 + 100*5 = 1300 gold plus Random.Range(1, 3), which is 1
			// or 2 gems because the integer upper bound is exclusive.
			if (coutBoss < 30) {
				valueRewards [0].text = (coutBoss * 10 + countMonsters * 3) + "";
				SaveLocalGame._goldGame += (coutBoss * 10 + countMonsters * 3);
			}else if (coutBoss < 100) {
				Rewards [1].SetActive (true);
				Rewards [1].GetComponent<tk2dSprite> ().SetSprite ("UI_Battle_BigSkill__hunshi");
				int value = UnityEngine.Random.Range (1, 3);
				valueRewards [1].text = value +"";
				SaveLocalGame._gemGame += value;
				valueRewards [0].text = (coutBoss * 20 + countMonsters * 5) + "";
				SaveLocalGame._goldGame += (coutBoss * 20 + countMonsters * 5);
			}else if (coutBoss < 500) {
				Rewards [1].SetActive (true);
				Rewards [1].GetComponent<tk2dSprite> ().SetSprite ("UI_Battle_BigSkill__hunshi");
				int value = UnityEngine.Random.Range (2, 5);
				valueRewards [1].text = value + "";
				SaveLocalGame._gemGame += value;
				valueRewards [0].text = (coutBoss * 30 + countMonsters * 6) + "";
				SaveLocalGame._goldGame += (coutBoss * 30 + countMonsters * 6);
			}else {
				Rewards [1].SetActive (true);
				Rewards [1].GetComponent<tk2dSprite> ().SetSprite ("UI_Battle_BigSkill__hunshi");
				int value = UnityEngine.Random.Range (5, 10);
				valueRewards [1].text = value + "";
				SaveLocalGame._gemGame += value;
				valueRewards [0].text = (coutBoss * 40 + countMonsters * 7) + "";
				SaveLocalGame._goldGame += (coutBoss * 40 + countMonsters * 7);
			}
			Rewards [0].SetActive (true);
			return;
		}
		// A single roll from 0 to 99 is shared by all three rewards. Each one is granted when the
		// roll falls below its percentage for this star rating, so a 50 means rolls 0–49.
		int roll = UnityEngine.Random.Range (0, 100);
		if (roll < reward1.percentReward1[star]) {
			valueRewards [0].text = reward1.reward1[star] + "";
			// The sprite name is the image file name cut at its first '.', so the name must
			// contain a dot or Substring throws.
			Rewards [0].GetComponent<tk2dSprite> ().SetSprite (reward1.imageReward [0].Substring(0, reward1.imageReward [0].IndexOf (".")));
			SaveLocalGame._goldGame += int.Parse(reward1.reward1[star]);
			Rewards [0].SetActive (true);
		} else {
			Rewards [0].SetActive (false);
		}

		if (roll < reward2.percentReward2[star]) {
			Rewards [1].GetComponent<tk2dSprite> ().SetSprite (reward2.imageReward [0].Substring(0, reward2.imageReward [0].IndexOf (".")));
			// The second and third rewards raise the level of the tower type they name, capped at
			// 6. Only the first reward adds gold.
			if (SaveLocalGame.arrTowerLevel [int.Parse (reward2.type [0])] < 6) {
				SaveLocalGame.arrTowerLevel [int.Parse (reward2.type [0])] += 1;
			}
			valueRewards [1].text = reward2.reward2[star] + "";
			Rewards [1].SetActive (true);
		} else {
			Rewards [1].SetActive (false);
		}

		if (roll < reward3.percentReward3[star]) {
			Rewards [2].GetComponent<tk2dSprite> ().SetSprite (reward3.imageReward [0].Substring(0, reward3.imageReward [0].IndexOf (".")));
			valueRewards [2].text = reward3.reward3[star] + "";
			if (SaveLocalGame.arrTowerLevel [int.Parse (reward3.type [0])] < 6) {
				SaveLocalGame.arrTowerLevel [int.Parse (reward3.type [0])] += 1;
			}
			Rewards [2].SetActive (true);
		} else {
			Rewards [2].SetActive (false);
		}
	}

    /// <summary>
    /// Called once a second from 4 s after Start. It moves the clock one step, redraws it as mm:ss
    /// and ends the battle when it reaches zero.
    /// </summary>
    void CoutTime()
    {
		if (timeIncrease) {
			timeCount += 1;
		} else {
			timeCount -= 1;
		}

		// For example, 125 seconds gives minute 2 and second 5, which displays as "02:05". 45
		// seconds gives "00:45".
		int minute = 0;
		int second = 0;
		if (timeCount >= 60)
		{
			minute = timeCount / 60;
			second = timeCount % 60;
		}
		else
		{
			minute = 0;
			second = timeCount;
		}
		string strMinute = string.Empty;
		string strSecond = string.Empty;
		if (minute < 10)
		{
			strMinute = "0" + minute;
		}
		else
		{
            strMinute = "" + minute;
		}
		if (second < 10)
		{
			strSecond = "0" + second;
		}
		else
		{
			strSecond = string.Empty + second;
		}
		timeTextMesh.text = strMinute + ":" + strSecond;
		// When counting up from zero the first tick makes the clock 1, so this end is only
		// reachable when counting down. Running out of time is a win in boss and endless modes and
		// a loss in story mode.
		if (timeCount <= 0) {
			if (SelectMapController.isEndless || SelectMapController.isBoss) {
				isWin = true;
				isStop = true;
			} else {
				isGameOver = true;
				GameOver ();
			}
		}
    }


	/// <summary>
	/// Collects time bonuses and shows them as one label. Calls made within the second before
	/// InstanceTimeLabel runs are summed into that label.
	/// </summary>
	public void IncreaseTime () {
		timeLocal++;
		if (InCreasing == false) {
			Invoke ("InstanceTimeLabel",1f);
		}
		InCreasing = true;
	}

	/// <summary>
	/// Plays the tower's hurt reaction and ends the battle once health is no longer above zero. The
	/// health value itself is not changed here.
	/// </summary>
	public void Damage() {
		// Removing the handler before adding it keeps exactly one CompleteState subscription,
		// however many times Damage is called.
		towerMain.GetComponent<SkeletonAnimation> ().state.Complete -= CompleteState;
		towerMain.GetComponent<SkeletonAnimation> ().state.Complete += CompleteState;
		towerMain.GetComponent<SkeletonAnimation> ().skeleton.SetToSetupPose ();
		AudioController.Play ("Hurt");
		if (!isGameOver) {
			if (health > 0) {
				towerMain.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "lose 1", false);
			} else {

				towerMain.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "lose 2", false);
				// In endless mode, losing all health still counts as a win. In boss mode nothing
				// ends here, because boss battles end through the clock.
				if (SelectMapController.isEndless) {
					isWin = true;
					isGameOver = true;
					isStop = true;
				} else if (!SelectMapController.isBoss) {
					isGameOver = true;
					GameOver ();
				}
			}
		}
	}

	/// <summary>
	/// Shows the loss object and cancels all pending Invokes, which stops spawning and the clock.
	/// </summary>
	void GameOver() {
		AudioController.Play ("GameOver");
		if (SaveLocalGame.issda == false) {
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
		}
		loseOb.SetActive (true);
		CancelInvoke ();
	}
	/// <summary>
	/// Runs when a tower animation completes. After "lose 1" the tower goes back to a looping
	/// "smile". After "lose 2" in story mode, time is frozen.
	/// </summary>
	void CompleteState (Spine.AnimationState state, int trackIndex, int count) {
		if (state.ToString () == "lose 1") {
			towerMain.GetComponent<SkeletonAnimation> ().skeleton.SetToSetupPose ();
			towerMain.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "smile", true);
		} else if (state.ToString () == "lose 2" && !SelectMapController.isBoss && !SelectMapController.isEndless) {
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// Shows a label with the collected bonus, adds the bonus to the clock and clears the batch so
	/// the next IncreaseTime schedules a new label.
	/// </summary>
	void InstanceTimeLabel () {
		GameObject obj = GameObject.Instantiate(timeIncreaseObject,timeIncreaseObject.transform.position,timeIncreaseObject.transform.rotation) as GameObject;
		obj.GetComponent<TimeIncreament> ().time = timeLocal;
		timeCount += timeLocal;
		InCreasing = false;
		timeLocal = 0;
	}

	/// <summary>
	/// Closes the pause panel and resumes at 1x, so the speed button shows its 1x sprite.
	/// </summary>
	public void btnResume(){
		AudioController.Play ("ButtonCommon");
		panelPause.SetActive (false);
		Time.timeScale = 1;
		X2Btn.SetSprite ("UI_Battle_X1");
	}
	/// <summary>
	/// Time is set back to 1 after the load call. Awake in the new scene also sets it to 1.
	/// </summary>
	public void btnRestart (){
		AudioController.Play ("ButtonCommon");
		Application.LoadLevel ("GamePlay");
		Time.timeScale = 1;
	}
	public void btnHomePause () {
		AudioController.Play ("ButtonCommon");
		Application.LoadLevel ("SelectLevel");
		Time.timeScale = 1;
	}
}
