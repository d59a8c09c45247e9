/*
 * A prop on the map that can be destroyed and hands out gold and sometimes a tower. Start tags the
 * object "Props" and takes its full health from SettingGame.healthProps by type. Skill calls
 * HurtDamage, which lowers health and creates or updates a health bar parented to the prop. A
 * timer removes that bar one second after the latest hit. Each frame Update checks health. Once
 * health is at or below zero, it spawns a gold effect, adds the gold to GamePlayManager.golds, may
 * spawn a tower from heroesInvisible, and destroys the prop.
 */
using UnityEngine;

public class PropMap : MonoBehaviour {
    public GameObject healthBar;
    public GameObject GoldInceament;
    public float health;
    public int type;
    public GameObject heroesInvisible;
    private float healthMax;
    public int levelSkin;
    private GameObject healthBarIns;
    public Transform posIns;
	void Start () {
        // The tag is set at runtime so that Skill's CompareTag("Props") checks recognise this
        // object.
        this.gameObject.tag = "Props";
        healthMax = SettingGame.healthProps[type];
        health = healthMax;
	}
	
	// Update is called once per frame
	void Update () {
        // This runs on the first frame after health reaches zero. The gold label and
        // GamePlayManager.golds both use the same goldProps entry for this type.
        if (health <= 0) {
            GameObject gold = (GameObject)Instantiate(Resources.Load("Effect/GoldIncrease"), this.transform.position, this.transform.rotation);
            gold.GetComponent<GoldIncreament>().gold = (int)SettingGame.goldProps[type];
            GamePlayManager.golds = GamePlayManager.golds + (int)SettingGame.goldProps[type];
            if (heroesInvisible != null) {
                if (posIns != null)
                {
                    // The tower spawns 20 units below posIns. Its z is the prefab's z plus y/250.
                    // For example, posIns at (100, 500) with prefab z 0 gives (100, 480, 2).
                    GameObject tower = (GameObject)Instantiate(heroesInvisible, new Vector3(posIns.position.x, posIns.position.y - 20f, heroesInvisible.transform.position.z + posIns.transform.position.y / 250), heroesInvisible.transform.rotation);
                    tower.GetComponent<Tower>().currentSkin = levelSkin;
                }
                else {
                    // Without posIns, the prop's own position is used, with the tower placed 25
                    // units below it.
                    GameObject tower = (GameObject)Instantiate(heroesInvisible, new Vector3(this.transform.position.x, this.transform.position.y - 25f, heroesInvisible.transform.position.z + this.transform.position.y / 250), heroesInvisible.transform.rotation);
                    tower.GetComponent<Tower>().currentSkin = levelSkin;
                }
                
             }
            // Destroying the prop also removes the health bar, because the bar is parented to it.
            Destroy(this.gameObject);
        }
        else {
            if (healthBarIns != null) { 
            }
        }
    }
    public void HurtDamage(float damage) {
        health -= damage;
        if (healthBarIns == null) { 
        healthBarIns = (GameObject)Instantiate(healthBar, new Vector3(this.transform.position.x, this.transform.position.y + 10f, this.transform.position.z), this.transform.rotation);
        healthBarIns.transform.parent = this.gameObject.transform;
            // The clip x is health/healthMax - 1. Full health gives 0. With 30 of 120 health left,
            // x is -0.75, so the rect moves left by the fraction of health lost.
            healthBarIns.transform.GetChild(0).GetComponent<tk2dClippedSprite>().ClipRect = new Rect(health / healthMax-1, 0, 1, 1f);
        }
        else
        {
            healthBarIns.transform.GetChild(0).GetComponent<tk2dClippedSprite>().ClipRect = new Rect(health / healthMax-1, 0, 1, 1f);
        }
        // Cancelling before invoking restarts the one-second timer on every hit. After DeActive
        // runs, the destroyed bar compares equal to null, so the next hit creates a new one.
        CancelInvoke("DeActive");
        Invoke("DeActive", 1f);
    }
    void DeActive() {
        Destroy(healthBarIns);
    }
}
