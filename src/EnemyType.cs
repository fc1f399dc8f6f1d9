/*
 * Four enemy strength levels, numbered from zero in ascending order.
 */
using UnityEngine;

public enum EnemyType
{
	Mild = 0,

	Medium,

	Strong,

	Pro
}
