/*
 * Keeps one stage button in step with the static state of SelectMapController, from both Start and
 * Update. If its level is within the unlock counter for the current difficulty, it enables the
 * collider and sets the unlocked sprite. Otherwise it disables the collider, sets the locked
 * sprite and zeroes that level's stars. It then shows as many Stars children as the stored count,
 * and the button whose level equals the unlock counter moves effectSelectMap under itself.
 */
using UnityEngine;

public class Stage : MonoBehaviour {
    /// <summary>
    /// 1-based level; the star arrays are indexed at level-1, so it must be 1 to 60.
    /// </summary>
    public int level = 0;
    /// <summary>
    /// When true the sprite is left alone, and only the collider and stars are updated.
    /// </summary>
    public bool isBoss = false;
	public GameObject Stars;
	// Use this for initialization
	void Start () {
		CheckMap();
	}
	
	// Update is called once per frame
	void Update () {
		CheckMap();
	}

	// Check map
	void CheckMap(){
        if(!SelectMapController.isHard){
            if (level <= SelectMapController.levelUnlock)
            {
                if (!isBoss && !SelectMapController.isHard)
                {
                    gameObject.GetComponent<tk2dSprite>().SetSprite("UI_Button_putongguanka");
                }
                GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
				// A locked level also loses its stored star count in the shared array, not only on
				// screen.
				SelectMapController.arrStarEasy[level-1] 	= 0;
                if (!isBoss && !SelectMapController.isHard)
                {
                    gameObject.GetComponent<tk2dSprite>().SetSprite("UI_Button_putongguankahuitai");
                }
                GetComponent<BoxCollider>().enabled = false;
            }
        }else{
            if (level <= SelectMapController.levelUnlockHard)
            {
                if (!isBoss)
                {
                    gameObject.GetComponent<tk2dSprite>().SetSprite("UI_Button_jingyingguanka");
                }
                GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
				SelectMapController.arrStarHard[level-1] 	= 0;
                if (!isBoss)
                {
                    gameObject.GetComponent<tk2dSprite>().SetSprite("UI_Button_jingyingguankahuitai");
                }
                GetComponent<BoxCollider>().enabled = false;
            }
        }

		// stars status
		for(int i = 0; i < Stars.transform.childCount; i++){
			if(SelectMapController.isHard){
				if(i < SelectMapController.arrStarHard[level-1]){
					Stars.transform.GetChild(i).gameObject.SetActive(true);
				}else{
					Stars.transform.GetChild(i).gameObject.SetActive(false);
				}
			}else{
				if(i < SelectMapController.arrStarEasy[level-1]){
					Stars.transform.GetChild(i).gameObject.SetActive(true);
				}else{
					Stars.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}

    	// effect Select map
    	if(SelectMapController.isHard){ 
	    	// The button at the unlock level places the shared effectSelectMap object 40 units
	    	// below itself, looked up by name each frame.
	    	if(level == SelectMapController.levelUnlockHard){
	            GameObject.Find("effectSelectMap").transform.position   = new Vector3(transform.position.x,transform.position.y-40,transform.position.z);        		
	        }        		
    	}else{
	    	if(level == SelectMapController.levelUnlock){
	            GameObject.Find("effectSelectMap").transform.position   = new Vector3(transform.position.x,transform.position.y-40,transform.position.z);        		
	        }        		        		
    	}
	}
}
