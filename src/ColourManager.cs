/*
 * Maps the Colour enum to Unity colours, optionally darkened, and applies colours to renderer
 * materials. GetColour is the palette that GetColourHex, SetColour and the cycling methods all go
 * through. A static index, shared by every caller, steps through the first three palette entries
 * for CurrentColour and NextColour.
 */
using UnityEngine;

public class ColourManager{
	
	public enum Colour{ red,green,blue,purple,orange,yellow,black,white}
	
	public static Color GetColour(Colour colour){return GetColour(colour,false);}
	/// <summary>
	/// Values with no case keep the white default. Darkening multiplies by grey (0.5 per channel,
	/// alpha 1), so a red channel of 200/255 ≈ 0.78 becomes ≈ 0.39 while alpha stays opaque.
	/// </summary>
	public static Color GetColour(Colour colour,bool darken){
		Color col = Color.white;
        switch (colour) {
			
		case Colour.black:
			col = Color.black;
			break;		
		case Colour.blue:
	        col = new Color32(66,115,166,255);
			break;
		case Colour.green:
        	col = new Color32(115,200,66,255);
			break;
		case Colour.orange:
	        col = new Color32(255,106,  0,255);
			break;
		case Colour.purple:
        	col = new Color32(125, 38,205,255);
			break;
		case Colour.red:
        	col = new Color32(200, 66, 66,255);
			break;
		case Colour.white:
			col = Color.white;
			break;
		case Colour.yellow:
			col = new Color32(255,216,  0,255);
			break;
        }
		
		
		if(darken)col *= Color.gray;
		return col;
	}
	
	public static Color GetColour2(Colour colour,bool darken){
		Color col = Color.white;
        switch (colour) {
			
		case Colour.black:
			col = Color.black;
			break;		
		case Colour.blue:
	        col = Color.blue;
			break;
		case Colour.green:
	        col = Color.green;
			break;
		case Colour.purple:
        	col = Color.magenta;
			break;
		case Colour.red:
        	col = Color.red;
			break;
		case Colour.white:
			col = Color.white;
			break;
		case Colour.yellow:
			col = Color.yellow;
			break;
        }
		
		if(darken)col *= Color.gray;
		return col;
	}
	
	
	/// <summary>
	/// Six uppercase hex digits with no leading #, two per channel; a channel of 255 gives FF.
	/// Alpha is left out.
	/// </summary>
	public static string GetColourHex(Colour colour){
		Color32 col = GetColour(colour);
		return col.r.ToString("X2")+col.g.ToString("X2")+col.b.ToString("X2");
	}
	
	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so this yields one of the first
	/// seven values, red through black.
	/// </summary>
	public static Colour GetColourRandom(){
		return (Colour)Random.Range(0,7);
	}
	
    public static Renderer SetColour(Renderer rend,Colour whichColour){
		return SetColour(rend,GetColour(whichColour,false));
	}
	public static Renderer SetColour(Renderer rend,Color whichColour){
		rend.material.SetColor("_Color", whichColour);
		rend.material.SetColor("_SpecColor", whichColour);
		rend.material.SetColor("_EmissionColor", whichColour);
		rend.material.SetColor("_ReflectColor", whichColour);
		
		return rend;
	}
	
	/// <summary>
	/// Inclusive bounds of the cycle: indexes 0 to 2, which are red, green and blue.
	/// </summary>
	static int[] colourLoopRange = new [] {0,2};
	static int colourLoopIndex = 0;
	
	public static Colour GetCurrentColour(){
		return (Colour)colourLoopIndex;
	}
	
	public static Color CurrentColour(){
		return GetColour((Colour)(colourLoopIndex),false);
	}
	/// <summary>
	/// At index 2 the increment gives 3, which exceeds the upper bound, so the index wraps to 0
	/// (red).
	/// </summary>
	public static Color NextColour(){
		colourLoopIndex++;
		if(colourLoopIndex>colourLoopRange[1])colourLoopIndex=colourLoopRange[0];
		
		return GetColour((Colour)(colourLoopIndex));
	}
}
