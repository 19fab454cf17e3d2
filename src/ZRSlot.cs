/*
 * Tags an object with a battle slot.
 */
using UnityEngine;

public class ZRSlot : MonoBehaviour
{
	public ZRBattleSlot slot;
}
