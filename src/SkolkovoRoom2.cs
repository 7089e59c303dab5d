/*
 * Provides a public StartLasers method whose body is empty.
 */
using UnityEngine;

public class SkolkovoRoom2 : MonoBehaviour {

    public void StartLasers()
    {
    }
}
