/*
 * Builds the scrollable mission list from the parallel SaveLocalGame arrays for mission indices 0
 * to 19, with one prefab row for each mission that has not yet been collected. Start builds the
 * list once. ResetList destroys the existing rows and repeats the same build, and
 * MissionController.ReceiveMission calls it after a reward is taken. Each row's receive button
 * stores its mission index, which links the row back to those arrays. After layout, the scroll
 * area's content length is remeasured so scrolling covers only the rows placed.
 */
using System;
using UnityEngine;

public class ListMissionController : MonoBehaviour
{
	/// <summary>
	/// Expects every SaveLocalGame mission array to hold at least 20 entries; status 2 means
	/// collected, 1 means ready to receive, and any other value shows the row with a disabled
	/// button.
	/// </summary>
	private void Start()
	{
		int row = 0;
		for (int i = 0; i < 20; i++)
		{
			GameObject mission = (GameObject)UnityEngine.Object.Instantiate(this._missionOb, new Vector3(0f, 0f, 0f), base.transform.rotation);
			// Collected missions get no row, so the instance made just above is destroyed instead
			// of being parented.
			if (SaveLocalGame.arrMissionComplete[i] == 2)
			{
				UnityEngine.Object.Destroy(mission);
			}
			else
			{
				mission.transform.parent = base.gameObject.transform;
				// row counts only the rows kept, so hidden missions leave no gap: if only mission
				// 1 is collected, mission 2 sits at row 1, at y = -60 - 110 = -170.
				mission.transform.localPosition = new Vector3(340f, -60 - row * 110, 0f);
				mission.GetComponent<MissionController>().content.text = SaveLocalGame.arrContentMission[i];
				// The button keeps the mission index i rather than the row number, because
				// ReceiveMission uses it to index the save arrays.
				mission.GetComponent<MissionController>().btnReceive.GetComponent<ReceiveBtn>().id = i;
				mission.GetComponent<MissionController>()._value.text = SaveLocalGame.arrValueMission[i] + string.Empty;
				// Values under 1000 get one reward sprite and the rest get the other, matching
				// ReceiveMission, which credits the former to _gemGame and the latter to
				// _goldGame; for example, 500 is both shown and paid as gems.
				if (SaveLocalGame.arrValueMission[i] < 1000)
				{
					mission.GetComponent<MissionController>().iconReward.SetSprite("UI_Common__hunshi");
				}
				else
				{
					mission.GetComponent<MissionController>().iconReward.SetSprite("UI_Common_zuanshi");
				}
				if (SaveLocalGame.arrMissionComplete[i] == 1)
				{
					// Only ready missions get a clickable collider and the Receive label.
					mission.GetComponent<MissionController>().btnReceive.GetComponent<BoxCollider>().enabled = true;
					mission.GetComponent<MissionController>().btnReceive.GetComponent<tk2dSprite>().SetSprite("UI_Button_paihangbang_02");
					mission.GetComponent<MissionController>()._txt.text = "Receive";
				}
				else
				{
					mission.GetComponent<MissionController>().btnReceive.GetComponent<BoxCollider>().enabled = false;
					mission.GetComponent<MissionController>().btnReceive.GetComponent<tk2dSprite>().SetSprite("UI_Common_wenzi_yilingqu02");
					mission.GetComponent<MissionController>()._txt.text = string.Empty;
				}
				row++;
			}
		}
		// Measured after all rows are parented, so the length reflects the list just built.
		this._scroll.ContentLength = this._scroll.MeasureContentLength();
	}

	public void ResetList()
	{
		// Destroy is deferred to the end of the frame, so the old rows are also detached, and only
		// the new ones are measured below.
		foreach (Transform child in base.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		base.transform.DetachChildren();
		int row = 0;
		for (int i = 0; i < 20; i++)
		{
			GameObject mission = (GameObject)UnityEngine.Object.Instantiate(this._missionOb, new Vector3(0f, 0f, 0f), base.transform.rotation);
			if (SaveLocalGame.arrMissionComplete[i] == 2)
			{
				UnityEngine.Object.Destroy(mission);
			}
			else
			{
				mission.transform.parent = base.gameObject.transform;
				mission.transform.localPosition = new Vector3(340f, -60 - row * 110, 0f);
				mission.GetComponent<MissionController>().content.text = SaveLocalGame.arrContentMission[i];
				mission.GetComponent<MissionController>().btnReceive.GetComponent<ReceiveBtn>().id = i;
				mission.GetComponent<MissionController>()._value.text = SaveLocalGame.arrValueMission[i] + string.Empty;
				if (SaveLocalGame.arrValueMission[i] < 1000)
				{
					mission.GetComponent<MissionController>().iconReward.SetSprite("UI_Common__hunshi");
				}
				else
				{
					mission.GetComponent<MissionController>().iconReward.SetSprite("UI_Common_zuanshi");
				}
				if (SaveLocalGame.arrMissionComplete[i] == 1)
				{
					mission.GetComponent<MissionController>().btnReceive.GetComponent<BoxCollider>().enabled = true;
					mission.GetComponent<MissionController>().btnReceive.GetComponent<tk2dSprite>().SetSprite("UI_Button_paihangbang_02");
					mission.GetComponent<MissionController>()._txt.text = "Receive";
				}
				else
				{
					mission.GetComponent<MissionController>().btnReceive.GetComponent<BoxCollider>().enabled = false;
					mission.GetComponent<MissionController>().btnReceive.GetComponent<tk2dSprite>().SetSprite("UI_Common_wenzi_yilingqu02");
					mission.GetComponent<MissionController>()._txt.text = string.Empty;
				}
				row++;
			}
		}
		// Same remeasure as in Start; without it the scroll length would still match the list from
		// before the collected row was removed.
		this._scroll.ContentLength = this._scroll.MeasureContentLength();
	}

	/// <summary>
	/// Row prefab; it needs a MissionController whose btnReceive carries ReceiveBtn, BoxCollider
	/// and tk2dSprite components, because each GetComponent chain above relies on them.
	/// </summary>
	public GameObject _missionOb;

	public tk2dUIScrollableArea _scroll;
}
