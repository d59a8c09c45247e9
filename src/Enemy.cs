/*
 * Moves a monster along its path's waypoints each frame and settles its death or its arrival.
 * Start loads its stats by ID from the monster table, adds it to GamePlayManager.arrEnemies and
 * places it on waypoint 0. Update then pays gold and counts the kill once hp is gone, or moves the
 * monster and takes its damage off the main health at the last waypoint. Skills set the slow,
 * burn, stun and push-back timers through four setters, which Update counts down.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A monster walking its path. Its stats come from the monster table; skills lower hp and may slow,
/// burn, stun or push it back.
/// </summary>
public class Enemy : MonoBehaviour {
    public string ID;
    public float path = 1;
    public bool isBoss = false;
    public float hp;
    public float speed;
    public float mushroom;
    public float gold;
    public float damage;
    float hpStart;
    float slowTime;
    float burnTime;
    float stunTime;
    float backTime;
    List<Transform> waypoints;
    /// <summary>
    /// The waypoint being walked to; it starts at 1 because the monster is placed on waypoint 0.
    /// </summary>
    int next = 1;

    void Start () {
        CSVReader.getMonter(ID, this);
        // hpStart fixes the burn rate: with hpStart 200 the monster loses 20 hp a second, 60 over
        // a 3 s burn.
        hpStart = hp;
        this.gameObject.tag = "Enemy";
        GamePlayManager.arrEnemies.Add(this.gameObject);
        // Path 1 is tagged "Path", path n is tagged "Path" + n, as GamePlayManager finds them.
        waypoints = GameObject.FindGameObjectWithTag(path == 1 ? "Path" : "Path" + path).GetComponent<Paths>().pathArr;
        this.transform.position = waypoints[0].position;
    }

    void Update () {
        if (GamePlayManager.isStop || GamePlayManager.isGameOver) {
            return;
        }
        if (hp <= 0) {
            GamePlayManager.golds += (int)gold;
            if (isBoss) {
                GamePlayManager.coutBoss++;
            } else {
                GamePlayManager.countMonsters++;
            }
            // On a countdown clock each mushroom is one second of bonus time.
            if (!GamePlayManager.timeIncrease) {
                GamePlayManager manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<GamePlayManager>();
                for (int i = 0; i < mushroom; i++) {
                    manager.IncreaseTime();
                }
            }
            GamePlayManager.arrEnemies.Remove(this.gameObject);
            Destroy(this.gameObject);
            return;
        }
        // Timers go below zero unchecked; only their sign matters. Burn still ticks during a stun
        // because it comes before the stun return.
        slowTime -= Time.deltaTime;
        stunTime -= Time.deltaTime;
        backTime -= Time.deltaTime;
        if (burnTime > 0) {
            burnTime -= Time.deltaTime;
            hp -= hpStart / 10f * Time.deltaTime;
        }
        if (stunTime > 0) {
            return;
        }
        float step = speed * SettingVariable.speedEnemy1 * Time.deltaTime;
        if (slowTime > 0) {
            // A slow halves the step: speed 50, speedEnemy1 1 and a 0.02 s frame give 1 unit, or
            // 0.5 while slowed.
            step /= 2f;
        }
        if (backTime > 0) {
            this.transform.position = Vector3.MoveTowards(this.transform.position, waypoints[next - 1].position, step);
            // The next > 1 check keeps the walk-back target at waypoint 0 or later.
            if (this.transform.position == waypoints[next - 1].position && next > 1) {
                next--;
            }
            return;
        }
        this.transform.position = Vector3.MoveTowards(this.transform.position, waypoints[next].position, step);
        // MoveTowards returns the target itself once it is within one step, so this exact
        // comparison does match.
        if (this.transform.position == waypoints[next].position) {
            next++;
            if (next == waypoints.Count) {
                GamePlayManager manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<GamePlayManager>();
                manager.health -= (int)damage;
                manager.Damage();
                GamePlayManager.arrEnemies.Remove(this.gameObject);
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Each setter replaces the remaining time rather than adding to it: slowEnemy(2) with 3 s left
    /// leaves 2 s.
    /// </summary>
    public void slowEnemy(float time) {
        slowTime = time;
    }

    public void BurnEnemy(float time) {
        burnTime = time;
    }

    public void StunEnemy(float time) {
        stunTime = time;
    }

    public void backEnemy(float time) {
        backTime = time;
    }
}
