using UnityEngine;

/// <summary>
/// A hero built as a tower. Its stats come from the heroes table and grow with its level; it shoots
/// the first enemy in range, else a prop in range.
/// </summary>
public class Tower : MonoBehaviour {
    public string ID;
    public int typeLocal;
    public GameObject bullet;
    public GameObject skillBullet;
    public int currentSkin = 0;
    public float level;
    public float buildCost;
    public float sellPrice;
    public float atkPower;
    public float atkSpeed;
    public float atkRange;
    public float normalAtk;
    public float skill;
    public float skillPer;
    public float AtkPerLevel;
    public float SkillPerLevel;
    public float RangePerLevel;
    float cooldown;

    void Start () {
        CSVReader.getHero(ID, this);
        // A bought tower has the hero's saved level; a hero revealed by a prop has its skin level.
        if (currentSkin == 0) {
            level = SaveLocalGame.arrTowerLevel[typeLocal];
        } else {
            level = currentSkin;
        }
        for (int i = 1; i < level; i++) {
            atkPower += AtkPerLevel;
            atkRange += RangePerLevel;
            skillPer += SkillPerLevel;
        }
    }

    void Update () {
        if (GamePlayManager.isStop || GamePlayManager.isGameOver) {
            return;
        }
        cooldown -= Time.deltaTime;
        if (cooldown > 0) {
            return;
        }
        GameObject target = null;
        foreach (GameObject enemy in GamePlayManager.arrEnemies) {
            if (enemy != null && Vector3.Distance(enemy.transform.position, this.transform.position) <= atkRange) {
                target = enemy;
                break;
            }
        }
        if (target == null) {
            foreach (GameObject prop in GameObject.FindGameObjectsWithTag("Props")) {
                if (Vector3.Distance(prop.transform.position, this.transform.position) <= atkRange) {
                    target = prop;
                    break;
                }
            }
        }
        if (target == null) {
            return;
        }
        cooldown = atkSpeed;
        bool useSkill = skill > 0 && skillBullet != null && Random.Range(0, 100) < skillPer;
        GameObject prefab = useSkill ? skillBullet : bullet;
        // Follow and chain projectiles fly from the tower; contact skills appear on the target.
        Skill kind = prefab.GetComponent<Skill>();
        Vector3 position = (kind.isFollow || kind.hasMulti) ? this.transform.position : target.transform.position;
        Skill shot = ((GameObject)Instantiate(prefab, position, prefab.transform.rotation)).GetComponent<Skill>();
        if (useSkill) {
            CSVReader.GetSkill(skill.ToString(), shot);
            shot.mDamage = atkPower * shot.mDamagePer / 100f;
        } else {
            shot.mDamage = atkPower;
        }
        shot.target = target;
        shot.mTarget = target.transform;
    }
}
