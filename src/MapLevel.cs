/*
 * Keeps one level's settings as public string fields, including values such as gold, HP and time
 * that are stored as text. Start and Update are empty, so the class only holds data for other code
 * to read.
 */
using UnityEngine;

public class MapLevel : MonoBehaviour {
    public string id;
	public string textMap;
	public string minMapId;
	public string mapType;
	public string nextLevelID;
	public string startGold;
	public string goldNum;
	public string myHP;
	public string Type;
    public string mapTime;
    public string rewardFirst;
    public string rewardSecond;
    public string heroesBand;
    public string heroesIcon;
    public string desMap;
    public string diamon;

    void Start () {
	
	}
	
	void Update () {
	
	}
}
