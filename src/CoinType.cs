/*
 * Coin grades Gold, Silver and Bronze, numbered 0, 1 and 2 in that order.
 */
using UnityEngine;

public enum CoinType
{
	Gold,
	Silver,
	Bronze
}
