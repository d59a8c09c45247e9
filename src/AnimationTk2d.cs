/*
 * Tweens the tk2dSprite scale of its object from startScale to endScale over timeScale seconds
 * with LeanTween. With loop off the tween runs once, and the object is destroyed after timeScale
 * seconds whatever localType is. Only the scale type starts a tween.
 */
using UnityEngine;

public class AnimationTk2d : MonoBehaviour
{
    public Vector3 startScale, endScale;
    public float timeScale;
    private Vector3 localScale;

    public bool loop;
    public typeAnim localType;
    public enum typeAnim
    {
        scale,
        rotate,
    }

    void Start()
    {
        if (!loop)
        {
            Destroy(this.gameObject, timeScale);
        }
        localScale = this.gameObject.GetComponent<tk2dSprite>().scale;
        if (localType == typeAnim.scale)
        {
            if (loop)
            {
                // setLoopClamp restarts each cycle from startScale rather than playing back in
                // reverse.
                LeanTween.value(this.gameObject, ChangeScale, startScale, endScale, timeScale).setLoopClamp();
            }
            else
            {
                LeanTween.value(this.gameObject, ChangeScale, startScale, endScale, timeScale);
            }
        }
    }

    //function liner scale
    void ChangeScale(Vector3 value)
    {
        this.gameObject.GetComponent<tk2dSprite>().scale = value;

    }
}
