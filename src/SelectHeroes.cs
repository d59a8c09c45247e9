/*
 * Drives one hero slot on the selection screen, showing a shop icon while the hero's tower level
 * is 0 and otherwise an active marker that mirrors SelectMapController.arrSelectHeroes. Start sets
 * that state once, and Update reapplies it every frame along with the stars, so changes made
 * elsewhere appear without any call. type indexes the shared selection array, while typeLocal
 * indexes tower levels and the sound table.
 */
using System;
using UnityEngine;

public class SelectHeroes : MonoBehaviour
{
	private void Start()
	{
		if (SaveLocalGame.arrTowerLevel[this.typeLocal] == 0)
		{
			this._iconShop.SetActive(true);
			this._active.SetActive(false);
		}
		else
		{
			if (SelectMapController.arrSelectHeroes[this.type] == 0)
			{
				this._active.SetActive(false);
			}
			else
			{
				this._active.SetActive(true);
			}
			this._iconShop.SetActive(false);
		}
	}

	private void Update()
	{
		if (SaveLocalGame.arrTowerLevel[this.typeLocal] == 0)
		{
			this._iconShop.SetActive(true);
			this._active.SetActive(false);
		}
		else
		{
			if (SelectMapController.arrSelectHeroes[this.type] == 0)
			{
				this._active.SetActive(false);
			}
			else
			{
				this._active.SetActive(true);
			}
			this._iconShop.SetActive(false);
		}
		// At most one star is lit, at index level - 1: level 3 lights _arrStars[2], while level 0
		// lights none, as does any level above the array length.
		for (int i = 0; i < this._arrStars.Length; i++)
		{
			if (i == SaveLocalGame.arrTowerLevel[this.typeLocal] - 1)
			{
				this._arrStars[i].SetActive(true);
			}
			else
			{
				this._arrStars[i].SetActive(false);
			}
		}
	}

	public void ClickMe()
	{
		// Heroes at tower level 0 cannot be selected.
		if (SaveLocalGame.arrTowerLevel[this.typeLocal] == 0)
		{
			return;
		}
		GameObject.Find("SelectMapController").GetComponent<SelectMapController>().selectHeroes(this.type);
		// Reads the selection state after selectHeroes has run, so the marker and effect follow
		// the outcome of that call.
		if (SelectMapController.arrSelectHeroes[this.type] == 0)
		{
			this._active.SetActive(false);
		}
		else
		{
			// Plays the second sound of the hero's pair, so typeLocal must be in the range 0 to 8
			// here.
			AudioController.Play(this.arrHeroesSounds[this.typeLocal][1]);
			GameObject effect = (GameObject)UnityEngine.Object.Instantiate(this._effectApear, base.transform.position, base.transform.rotation);
			// The effect is parented to this slot and removed after 2 seconds.
			UnityEngine.Object.Destroy(effect, 2f);
			effect.transform.parent = base.gameObject.transform;
			this._active.SetActive(true);
		}
	}

	public int type;

	public int typeLocal;

	public GameObject _active;

	public GameObject _iconShop;

	public GameObject _effectApear;

	public GameObject[] _arrStars;

	public string[][] arrHeroesSounds = new string[][]
	{
		new string[]
		{
			"Baihu1",
			"Baihu2"
		},
		new string[]
		{
			"Jiangsheng1",
			"Jiangsheng2"
		},
		new string[]
		{
			"Xiongmao1",
			"Xiongmao2"
		},
		new string[]
		{
			"Xiaohei1",
			"Xiaohei2"
		},
		new string[]
		{
			"Shenniu1",
			"Shenniu2"
		},
		new string[]
		{
			"Fengxing1",
			"Fengxing2"
		},
		new string[]
		{
			"Meidusha1",
			"Meidusha2"
		},
		new string[]
		{
			"Huonv1",
			"Huonv2"
		},
		new string[]
		{
			"NVM1",
			"NVM2"
		}
	};
}
