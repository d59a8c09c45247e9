using UnityEngine;

/// <summary>
/// Buy-tower button; type tells the buttons apart.
/// </summary>
public class SelectBuyTower : MonoBehaviour {
    public int type;
    void Start () {
        // The button's target is looked up by name, so the scene needs an object named
        // "TowerManager".
        this.gameObject.GetComponent<tk2dButton>().targetObject = GameObject.Find("TowerManager");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
