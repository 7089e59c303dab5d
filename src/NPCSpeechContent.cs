using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty behaviour; it holds no logic.
/// </summary>
public class NPCSpeechContent : MonoBehaviour 
{

	// Update is called once per frame
	void Update () 
    {

	}
}
