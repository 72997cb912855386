/*
 * Lets a GameObject carry a PlayerStatsModel through a public field.
 */
using UnityEngine;
using EvriNex.Models;

public class PlayerModelHolder : MonoBehaviour {
	public PlayerStatsModel Model;
}
