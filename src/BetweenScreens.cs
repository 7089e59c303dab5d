/*
 * Serializable holder for a between-screens object, its shadowing image and chapter text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BetweenScreens
{
	public GameObject betweenScreens;

	public Image shadowing;

	public Text chapter;
}
