using UnityEngine;

/// <summary>
/// The appear effect at the start of a path; it brings out the monster of its ID and then goes.
/// </summary>
public class EnemyEffectAppear : MonoBehaviour {
    public string ID;
    public float path;

    void Start () {
        GameObject prefab = Resources.Load("Monster/" + CSVReader.getMonterAction(ID)) as GameObject;
        GameObject monster = (GameObject)Instantiate(prefab, this.transform.position, prefab.transform.rotation);
        monster.GetComponent<Enemy>().ID = ID;
        monster.GetComponent<Enemy>().path = path;
        Destroy(this.gameObject, 1f);
    }
}
