/*
 * Awake adds each direct child transform to pathArr, in hierarchy order, so the list can be read
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Paths : MonoBehaviour {
    public List<Transform> pathArr = new List<Transform>();
	void Awake () {
        foreach (Transform p in transform) pathArr.Add(p);
	}
	
	void Update () {
	
	}
}
