using UnityEngine;

/// <summary>
/// Kept across scene loads so the audio object is not rebuilt with each scene.
/// </summary>
public class AudioControllerLocal : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
