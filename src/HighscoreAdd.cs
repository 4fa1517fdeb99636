/*
 * Runs the on-screen keyboard for typing a high-score name, with gamepad navigation over a grid of
 * buttons ten per row. Update polls InputCheck each frame, and a pad press submits the highlighted
 * button. The Click methods edit inputField and move the highlight onto the matching button
 * through UpdateIndex. Start gives the last four buttons the space, delete, caps and done colours.
 * ClickDone passes the name to NewHighScore on the GameController-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DragonFireProductions.InputSystem;

public class HighscoreAdd : MonoBehaviour {
	public InputField inputField;
	
	public Button[] buttons;
	
	Color   ColourDelete;
	Color   ColourSpace ;
	Color   ColourDone  ;
	Color   ColourHighlight;

	int 	columnLength = 10;
	int 	index = -1;
	int 	lastIndex = 1;

	bool 	useCaps = true;
	Color   lastColor = Color.white;	
	Color[] ColourCaps = new Color[2];

	void Start(){
		ColourCaps = new Color[2];
		
		 ColourCaps[0] = ColourManager.GetColour(ColourManager.Colour.orange,false);
		 ColourCaps[1] = ColourManager.GetColour(ColourManager.Colour.yellow,false);
	
		ColourDelete =      ColourManager.GetColour(ColourManager.Colour.blue  ,false);
		ColourSpace  =      ColourManager.GetColour(ColourManager.Colour.green ,false);
		ColourDone   =      ColourManager.GetColour(ColourManager.Colour.red   ,false);
		ColourHighlight =   ColourManager.GetColour(ColourManager.Colour.purple,false);
		
		buttons[buttons.Length-4].image.color = ColourSpace;
		buttons[buttons.Length-3].image.color = ColourDelete;
		buttons[buttons.Length-2].image.color = ColourCaps[0];
		buttons[buttons.Length-1].image.color = ColourDone;
	}
	
	void Update(){
		InputCheck(false);
	}
	
	public void ClickAlphaNumeric(Text inValue){
		ClickAlphaNumeric(inValue.text);
	}

	public void ClickAlphaNumeric(string inValue){
		// At the character limit the text stays as it is, but the highlight still moves to the
		// pressed key.
		if(inputField.text.Length < inputField.characterLimit)
			inputField.text += inValue;
		
		UpdateIndex(inValue);
	}
	
	void UpdateIndex(string inValue){
		for(int i=0; i< buttons.Length; i++)
			if(inValue.ToUpper() == buttons[i].GetComponentInChildren<Text>().text.ToUpper()){
				index = i;
				UpdateButtonIndex();
				break;
			}
	}
	
	public void ClickSpace(Text inValue){
		if(inputField.text.Length < inputField.characterLimit)
			inputField.text += " ";
			
		UpdateIndex(inValue.text);
	}
	
	public void ClickDelete(Text inValue){
		if(inputField.text.Length>0)
			inputField.text = inputField.text.Substring(0,inputField.text.Length-1);
			
		UpdateIndex(inValue.text);
	}
	
	public void ClickCaps(Text inValue){
		useCaps = !useCaps;
		
		UpdateIndex(inValue.text);
		
		// UpdateIndex above has just highlighted the caps button, so lastColor is the colour it
		// shows once the highlight leaves: orange for capitals, yellow for lower case.
		if(useCaps){
			lastColor = ColourCaps[0];

			for(int i=0; i< buttons.Length;i++)
				buttons[i].GetComponentInChildren<Text>().text = buttons[i].GetComponentInChildren<Text>().text.ToUpper();
		}else{
			lastColor = ColourCaps[1];

			for(int i=0; i< buttons.Length;i++)
				buttons[i].GetComponentInChildren<Text>().text = buttons[i].GetComponentInChildren<Text>().text.ToLower();			
		}
	}
	
	public void ClickDone(Text inValue){
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		if (gameController != null){
			 GameStateManager stateManager = gameController.GetComponent<GameStateManager>();
			 if(inputField.text=="" ||  OnlySpaces(inputField.text))
			 	inputField.text = "A Nony Moose";	
				
			stateManager.NewHighScore(inputField.text);
			}
		}
	
	/// <summary>
	/// The empty string also gives true, because the loop never runs.
	/// </summary>
	bool OnlySpaces(string inText){
		bool space = true;
		for(int i=0;i<inText.Length;i++)
			if(inText[i]!=' ')space=false;
		
		return space;
	}
    public void InputCheck(bool checkReturn)
    {
		InputManager.Vertical();
		InputManager.Horizontal();

        // While the field has focus, input is left to the field so that the highlight does not
        // move.
        if (inputField.isFocused)
            return;
        
        if (InputManager.Left())
        {
			if(index>=0 && index % columnLength > 0){
				index--;
				UpdateButtonIndex();
			}
        }else
        if (InputManager.Right())
        {
			// From -1, Right selects button 0; otherwise it stops at the last column, e.g. at
			// index 9, since 10 % 10 is 0.
			if(index == -1 || (index+1) % columnLength > 0){
				index++;
				UpdateButtonIndex();
			}
		}else		
        if (InputManager.Up())
        {
			if(index >= columnLength){
				index -= columnLength;
				UpdateButtonIndex();
			}
        }else
        if (InputManager.Down())
        {
			// Moves only if a button exists ten places on: with 40 buttons, index 29 moves to 39
			// (30 ≤ 30), but index 30 stays (31 > 30).
			if(index != -1 && (index+1) <= buttons.Length-columnLength){
				index += columnLength;
				UpdateButtonIndex();
			}
        }else

        if (InputManager.ButtonsDown())
        {
			// Clamps an unset index of -1 to 0, so a press before any move submits the first
			// button.
			UpdateButtonIndex();
			
							if(!checkReturn){
								PointerEventData pointer = new PointerEventData(EventSystem.current);
								ExecuteEvents.Execute(buttons[index].gameObject, pointer, ExecuteEvents.submitHandler);
								buttons[index].GetComponentInChildren<AudioSource>().Play();
							}
        }
    }
	
	/// <summary>
	/// Same save-then-paint order as the menu: lastColor must hold the original colour of
	/// buttons[lastIndex].
	/// </summary>
	void UpdateButtonIndex(){

		if(index<0)
			index = 0;
		
		if(index >= buttons.Length)
			index = buttons.Length-1;

		buttons[lastIndex].image.color = lastColor;
		lastColor = buttons[index].image.color;
		buttons[index].image.color = ColourHighlight;
		lastIndex = index;
	}
	
	public void InputFieldUpdate(){
		if(inputField.text.Length>0){
			// only allow valid letters
			char c = inputField.text[inputField.text.Length-1];
			// Only the last character is checked, so each call removes at most one; "AB#" becomes
			// "AB".
			if( c<'a' || c>'z' )
			if( c<'A' || c>'Z' )
			if( c<'0' || c>'9' )
            if( c!=' ' )
            {
					inputField.text = inputField.text.Substring(0,inputField.text.Length-1);
			}
		}
	}
}
