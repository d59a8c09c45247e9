/*
 * Holds two static 36-entry tables of per-prop figures, one for health and one for gold, stored as
 * ObscuredFloat. Both tables have the same length, so one index reads from both.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SettingGame : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public static ObscuredFloat[] healthProps = new ObscuredFloat[]
	{
		3000f,
		4000f,
		6000f,
		8000f,
		5000f,
		6000f,
		12000f,
		20000f,
		23000f,
		3000f,
		20000f,
		6000f,
		3000f,
		4000f,
		5000f,
		5000f,
		6000f,
		12000f,
		12000f,
		12000f,
		11000f,
		24000f,
		20000f,
		4000f,
		5000f,
		6000f,
		12000f,
		10000f,
		12000f,
		10000f,
		12000f,
		22000f,
		24000f,
		21000f,
		23000f,
		23000f
	};

	/// <summary>
	/// Gold entries take only the values 100, 200 and 400.
	/// </summary>
	public static ObscuredFloat[] goldProps = new ObscuredFloat[]
	{
		100f,
		100f,
		100f,
		200f,
		100f,
		200f,
		200f,
		400f,
		400f,
		100f,
		400f,
		100f,
		100f,
		100f,
		100f,
		100f,
		100f,
		200f,
		200f,
		200f,
		200f,
		400f,
		400f,
		100f,
		100f,
		100f,
		200f,
		200f,
		200f,
		200f,
		200f,
		400f,
		400f,
		400f,
		400f,
		400f
	};
}
