/*
 * Holds three string reward lists, three int percentage lists, and image and type string lists as
 * public fields. Start and Update are empty, so it only carries data.
 */
using UnityEngine;
using System.Collections.Generic;

public class Reward : MonoBehaviour {
    public List<string> reward1 = new List<string>();
    public List<string> reward2 = new List<string>();
    public List<string> reward3 = new List<string>();
    public List<int> percentReward1 = new List<int>();
    public List<int> percentReward2 = new List<int>();
    public List<int> percentReward3 = new List<int>();
    public List<string> imageReward = new List<string>();
    public List<string> type = new List<string>();
    
	void Start () {
	
	}
	
	void Update () {
	
	}
}
