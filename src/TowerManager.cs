using UnityEngine;

/// <summary>
/// Builds towers: a tapped slot is remembered, and a buy button builds its hero there for its price.
/// </summary>
public class TowerManager : MonoBehaviour {
    // The tower prefab of each hero type, type 1 at index 0.
    public GameObject[] arrTowers;
    GameObject slot;

    void SelectSlot(tk2dUIItem item) {
        slot = item.gameObject;
    }

    void BuyTower(tk2dButton button) {
        int type = button.GetComponent<SelectBuyTower>().type;
        // Only heroes picked for this battle, on a chosen slot that holds no tower yet.
        if (SelectMapController.arrSelectHeroes[type] != 1 || slot == null || slot.transform.childCount > 0) {
            return;
        }
        GameObject prefab = arrTowers[type - 1];
        int price = int.Parse(CSVReader.getPriceHero(prefab.GetComponent<Tower>().ID));
        if (GamePlayManager.golds < price) {
            return;
        }
        GamePlayManager.golds -= price;
        GameObject tower = (GameObject)Instantiate(prefab, slot.transform.position, prefab.transform.rotation);
        tower.transform.parent = slot.transform;
    }
}
