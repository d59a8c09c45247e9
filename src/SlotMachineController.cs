/*
 * Runs a paid draw over twelve slot positions. OnClickDraw takes 10000 gold and calls ResetLucky,
 * which puts the light on slot 0 and picks the step count. draw then re-invokes itself to advance
 * index, while Update moves the light toward arrSlot[index] and keeps the play button greyed and
 * disabled. One second after the last step, DrawComplete pays the reward for index+1 and sets
 * isComplete, which lets Update re-enable the button.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class SlotMachineController : MonoBehaviour {

	public Transform[] arrSlot;
	public GameObject slot_light;

	/// <summary>
	/// True while draw steps are running; Update then disables the play button.
	/// </summary>
	bool isDraw 					= false;
	int index 						= 0;
	int number 						= 0;
	/// <summary>
	/// Total step count for the current draw, between 29 and 119 after ResetLucky adjusts it.
	/// </summary>
	ObscuredInt luckyNumber 		= 0;
	public GameObject btnPlay;
    public GameObject Shop;
    bool isComplete = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(isDraw){
			slot_light.transform.position = Vector3.MoveTowards(slot_light.transform.position,arrSlot[index].position,1000*Time.deltaTime);
			btnPlay.GetComponent<tk2dSprite>().color = new Color(0.5f,0.5f,0.5f,1);
			btnPlay.GetComponent<BoxCollider>().enabled = false;
		}else if(isComplete){
            btnPlay.GetComponent<tk2dSprite>().color = new Color(1,1,1, 1);
            btnPlay.GetComponent<BoxCollider>().enabled = true;
		}
	}

	public void CloseSlotMachine(){
		this.gameObject.SetActive(false);
	}

	public void OnClickDraw(){
		if(SaveLocalGame._goldGame >= 10000){
			SaveLocalGame._goldGame 	-= 10000;			
			isDraw	= true;
			ResetLucky();
			Invoke("draw",0);
		}else{
            Shop.SetActive(true);
		}
	}

	void ResetLucky(){
        isComplete = false;
		slot_light.transform.position = (arrSlot[0].position);
		// index and number both start at 11 and rise together, so the draw lands on index
		// luckyNumber mod 12. For example, 50 lands on index 2 and pays case 3, which is 2000
		// gold.
		luckyNumber 			= Random.Range(30,120);
		// 2/3
		float rand 		= Random.value;
		// When luckyNumber is a multiple of 3, it usually moves by one (when Random.value is above
		// 0.1): up with chance 1/3, down otherwise. Multiples of 3 land on reward cases 1, 4, 7
		// and 10, the tower upgrades, so these are mostly shifted away.
		if(rand > 0.1f && luckyNumber % 3 == 0){
			int rd 		= Random.Range(0,3);
			if(rd == 0){
				luckyNumber 	++;
			}else{
				luckyNumber  	--;				
			}
		}
		index 					= 11;
		number 					= 11;
	}

	/// <summary>
	/// Each call advances one step. Past three quarters of luckyNumber, the delay grows to 0.1 +
	/// number/500 seconds (0.3 s at number 100), which slows the light before it stops.
	/// </summary>
	void draw(){
		if(number < luckyNumber){
			index++;
			number++;
			if(index == 12){
				index = 0;
			}
            if (number > 3 * luckyNumber / 4)
            {
                Invoke("draw", 0.1f + number / 500f);
                
            }
            else
            {
                Invoke("draw", 0.1f);
            }
		}else{
			isDraw		= false;
			CancelInvoke("draw");
			StartCoroutine(DrawComplete());
		}
	}

	IEnumerator DrawComplete(){
		yield return new WaitForSeconds(1);
		// index runs 0 to 11, so the reward case is 1 to 12.
		CheckReward(index+1);
        isComplete = true;
	}
	/// <summary>
	/// Pays gold, gems or one level on tower slot 5, 7, 6 or 4; each tower level stops rising once
	/// it reaches 6.
	/// </summary>
	void CheckReward(int _index){
		switch(_index){
			case 0:
				SaveLocalGame._goldGame 	+= 20000;
				break;
			case 1:
				if(SaveLocalGame.arrTowerLevel[5] < 6){
				SaveLocalGame.arrTowerLevel[5]	++;
				}
				break;
			case 2:
				SaveLocalGame._gemGame 		+= 1;
				break;
			case 3:
				SaveLocalGame._goldGame 	+= 2000;
				break;
			case 4:
				if(SaveLocalGame.arrTowerLevel[7] < 6){
				SaveLocalGame.arrTowerLevel[7]	++;
				}
				break;
			case 5:
				SaveLocalGame._gemGame 		+= 10;
				break;
			case 6:
				SaveLocalGame._goldGame 	+= 10000;
				break;
			case 7:
				if(SaveLocalGame.arrTowerLevel[6] < 6){
				SaveLocalGame.arrTowerLevel[6]	++;
				}
				break;
			case 8:
				SaveLocalGame._gemGame 		+= 5;
				break;
			case 9:
				SaveLocalGame._goldGame 	+= 5000;
				break;
			case 10:
				if(SaveLocalGame.arrTowerLevel[4] < 6){
				SaveLocalGame.arrTowerLevel[4]	++;
				}
				break;
			case 11:
				SaveLocalGame._gemGame 		+= 2;
				break;
			case 12:
				SaveLocalGame._goldGame 	+= 20000;
				break;

		}
	}
}
