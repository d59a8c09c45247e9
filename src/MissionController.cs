/*
 * Holds a mission row's display parts, which ListMissionController fills in, and pays out a
 * mission when its receive button is clicked. The mission is marked collected and its value is
 * credited as gems below 1000 or as gold otherwise. The row is then destroyed and the whole list
 * is rebuilt.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MissionController : MonoBehaviour
{
	private void Start()
	{
	}

	public void ReceiveMission(tk2dUIItem item)
	{
		AudioController.Play("ButtonCommon");
		SaveLocalGame.arrMissionComplete[item.gameObject.GetComponent<ReceiveBtn>().id] = 2;
		if (SaveLocalGame.arrValueMission[item.gameObject.GetComponent<ReceiveBtn>().id] < 1000)
		{
			SaveLocalGame._gemGame += SaveLocalGame.arrValueMission[item.gameObject.GetComponent<ReceiveBtn>().id];
		}
		else
		{
			SaveLocalGame._goldGame += SaveLocalGame.arrValueMission[item.gameObject.GetComponent<ReceiveBtn>().id];
		}
		UnityEngine.Object.Destroy(item.gameObject.GetComponent<ReceiveBtn>().parent);
		GameObject.FindGameObjectWithTag("MissiconController").GetComponent<ListMissionController>().ResetList();
	}

	private void Update()
	{
	}

	public tk2dTextMesh content;

	public tk2dSprite iconReward;

	public GameObject btnReceive;

	public tk2dTextMesh _value;

	public tk2dTextMesh _txt;
}
