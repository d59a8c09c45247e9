/*
 * A skill object that damages Enemy and PropMap targets in three ways. In hasMulti mode it flies
 * at target, hits it, and then hops to an enemy it has not touched yet within 200 units, taken
 * from GamePlayManager.arrEnemies. In isFollow mode it homes in on target and applies damage and
 * status effects on contact. OnTriggerEnter2D applies the same effects to anything tagged Enemy or
 * Props that enters its collider. Enemies lose mDamage/1.3 while both
 * SelectMapController.levelUnlock and levelUnlockHard are below 11, and mDamage/2 otherwise. Props
 * always lose mDamage/2.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class Skill : MonoBehaviour {
    public int mID;
    public float mDamagePer;
    public float mBuffTime;
    public float mBuffType;
    public float mBufferEffect;
    public float mDamageRange;
    public string mCriticalPer;
    public string mCriticalDamage;
    public string mBulletSpeed;
    public Transform mTarget;
    public float mDamage;
    /// <summary>
    /// These flags choose which on-hit effects the follow and trigger paths apply. explosion,
    /// frezze, _burning and stunOb are the visual objects those effects spawn.
    /// </summary>
    public bool hasEffect = false;
    public bool hasDestroy = false;
    public bool hasBack;
    public bool hasSlow = false;
    public bool hasStun = false;
    public bool hasMulti;
    public bool hasBurning = false;
    public GameObject explosion;
    public GameObject frezze;
    public GameObject _burning;
    public GameObject stunOb;
    /// <summary>
    /// Only the follow path uses speedBullet. The multi path moves at a fixed 800 units per second.
    /// </summary>
    public float speedBullet = 800f;
    public GameObject target;
    /// <summary>
    /// Targets already reached or approached by the multi path are recorded here, so the chain
    /// never hops back to them.
    /// </summary>
    List<GameObject> arrTarget;
    public bool isFollow;
    /// <summary>
    /// This is the hop budget, set to 4 in Start. Starting on A, the skill hits A, B, C and D. The
    /// hop to E brings it to 0, and the skill is destroyed before hitting E.
    /// </summary>
    int indexMulti;
    SkeletonAnimation anim;
    void Start () {
        // Every mode ends after 2.5 seconds at most, whatever else happens.
        Destroy(this.gameObject, 2.5f);
        arrTarget = new List<GameObject>();
        indexMulti = 4;
        // The Spine event and completion handlers are only hooked up when a SkeletonAnimation is
        // present.
        if (this.GetComponent<SkeletonAnimation>() != null)
        {
            anim = this.GetComponent<SkeletonAnimation>();
            anim.state.Event += ActiveSkill;
            anim.state.Complete += CompleteSkill;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hasMulti)
        {
            // While the skill is more than 5 units from target, it keeps moving. Subtracting 90
            // degrees turns the sprite's local up axis toward the target.
            if (target != null && Vector3.Distance(this.transform.position, target.transform.position) > 5f)
            {
                Vector3 Dir = target.transform.position - transform.position;
                float angle = Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg - 90f;
                this.transform.position = Vector3.MoveTowards(this.transform.position, target.transform.position, Time.deltaTime * 800f);
                this.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                // The target is recorded on the approach as well, with a duplicate check, so the
                // hop search below skips it.
                bool check = true;
                foreach (GameObject tg in arrTarget)
                {
                    if (tg == target) {
                        check = false;
                    }
                }
                if (check)
                    arrTarget.Add(target);
            }
            else if (target != null)
            {
                if (target.GetComponent<Enemy>() != null)
                {
                    if (SelectMapController.levelUnlock < 11 && SelectMapController.levelUnlockHard < 11)
                    {
                        target.GetComponent<Enemy>().hp -= mDamage / 1.3f;
                    }
                    else {
                        target.GetComponent<Enemy>().hp -= mDamage / 2f;
                    }
                }
                if (target.GetComponent<PropMap>() != null)
                {
                    target.GetComponent<PropMap>().HurtDamage(mDamage / 2f);
                }
                // startTaget lets the code detect the case where no new candidate was found. If
                // target is unchanged, the skill destroys itself.
                GameObject startTaget = target;
                arrTarget.Add(target);
                foreach (GameObject g in GamePlayManager.arrEnemies) {
                    // A candidate must be non-null, within 200 units, different from target, and
                    // not yet in arrTarget. The first match in arrEnemies order wins, not the
                    // nearest.
                    if (g != null && Vector3.Distance(g.transform.position, this.gameObject.transform.position) < 200f && target != null && target != g)
                    {
                        bool check = true;
                        foreach (GameObject tg in arrTarget)
                        {
                            if (tg == g)
                            {
                                check = false;
                            }
                        }
                        if (check)
                        {
                            target = g;
                            indexMulti -= 1;
                            break;
                        }
                    }
                }
                if (startTaget == target || indexMulti == 0) {
                    Destroy(this.gameObject);
                }
            }else {
                // This branch runs when target is null. The candidate test requires target to be
                // non-null, so no enemy qualifies, target stays the same as startTaget, and the
                // skill is destroyed.
                GameObject startTaget = target;
                foreach (GameObject g in GamePlayManager.arrEnemies)
                {
                    if (g != null && Vector3.Distance(g.transform.position, this.gameObject.transform.position) < 200f && target != null && target != g)
                    {
                        bool check = true;
                        foreach (GameObject tg in arrTarget)
                        {
                            if (tg == g)
                            {
                                check = false;
                            }
                        }
                        if (check)
                        {
                            target = g;
                            indexMulti -= 1;
                            break;
                        }
                    }
                }
                if (startTaget == target || indexMulti == 0)
                {
                    Destroy(this.gameObject);
                }
            }
        }
        if (isFollow)
        {
            if (target != null)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, target.transform.position, speedBullet * Time.deltaTime);
                // MoveTowards never overshoots, so the 0.2-unit check is reached once the skill
                // arrives. If hasDestroy is false, a target that stays put is hit again every
                // frame until the 2.5-second lifetime ends.
                if (Vector3.Distance(this.transform.position, target.transform.position) < 0.2f)
                {
                    if (target.CompareTag("Props"))
                    {
                        target.GetComponent<PropMap>().HurtDamage(mDamage / 2f);
                        if (hasDestroy)
                        {
                            Destroy(this.gameObject);
                        }
                    }
                    if (target.CompareTag("Enemy"))
                    {
                        // For example, with mDamage 130 an enemy loses 100 at low progress and 65
                        // once either unlock value reaches 11.
                        if (SelectMapController.levelUnlock < 11 && SelectMapController.levelUnlockHard < 11)
                        {
                            target.GetComponent<Enemy>().hp -= mDamage / 1.3f;
                        }
                        else {
                            target.GetComponent<Enemy>().hp -= mDamage / 2f;
                        }
                        
                        // Visual effects are skipped in boss or endless play. The gameplay calls
                        // slowEnemy, BurnEnemy, backEnemy and StunEnemy still run there.
                        if (hasEffect && !SelectMapController.isBoss && !SelectMapController.isEndless)
                        {
                            GameObject beat = (GameObject)Instantiate(explosion, target.transform.position, this.transform.rotation);
                            Destroy(beat, 1f);
                            beat.transform.parent = target.transform;
                        }
                        if (hasSlow) {
                            if (!SelectMapController.isBoss && !SelectMapController.isEndless)
                            {
                                GameObject beat = (GameObject)Instantiate(frezze, target.transform.position, frezze.transform.rotation);
                                beat.transform.parent = target.transform;
                                Destroy(beat, 2f);
                            }
                            target.GetComponent<Enemy>().slowEnemy(2f);
                        }
                        if (hasBurning)
                        {
                            if (!SelectMapController.isBoss && !SelectMapController.isEndless)
                            {
                                GameObject beat = (GameObject)Instantiate(_burning, target.transform.position, _burning.transform.rotation);
                                beat.transform.parent = target.transform;
                                Destroy(beat, 3f);
                            }
                            target.GetComponent<Enemy>().BurnEnemy(2f);
                        }
                        if (hasBack) {
                            target.GetComponent<Enemy>().backEnemy(0.3f);
                        }
                        if (hasStun) {
                            if (!SelectMapController.isBoss && !SelectMapController.isEndless)
                            {
                                // The stun visual sits 60 units above the target and is parented
                                // to it, so it follows the enemy.
                                GameObject beat = (GameObject)Instantiate(stunOb, new Vector3(target.transform.position.x, target.transform.position.y + 60, target.transform.position.z), stunOb.transform.rotation);
                                beat.transform.parent = target.transform;
                                Destroy(beat, 1f);
                            }
                            target.GetComponent<Enemy>().StunEnemy(1f);
                        }
                        // The skill is destroyed only after every enabled effect has been applied,
                        // so a single hit carries all of them.
                        if (hasDestroy)
                        {
                            Destroy(this.gameObject);
                        }
                    }
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// The effects are the same as on the follow path, but hasDestroy is checked before burning.
    /// Unity defers Destroy to the end of the frame, so burning is still applied.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.CompareTag("Enemy"))
        {
            if (SelectMapController.levelUnlock < 11 && SelectMapController.levelUnlockHard < 11)
            {
                collider.GetComponent<Enemy>().hp -= mDamage / 1.3f;
            }
            else {
                collider.GetComponent<Enemy>().hp -= mDamage / 2f;
            }
            if (hasEffect && !SelectMapController.isBoss && !SelectMapController.isEndless)
            {
                GameObject beat = (GameObject)Instantiate(explosion, collider.transform.position, this.transform.rotation);
                Destroy(beat, 1f);
                beat.transform.parent = collider.transform;
            }
            if (hasSlow)
            {
                if (!SelectMapController.isBoss && !SelectMapController.isEndless)
                {
                    GameObject beat = (GameObject)Instantiate(frezze, collider.transform.position, frezze.transform.rotation);
                    beat.transform.parent = collider.transform;
                    Destroy(beat, 2f);
                }
                collider.GetComponent<Enemy>().slowEnemy(2f);
            }
            if (hasBack)
            {
                collider.GetComponent<Enemy>().backEnemy(0.3f);
            }
            if (hasStun)
            {
                if (!SelectMapController.isBoss && !SelectMapController.isEndless)
                {
                    GameObject beat = (GameObject)Instantiate(stunOb, new Vector3(collider.transform.position.x, collider.transform.position.y + 60, collider.transform.position.z), stunOb.transform.rotation);
                    beat.transform.parent = collider.transform;
                    Destroy(beat, 1f);
                }
                collider.GetComponent<Enemy>().StunEnemy(1f);
            }
            
            if (hasDestroy)
            {
                Destroy(this.gameObject);
            }
            if (hasBurning)
            {
                if (!SelectMapController.isBoss && !SelectMapController.isEndless)
                {
                    GameObject beat = (GameObject)Instantiate(_burning, collider.gameObject.transform.position, _burning.transform.rotation);
                    beat.transform.parent = collider.gameObject.transform;
                    Destroy(beat, 3f);
                }
                collider.gameObject.GetComponent<Enemy>().BurnEnemy(2f);
            }
        }
        if (collider.CompareTag("Props"))
        {
            // A prop hit costs mDamage/2, the same amount on every path.
            collider.GetComponent<PropMap>().HurtDamage(mDamage / 2f);
            if (hasDestroy)
            {
                Destroy(this.gameObject);
            }
        }
    }
    /// <summary>
    /// When the Spine event's string form is "attack", this plays the attack sound and turns on the
    /// BoxCollider2D. The trigger damage path depends on that collider being enabled.
    /// </summary>
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "attack")
        {
            AudioController.Play("NVM_attack");
            this.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// When the completed state's string form is "animation", the skill is destroyed. Otherwise the
    /// 2.5-second timer from Start still ends it.
    /// </summary>
    void CompleteSkill(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() == "animation")
        {
            Destroy(this.gameObject);
        }
    }
}
