/*
 * Empty MonoBehaviour with no fields or methods; GameController keeps a reference to one.
 */
using UnityEngine;

public class GameModel: MonoBehaviour {
}
