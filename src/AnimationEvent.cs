/*
 * Gives an effect object parameterless actions: dealing half its Skill's mDamage to an Enemy or
 * PropMap on its parent, removing itself, spawning a bullet particle that lasts 1.5 seconds, and
 * starting the sprite animators of its children. With isDestroyStart set, Start also removes the
 * object after two seconds.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour
{
    public GameObject _particleBullet;
    public Transform _posParticleBullet;

    public bool isDestroyStart = false;

    // Use this for initialization
    void Start()
    {
        if (isDestroyStart)
        {
            Destroy(this.gameObject, 2);
        }
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }
    public  void DestroyThis()
    {
        // Requires a parent and a Skill on this object. The two checks are independent, so a
        // parent with both an Enemy and a PropMap is damaged twice, once through hp and once
        // through HurtDamage.
        if (this.transform.parent.gameObject.GetComponent<Enemy>() != null) {
            this.transform.parent.gameObject.GetComponent<Enemy>().hp -= this.gameObject.GetComponent<Skill>().mDamage/2;
        }

        if (this.transform.parent.gameObject.GetComponent<PropMap>() != null) {
            this.transform.parent.gameObject.GetComponent<PropMap>().HurtDamage(this.gameObject.GetComponent<Skill>().mDamage/2);
        }

    }
    public  void DestroyNow()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Deals the same damage as DestroyThis and then removes the object, whereas DestroyThis leaves
    /// it alive.
    /// </summary>
    public void DestroyAndDamage()
    {
        if (this.transform.parent.gameObject.GetComponent<Enemy>() != null) {
            this.transform.parent.gameObject.GetComponent<Enemy>().hp -= this.gameObject.GetComponent<Skill>().mDamage/2;
        }
        if (this.transform.parent.gameObject.GetComponent<PropMap>() != null) {
            this.transform.parent.gameObject.GetComponent<PropMap>().HurtDamage(this.gameObject.GetComponent<Skill>().mDamage/2);

        }

        Destroy(this.gameObject);
    }
    public void ParticleBullet() {
        GameObject particle = Instantiate(_particleBullet, _posParticleBullet.position, this.gameObject.transform.rotation) as GameObject;
        Destroy(particle, 1.5f);
    }

    public void ActiveChild()
    {
        foreach (Transform child in transform)
        {
            // Each direct child needs a tk2dSpriteAnimator, or Play is called on null.
            child.gameObject.GetComponent<tk2dSpriteAnimator>().Play();
        }
    }


}
