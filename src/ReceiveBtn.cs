/*
 * Per-button data: the mission index and a row object that ReceiveMission destroys.
 */
using UnityEngine;

public class ReceiveBtn : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public int id;

	public GameObject parent;
}
