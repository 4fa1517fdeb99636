/*
 * Sets the first Text on this object or its children to ColourManager's next colour.
 */
using UnityEngine;

using UnityEngine.UI;

public class TitleScreenText : MonoBehaviour {

    void Start () {
        
        Text title = this.gameObject.GetComponentInChildren <Text> ();
        title.color = ColourManager.NextColour ();
    }
}
