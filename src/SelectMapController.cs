/*
 * Runs the map-selection menu. Awake saves through the object tagged Save, starts menu music,
 * shows the easy or hard map set from the static isHard flag, raises both unlock counters to at
 * least 1, lays out the chosen heroes and grants missions from progress counts. Its static fields
 * keep difficulty, mode flags, selected level, hero picks and per-level stars across scene loads,
 * and Stage also reads them. SelectLevel, OpenBoss and OpenEndless fill the map info panel. From
 * there nextSelectHeroes shows hero selection, selectHeroes toggles up to five heroes, and
 * PlayGame loads GamePlay once one is picked.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SelectMapController : MonoBehaviour {
	/// <summary>
	/// Index i in the three hero arrays describes one hero. SelectLevel matches a map's hero ids
	/// against arrIDHeroes to find that index, which also picks the entry in arrHeroesIcon. Slot i
	/// of arrSelectHeroes marks hero i-1 as chosen (1) or not (0), because the layout code reads
	/// arrNameIconHeroes[i-1] for slot i.
	/// </summary>
	string[] arrIDHeroes 				= {"40011","40021","40031","40041","40051","40061","40071","40081","40091"};
	// Icon heroes name sprite
    string[] arrNameIconHeroes 			= {"UI_Battle_BigSkill__jiansheng","UI_Battle_BigSkill__xiaohei","UI_Battle_BigSkill__xiongmao","UI_Battle_BigSkill__shenniu","UI_Battle_BigSkill__baihu","UI_Battle_BigSkill__huonv","UI_Battle_BigSkill__meidusha","UI_Battle_BigSkill__fengxing","UI_Battle_BigSkill__nvm"};
    // Name heroes
    string[] arrNameHeroes              = {"Yurnero","Traxex","Earthshaker","Mirana","Lina","Medusa","Windrunner","Pandaren","NeverMore"};
    // check hero selected
	public static ObscuredInt[] arrSelectHeroes 	= new ObscuredInt[11];
	// stars on each map
	public static int[] arrStarEasy					= new int[60];
	/// <summary>
	/// The easy and hard arrays hold one star count per level at index level-1, so levels 1 to 60
	/// fit. Stage zeroes the entry of a locked level and shows that many stars, and
	/// CheckLevelComplete counts entries above 0 as completed levels.
	/// </summary>
	public static int[] arrStarHard					= new int[60];

    /// <summary>
    /// Holds the open exit dialog, or null when none is showing; onDialogClose sets it back to
    /// null.
    /// </summary>
    AndroidDialog dialog = null;
    public GameObject _selectHeroes;			// panel select heroes
    public GameObject _Mission;					// panel mission
	public GameObject _inforMap;				// panel map infor
	public tk2dSprite _switchBtn;				// sprite switch btn
	public GameObject MapEasy;					// map easy mode
    public GameObject MapHard;					// map hard mode
    public GameObject SlotMachine;
    public GameObject SHOP;
    public GameObject btnFirstPur;
    public GameObject firstPurchase;
    public GameObject activeMission;
	// for map unselect
	public static bool isHard				= false;
	public static bool isEndless			= false;
	public static bool isBoss				= false;
	/// <summary>
	/// Index of the random boss map (0 to 5) chosen by OpenBoss; the next field holds the random
	/// endless map (0 to 3) chosen by OpenEndless.
	/// </summary>
	public static int isBossType			= 0;
	public static int isEndlessType			= 0;
	/// <summary>
	/// 1-based level of the tapped stage. SelectLevel zero-pads it into the map id and uses
	/// levelSelected-1 to pick the map icon.
	/// </summary>
	public static ObscuredInt levelSelected = 0;
	/// <summary>
	/// Highest unlocked easy level. Stage enables every button up to it, OpenEndless needs it above
	/// 30 and OpenBoss needs it at 41 or more.
	/// </summary>
	public static ObscuredInt levelUnlock 	= 0;
	public static ObscuredInt levelUnlockHard 		= 0;
	/// <summary>
	/// Slot most recently switched on in selectHeroes. When five heroes are already chosen, a new
	/// pick replaces this slot instead of being refused.
	/// </summary>
	public static int lastSelect 			= 0;
	// status map
	public GameObject[] arrMapIcon;
	public tk2dTextMesh txtDesMap;
	public tk2dTextMesh txtNameMap;
    public tk2dTextMesh txtNameHero;
    public tk2dTextMesh txtNameHeroBand;
	public tk2dTextMesh txtTypeGame;
	/// <summary>
	/// Shown by OpenBoss and OpenEndless, hidden by SelectLevel for regular levels.
	/// </summary>
	public GameObject btnQuestion;
	public tk2dTextMesh txtGold;
	public tk2dTextMesh txtGem;
	// object heroes in infor map panel
	public GameObject[] arrHeroesIcon;
	// object heroes selected
	public GameObject[] _arrHeroesSelected;

	/// <summary>
	/// Ground sprite of the info panel, chosen by SelectLevel in blocks of ten levels.
	/// </summary>
	public tk2dSprite _bgMap;

	void Awake(){
		// Clears the boss flag left over from an earlier visit; isEndless is cleared at the end of
		// Awake, after the mission checks.
		isBoss				= false;
		// save game
		if(GameObject.FindGameObjectWithTag("Save") != null){
		GameObject.FindGameObjectWithTag("Save").GetComponent<SaveLocalGame>().saveGame();
		}
		// Play BG map
		AudioController.PlayMusic("MenuBG");
		// Select map easy or hard
		if(isHard){
        	// The switch button sprite shows the current difficulty; SwitchMap swaps the same two
        	// sprites.
        	_switchBtn.SetSprite("UI_Button_qiehuanjingying");
			MapEasy.SetActive(false);
			MapHard.SetActive(true);
		}else{
        	_switchBtn.SetSprite("UI_Button_qiehuanputong");	
			MapEasy.SetActive(true);
			MapHard.SetActive(false);
		}
		// check unlock level
		if(levelUnlock == 0){
		// A counter of 0 becomes 1, so Stage enables the first level of each difficulty.
		levelUnlock = 1;
		}
		if(levelUnlockHard == 0){
		levelUnlockHard = 1;
		}
        // lock status map
        if(isHard){
        	_switchBtn.SetSprite("UI_Button_qiehuanjingying");
        	isHard				= true;
			MapEasy.SetActive(false);
			MapHard.SetActive(true);
        }else{
        	_switchBtn.SetSprite("UI_Button_qiehuanputong");	
        	isHard				= false;
			MapEasy.SetActive(true);
			MapHard.SetActive(false);
        }
        // Heroes selected play
        HeroesSelect();
        // Check level complete
        CheckLevelComplete();
        // Check has mission
        CheckHasMission();
        // isEndless
        isEndless = false;
	}

	/// <summary>
	/// Callback for the exit dialog. It clears dialog so Escape can open a new one, and it quits
	/// the application only on YES.
	/// </summary>
	void onDialogClose(AndroidDialogResult result) {
			dialog = null;
			switch (result) {
				case AndroidDialogResult.YES:
					Application.Quit();
					break;
				case AndroidDialogResult.NO:
					break;
			}
		}
	void showExitPopUp() {
		// The dialog is created only while none is open, so pressing Escape again does not stack
		// extra popups.
		if (dialog == null) {
			dialog = AndroidDialog.Create("Exit","Do you quit game?","Yes :(","No :)");
			dialog.OnComplete += onDialogClose;
		}
	}

	/// <summary>
	/// Each frame this refreshes the gold and gem labels from SaveLocalGame. It hides the
	/// first-purchase button once isPurCom is set, and it handles Escape.
	/// </summary>
	void Update(){
		txtGem.text 	= SaveLocalGame._gemGame+string.Empty;
		txtGold.text 	= SaveLocalGame._goldGame+string.Empty;		
		if(SaveLocalGame.isPurCom){
			btnFirstPur.SetActive(false);
		}

		// Key up escape
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape closes the map info or hero panel when either is open. Only from the bare map
			// does it ask to quit, and the popup comes 0.2 seconds later through Invoke.
			if(!_selectHeroes.activeSelf && !_inforMap.activeSelf){
				Invoke("showExitPopUp",0.2f);
			}else{
				closePanels();
			}
		}
	}

	// Check Has Mission Complete
	void CheckHasMission(){
		// Counts mission entries equal to 1, the value CheckLevelComplete writes for a goal that
		// has been met. The marker is shown while at least one such entry exists.
		int missionActive = 0;
		for(int i = 0; i < SaveLocalGame.arrMissionComplete.Length; i++){
			if(SaveLocalGame.arrMissionComplete[i] == 1){
				missionActive++;
			}
		}
		if(missionActive == 0){
			activeMission.SetActive(false);
		}else{
			activeMission.SetActive(true);
		}
	}

    void OpenSlotMachine()
    {
        AudioController.Play("ButtonCommon");
        SlotMachine.SetActive(true);
    }

    void OpenFirstPurchase()
    {
        AudioController.Play("ButtonCommon");
        firstPurchase.SetActive(true);
    }

    void CloseFirstPurchase()
    {
        AudioController.Play("ButtonCommon");
        firstPurchase.SetActive(false);
    }

    /// <summary>
    /// With SaveLocalGame.isPur set, this grants 20000 gold, 10 gems and one level on tower slot 6.
    /// It also sets issda and saves it through ES2 under the key isAds, and setting isPurCom makes
    /// Update hide btnFirstPur from then on. Without isPur it opens the shop.
    /// </summary>
    void GetFirstPurchase()
    {
        AudioController.Play("ButtonCommon");
        if (SaveLocalGame.isPur)
        {
            firstPurchase.SetActive(false);
            btnFirstPur.SetActive(false);
            SaveLocalGame.isPurCom = true;
            SaveLocalGame._goldGame += 20000;
            SaveLocalGame._gemGame += 10;
            SaveLocalGame.arrTowerLevel[6]++;
            SaveLocalGame.issda = true;
            ES2.Save(SaveLocalGame.issda, "isAds");
        }
        else
        {
            SHOP.SetActive(true);
            firstPurchase.SetActive(false);
        }
    }

	void openFanpage()
	{
        AudioController.Play("ButtonCommon");
		Application.OpenURL("fb://page/000000000000000");
	}

    void OpenShop()
    {
        AudioController.Play("ButtonCommon");
        SHOP.SetActive(true);
    }
    
    /// <summary>
    /// Boss mode needs levelUnlock of 41 or more. Random.Range(0, 6) returns 0 to 5, so one of the
    /// six cases always loads map data into tempData and the default branch is never reached.
    /// </summary>
    void OpenBoss()
	{
		// get random boss map
        if (levelUnlock >=41)
        { 
            AudioController.Play("ButtonCommon");
            btnQuestion.SetActive(true);
            isBossType = Random.Range(0, 6);
            MapLevel tempData = new MapLevel();
            switch (isBossType)
            {
                case 0:
                    CSVReader.getInforMap("400101", tempData);
                    break;
                case 1:
                    CSVReader.getInforMap("300101", tempData);
                    break;
                case 2:
                    CSVReader.getInforMap("300301", tempData);
                    break;
                case 3:
                    CSVReader.getInforMap("300501", tempData);
                    break;
                case 4:
                    CSVReader.getInforMap("300701", tempData);
                    break;
                case 5:
                    CSVReader.getInforMap("300901", tempData);
                    break;
                default:
                    break;
            }

            // open map
            txtDesMap.text = XMLReader.GetContentText(tempData.desMap);
            txtNameMap.text = XMLReader.GetContentText(tempData.textMap);
            // Only hero icon 8 is shown, matching the name arrNameHeroes[8] set below; every other
            // icon is hidden.
            for (int i = 0; i < arrHeroesIcon.Length; i++)
            {
                if (i == 8)
                {
                    arrHeroesIcon[i].SetActive(true);
                }
                else
                {
                    arrHeroesIcon[i].SetActive(false);
                }
            }
            txtNameHero.text = arrNameHeroes[8];
            _selectHeroes.SetActive(false);
            _inforMap.SetActive(true);
            txtTypeGame.text = "Time count down";
            _selectHeroes.SetActive(false);
            _inforMap.SetActive(true);
            // Boss and endless flags are set as a pair, so only one mode is active; SelectLevel
            // clears both for a regular level.
            isBoss = true;
            isEndless = false;
        }
        else
        {
            AndroidMessage.Create("Boss", "Pass Level 40 is unlock Boss mode!");
        }
	}

    void OpenEndless()
	{
        // get random endless map
        if (levelUnlock >30)
        { 
            AudioController.Play("ButtonCommon");
            btnQuestion.SetActive(true);
            isEndlessType = Random.Range(0, 4);
            MapLevel tempData = new MapLevel();
            switch (isEndlessType)
            {
                case 0:
                    CSVReader.getInforMap("200101", tempData);
                    break;
                case 1:
                    CSVReader.getInforMap("200102", tempData);
                    break;
                case 2:
                    CSVReader.getInforMap("200102", tempData);
                    break;
                case 3:
                    CSVReader.getInforMap("200103", tempData);
                    break;
                default:
                    break;
            }
            txtDesMap.text = XMLReader.GetContentText(tempData.desMap);
            txtNameMap.text = XMLReader.GetContentText(tempData.textMap);
            for (int i = 0; i < arrHeroesIcon.Length; i++)
            {
                if (i == 8)
                {
                    arrHeroesIcon[i].SetActive(true);
                }
                else
                {
                    arrHeroesIcon[i].SetActive(false);
                }
            }
            txtNameHero.text = arrNameHeroes[8];
            _selectHeroes.SetActive(false);
            _inforMap.SetActive(true);
            txtTypeGame.text = "Endless";
            _selectHeroes.SetActive(false);
            _inforMap.SetActive(true);
            isBoss = false;
            isEndless = true;
        }
        else
        {
            AndroidMessage.Create("Endless", "Pass Level 30 is unlock Endless mode!");
        }
	}
	// Check level
	void CheckLevelComplete(){

		// Mission easy level complete 10
		int level1Star 	= 0;
		// A level counts as complete when its star entry is above 0. Thresholds of more than 0, 9,
		// 29 and 59 mean 1, 10, 30 and 60 levels, and they set mission entries 0 to 3. For
		// example, 12 starred levels set entries 0 and 1 only. Here entries only go from 0 to 1
		// and are never lowered.
		for(int i = 0; i < arrStarEasy.Length; i++){
			if(arrStarEasy[i] > 0){
				level1Star++;
			}
		}
		if(level1Star > 0 && SaveLocalGame.arrMissionComplete[0] == 0){
			SaveLocalGame.arrMissionComplete[0] = 1;
		}
		if(level1Star > 9 && SaveLocalGame.arrMissionComplete[1] == 0){
			SaveLocalGame.arrMissionComplete[1] = 1;
		}
		if(level1Star > 29 && SaveLocalGame.arrMissionComplete[2] == 0){
			SaveLocalGame.arrMissionComplete[2] = 1;
		}
		if(level1Star > 59 && SaveLocalGame.arrMissionComplete[3] == 0){
			SaveLocalGame.arrMissionComplete[3] = 1;
		}
		// Mission hard level complete 10
		int level2Star 	= 0;
		// The same thresholds on hard levels set mission entries 4 to 7.
		for(int i = 0; i < arrStarHard.Length; i++){
			if(arrStarHard[i] > 0){
				level2Star++;
			}
		}
		if(level2Star > 0 && SaveLocalGame.arrMissionComplete[4] == 0){
			SaveLocalGame.arrMissionComplete[4] = 1;
		}
		if(level2Star > 9 && SaveLocalGame.arrMissionComplete[5] == 0){
			SaveLocalGame.arrMissionComplete[5] = 1;
		}
		if(level2Star > 29 && SaveLocalGame.arrMissionComplete[6] == 0){
			SaveLocalGame.arrMissionComplete[6] = 1;
		}
		if(level2Star > 59 && SaveLocalGame.arrMissionComplete[7] == 0){
			SaveLocalGame.arrMissionComplete[7] = 1;
		}
		// Mission win 1, 5
		int endless	= SaveLocalGame.arrEndlessMission.Count;
		// One or more items in arrEndlessMission sets entry 8, and five or more sets entry 9.
		if(endless > 0 && SaveLocalGame.arrMissionComplete[8] == 0){
			SaveLocalGame.arrMissionComplete[8] = 1;
		}
		if(endless > 4 && SaveLocalGame.arrMissionComplete[9] == 0){
			SaveLocalGame.arrMissionComplete[9] = 1;
		}
		// Mission count tower unlock >2, >4, >7
		int countTowerLevel = 0;
		// Counts tower slots with a nonzero level; more than 2, 4 and 7 such slots set entries 12,
		// 13 and 14.
		for(int i = 0; i < SaveLocalGame.arrTowerLevel.Length; i++){
			if(SaveLocalGame.arrTowerLevel[i] != 0){
				countTowerLevel++;
			}
		}
		if(countTowerLevel > 2 && SaveLocalGame.arrMissionComplete[12] == 0){
			SaveLocalGame.arrMissionComplete[12] = 1;
		}
		if(countTowerLevel > 4 && SaveLocalGame.arrMissionComplete[13] == 0){
			SaveLocalGame.arrMissionComplete[13] = 1;
		}
		if(countTowerLevel > 7 && SaveLocalGame.arrMissionComplete[14] == 0){
			SaveLocalGame.arrMissionComplete[14] = 1;
		}
		// Mission one turret upgraded
		int countTowerLevelUpgrade1 = 0;
		// The next three loops each set an entry once any tower is above a level: above 1 sets 15,
		// above 2 sets 16, above 5 sets 17.
		for(int i = 0; i < SaveLocalGame.arrTowerLevel.Length; i++){
			if(SaveLocalGame.arrTowerLevel[i] > 1){
				countTowerLevelUpgrade1++;
			}
		}
		if(countTowerLevelUpgrade1 > 0 && SaveLocalGame.arrMissionComplete[15] == 0){
			SaveLocalGame.arrMissionComplete[15] = 1;
		}

		int countTowerLevelUpgrade2 = 0;
		for(int i = 0; i < SaveLocalGame.arrTowerLevel.Length; i++){
			if(SaveLocalGame.arrTowerLevel[i] > 2){
				countTowerLevelUpgrade2++;
			}
		}
		if(countTowerLevelUpgrade2 > 0 && SaveLocalGame.arrMissionComplete[16] == 0){
			SaveLocalGame.arrMissionComplete[16] = 1;
		}

		int countTowerLevelUpgrade3 = 0;
		for(int i = 0; i < SaveLocalGame.arrTowerLevel.Length; i++){
			if(SaveLocalGame.arrTowerLevel[i] > 5){
				countTowerLevelUpgrade3++;
			}
		}
		if(countTowerLevelUpgrade3 > 0 && SaveLocalGame.arrMissionComplete[17] == 0){
			SaveLocalGame.arrMissionComplete[17] = 1;
		}

		// Mission several turrets upgraded
		int countTowerLevelUpgrade4 = 0;
		// This uses the same test as entry 16 but needs at least three towers above level 2. For
		// example, levels {3,3,3,1,0,...} set entries 15, 16 and 18.
		for(int i = 0; i < SaveLocalGame.arrTowerLevel.Length; i++){
			if(SaveLocalGame.arrTowerLevel[i] > 2){
				countTowerLevelUpgrade4++;
			}
		}
		if(countTowerLevelUpgrade4 > 2 && SaveLocalGame.arrMissionComplete[18] == 0){
			SaveLocalGame.arrMissionComplete[18] = 1;
		}

		int countTowerLevelUpgrade5 = 0;
		for(int i = 0; i < SaveLocalGame.arrTowerLevel.Length; i++){
			if(SaveLocalGame.arrTowerLevel[i] > 5){
				countTowerLevelUpgrade5++;
			}
		}
		// Needs at least seven towers above level 5.
		if(countTowerLevelUpgrade5 > 6 && SaveLocalGame.arrMissionComplete[19] == 0){
			SaveLocalGame.arrMissionComplete[19] = 1;
		}

	}

	// SwitchMap
	public void SwitchMap()
	{
        // Toggles isHard and swaps the map set and switch sprite. Stage objects read isHard every
        // Update, so their buttons and stars follow without further calls.
        AudioController.Play("ButtonCommon");
		if(!isHard){
        	_switchBtn.SetSprite("UI_Button_qiehuanjingying");
			isHard				= true;
			MapEasy.SetActive(false);
			MapHard.SetActive(true);			
		}else{
        	_switchBtn.SetSprite("UI_Button_qiehuanputong");	
			isHard				= false;
			MapEasy.SetActive(true);
			MapHard.SetActive(false);
		}
	}

	// Close Mission
	public void CloseMission(){
        AudioController.Play("ButtonCommon");
		_Mission.SetActive(false);
		// Rechecks on close so the marker matches the mission entries as they stand when the panel
		// closes.
		CheckHasMission();
	}

	// Open Mission
	public void OpenMission(){
        AudioController.Play("ButtonCommon");
		_Mission.SetActive(true);
	}


	// Next select map
	public void nextSelectHeroes(){
		AudioController.Play("ButtonTouchOn");		
		_selectHeroes.SetActive(true);
		_inforMap.SetActive(false);
	}
    // Close panel
	public void closePanels(){
		AudioController.Play("ButtonTouchOn");		
		_selectHeroes.SetActive(false);
		_inforMap.SetActive(false);
	}

	// Select heroes
	public void selectHeroes(int type){
        // type is a slot index into arrSelectHeroes. A chosen slot is cleared. An unchosen slot is
        // set, but when five are already chosen the lastSelect slot is cleared first, so the count
        // stays at five. For example, with slots 1 to 5 chosen and lastSelect 5, picking 7 clears
        // 5 and sets 7.
        AudioController.Play("ButtonCommon");
		int heroestemp =0;
		for(int i = 0; i < arrSelectHeroes.Length; i++){
			if(arrSelectHeroes[i] == 1){
				heroestemp++;
			}
		}
		if(arrSelectHeroes[type] == 0){
			if(heroestemp < 5){		
				arrSelectHeroes[type] = 1;	
				lastSelect	= type;
			}else{
				arrSelectHeroes[lastSelect] = 0;
				arrSelectHeroes[type] = 1;	
				lastSelect	= type;
			}
		}else{
			arrSelectHeroes[type] = 0;	
		}

		// Chosen slots fill the display icons in slot order, five at most. A slot that is not
		// chosen hides the display at the current position j.
		int j 	= 0;
		for(int i = 0; i < arrSelectHeroes.Length; i++){
			if(arrSelectHeroes[i] == 1 && j < 5){
				_arrHeroesSelected[j].SetActive(true);
				_arrHeroesSelected[j].GetComponent<tk2dSprite>().SetSprite(arrNameIconHeroes[i-1]);				
				j++;
			}else{
				if(j < 5){
				_arrHeroesSelected[j].SetActive(false);			                
				}
			}
		}


	}
    // heroes select play
    void HeroesSelect()
    {
        // Runs the same layout pass as the end of selectHeroes. Awake calls it to show the static
        // selection when the scene opens.
        AudioController.Play("ButtonCommon");

        int j = 0;
        for (int i = 0; i < arrSelectHeroes.Length; i++)
        {
            if (arrSelectHeroes[i] == 1 && j < 5)
            {
                _arrHeroesSelected[j].SetActive(true);
                _arrHeroesSelected[j].GetComponent<tk2dSprite>().SetSprite(arrNameIconHeroes[i - 1]);
                j++;
            }
            else
            {
                if (j < 5)
                {
                    _arrHeroesSelected[j].SetActive(false);
                }
            }
        }
    }
	// SelectLevelMap
	void SelectLevel(tk2dUIItem uiItem){
        // Handles a tapped stage by clearing the boss and endless flags and reading the level from
        // its Stage component. If the object has none, the previous levelSelected is kept.
        AudioController.Play("ButtonCommon");
        isBoss = false;
        isEndless = false;
		btnQuestion.SetActive(false);
		// get level selected
		if(uiItem.gameObject.GetComponent<Stage>() != null){		
			levelSelected = uiItem.gameObject.GetComponent<Stage>().level;
		}
		// temp	2 level to 02 level
		string temp 	= string.Empty;
		// Pads to two digits so the id keeps a fixed width: level 7 gives "07" and id "100701",
		// while level 23 gives "102301".
		if(levelSelected < 10){
			temp	= "0"+levelSelected;
		}else{
			temp 	= levelSelected+string.Empty;
		}
		// get infor map
		MapLevel tempData 	= new MapLevel();
		CSVReader.getInforMap("10"+temp+"01",tempData);
		txtDesMap.text		= XMLReader.GetContentText(tempData.desMap);
		txtNameMap.text		= XMLReader.GetContentText(tempData.textMap);
        _selectHeroes.SetActive(false);
		_inforMap.SetActive(true);
		// Type "0" is shown as a standard game; any other value is shown as a countdown game.
		if(tempData.Type == "0"){
			txtTypeGame.text 	= "Standand";
		}else{
			txtTypeGame.text 	= "Time count down";
		}
		// open band
		if(tempData.heroesBand != string.Empty)
		{
			// Shows the name of the hero whose id equals heroesBand; when no id matches, the label
			// keeps its earlier text.
			for(int i = 0; i < arrIDHeroes.Length; i++){
                if (tempData.heroesBand == arrIDHeroes[i])
                {
                    txtNameHeroBand.text    = arrNameHeroes[i];
                }
			}
		}else{
			txtNameHeroBand.text = string.Empty;
		}
		// icon heroes happear
		for(int i = 0; i < arrIDHeroes.Length; i++){
			// Shows only the icon whose hero id equals heroesIcon and writes that hero's name to
			// txtNameHero. This loop needs arrHeroesIcon to have at least nine entries.
			if(tempData.heroesIcon == arrIDHeroes[i]){
                txtNameHero.text = arrNameHeroes[i];
				arrHeroesIcon[i].SetActive(true);
			}else{
				arrHeroesIcon[i].SetActive(false);
			}
		}
		// map select happers
		for(int i = 0; i < arrMapIcon.Length; i++ ){
			// Map icons are 0-based, so level 12 shows arrMapIcon[11] and hides the rest.
			if(i == (levelSelected-1)){
				arrMapIcon[i].SetActive(true);
			}else{
				arrMapIcon[i].SetActive(false);
			}
		}
		// The ground repeats every 30 levels: 1-10 and 31-40 share one sprite, 11-20 and 41-50
		// another, and 21-30 and 51-60 a third. Levels outside 1 to 60 leave it unchanged.
		if(levelSelected > 0 && levelSelected < 11){
			_bgMap.SetSprite("Map_Ground_forrest");
		}else if(levelSelected > 10 && levelSelected < 21){
			_bgMap.SetSprite("Map_Ground_02");
		}else if(levelSelected > 20 && levelSelected < 31){
			_bgMap.SetSprite("Map_Ground_03");
		}else if(levelSelected > 30 && levelSelected < 41){
			_bgMap.SetSprite("Map_Ground_forrest");
		}else if(levelSelected > 40 && levelSelected < 51){
			_bgMap.SetSprite("Map_Ground_02");
		}else if(levelSelected > 50 && levelSelected < 61){
			_bgMap.SetSprite("Map_Ground_03");
		}
	}
	// Play game
	public void PlayGame(){
		// Loads GamePlay only when at least one hero slot is chosen. Otherwise it shows a prompt,
		// in Vietnamese or English depending on the system language.
		int temp =0;
		for(int i = 0; i < arrSelectHeroes.Length; i++){
			if(arrSelectHeroes[i] == 1){
				temp++;
			}
		}
		if(temp > 0){
        	AudioController.Play("ButtonCommon");
			Application.LoadLevel("GamePlay");
		}else{
			if(Application.systemLanguage == SystemLanguage.Vietnamese){
				AndroidMessage.Create("Chọn tướng","Chọn ít nhất một vị tướng để bắt đầu");
			}else{
				AndroidMessage.Create("Select Heroes","Select your heroes to Start");
			}
		}
	}
	// Upgrade
	public void Upgrade()
	{
        AudioController.Play("ButtonCommon");
		Application.LoadLevel("Upgrade");
	}
	
}
