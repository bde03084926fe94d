/*
 * Adds maxDamage to each hit amount passed to playerDamage.
 */
using UnityEngine;

public class HitBox : MonoBehaviour {
	public PlayerDamage playerDamage;
	public float maxDamage;

	void ApplyDamage (float damage)
	{
		playerDamage.TotalDamage (damage + maxDamage);
	}
}
