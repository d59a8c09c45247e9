// Stand-in for 2D Toolkit: sprites keep their sprite name, scale and colour, text meshes their text;
// buttons and UI items send their message when the player taps them (see UnityEngine.Player.Tap).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public string spriteName;
    public Vector3 scale = Vector3.one;
    public Color color = Color.white;
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dClippedSprite : tk2dSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public bool Playing;
    public void Play() { Playing = true; }
}

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName = "";
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;
    public float ContentLength;

    /// <summary>How far down the active rows under contentContainer reach.</summary>
    public float MeasureContentLength()
    {
        float length = 0f;
        foreach (Transform row in contentContainer.transform)
            if (row.gameObject.activeSelf) length = Mathf.Max(length, -row.localPosition.y);
        return length;
    }
}
