/*
 * On Start, shows the gold value as a "+N" label, and DesTroyThis removes the object.
 */
using UnityEngine;

public class GoldIncreament : MonoBehaviour {
    public int gold;
    public tk2dTextMesh goldLabel;
    void Start () {
        goldLabel.text = "+" + gold;
    }

    public void DesTroyThis() {
        Destroy(this.gameObject);
    }
}
