/*
 * Sets the attached Text, if there is one, to GameController's GetLocString(keyCode) result.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSetter : MonoBehaviour {

    public string keyCode;

    public void SetText()
    {
        if(GetComponent<Text>() != null)
            GetComponent<Text>().text = GameController.getInstance.GetLocString(keyCode);
    }
    
}
