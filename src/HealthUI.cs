/*
 * Shows GamePlayManager's health in this object's tk2d text every frame. Once health reads exactly
 * zero, it resets the grandparent's Spine skeleton and plays "lose 2" once on track 0, and isDie
 * then stops all further updates.
 */
using UnityEngine;

public class HealthUI : MonoBehaviour
{
    public bool isDie = false;

    public SkeletonAnimation tower;

    // Use this for initialization
    void Start()
    {
        // Requires this object to sit two levels below a SkeletonAnimation.
        tower = transform.parent.parent.gameObject.GetComponent<SkeletonAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDie) { 
            GetComponent<tk2dTextMesh>().text = GameObject.FindGameObjectWithTag("Manager").GetComponent<GamePlayManager>().health + string.Empty;

            if (GameObject.FindGameObjectWithTag("Manager").GetComponent<GamePlayManager>().health == 0)
            {
                isDie = true;

                tower.skeleton.SetBonesToSetupPose();
                tower.state.ClearTrack(0);
                tower.Reset();
                tower.state.SetAnimation(0, "lose 2", false);
            }
        }              
    }
}
