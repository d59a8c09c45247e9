/*
 * On Start, shows the time value as a "+N" label, and DesTroyThis removes the object.
 */
using UnityEngine;

public class TimeIncreament : MonoBehaviour {
    public int time;
    public tk2dTextMesh timeLabel;
    // Use this for initialization
    void Start()
    {
        timeLabel.text = "+" + time;
    }

    public void DesTroyThis() {
        Destroy(this.gameObject);
    }
}
