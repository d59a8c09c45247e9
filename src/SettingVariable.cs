using UnityEngine;

public class SettingVariable : MonoBehaviour {

	/// <summary>
	/// A static value read globally, starting at 1.
	/// </summary>
	public static int speedEnemy1 =1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
