using UnityEngine;

/// <summary>
/// type is only set in the Inspector; this class does not act on it.
/// </summary>
public class BtnHeroesUpgrade : MonoBehaviour
{
    public int type;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
