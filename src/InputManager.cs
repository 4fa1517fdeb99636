/*
 * Folds the keyboard arrows, left stick, right stick and D-pad into one digital value per axis
 * (-1, 0 or 1), and reports presses and releases by comparing the current value with the previous
 * one. Horizontal and Vertical copy current into last and then read the devices. Left, Right, Up,
 * Down and the Off checks only read that stored state. So each axis should be read once per frame
 * before its edge checks; a second read in the same frame makes last equal current and hides the
 * edge. The button helpers wrap key codes and joystick button names from the input settings.
 */
using UnityEngine;

public class InputManager
{
	enum ZoneRange
	{
		Left,
		Centre,
		Right,
	};

	static float deadZone = 0.2f;
	static float currentHorizontal = 0f;
	public static float lastHorizontal = 0f;
	static float currentVertical = 0f;
	public static float lastVertical = 0f;

	/// <summary>
	/// Left means at or below -0.2, Right at or above 0.2, and Centre anything in between, ends
	/// included. At exactly ±0.2 a value counts as both an edge zone and Centre. Vertical uses Left
	/// for down and Right for up.
	/// </summary>
	static bool ZoneCheck(ZoneRange inRange, float value)
	{
		switch(inRange)
		{
			case ZoneRange.Left:
			if (value <= -deadZone)
				return true;
			break;
			case ZoneRange.Centre:
			if (value >= -deadZone && value <= deadZone)
				return true;
			break;
			case ZoneRange.Right:
			if (value >= deadZone)
				return true;
			break;
		}	
		return false;
	}

	public static bool Left()
	{
		// True only on the read where the value went from 0 to -1. A direct switch from 1 to -1 is
		// not reported, because last was not 0.
		if(lastHorizontal==0 && currentHorizontal<0)
			return true;
		return false;
	}

	public static bool Right()
	{
		if(lastHorizontal==0 && currentHorizontal>0)
			return true;
		return false;
	}

	public static float Horizontal()
	{
		lastHorizontal = currentHorizontal;

				
		// Left is tested first, so holding both directions gives -1. Example: stick at -0.5 passes
		// the Left zone and sets -1.
		if(Input.GetKey(KeyCode.LeftArrow) ||
			ZoneCheck(ZoneRange.Left, Input.GetAxis("Horizontal")) || 
			ZoneCheck(ZoneRange.Left, Input.GetAxis("HorizontalThumbstickR")) ||
			Input.GetAxis("HorizontalDPad")<0)
		{
			currentHorizontal = -1f;
		}
		else if(Input.GetKey(KeyCode.RightArrow) || 
			ZoneCheck(ZoneRange.Right, Input.GetAxis("Horizontal")) || 
			ZoneCheck(ZoneRange.Right, Input.GetAxis("HorizontalThumbstickR")) ||
			Input.GetAxis("HorizontalDPad")>0)
		{
			currentHorizontal = 1f;
		}
		else if(Input.GetKeyUp(KeyCode.LeftArrow) || 
			Input.GetKeyUp(KeyCode.RightArrow) ||
			(currentHorizontal!=0 &&
			ZoneCheck(ZoneRange.Centre, Input.GetAxis("Horizontal")) && 
			ZoneCheck(ZoneRange.Centre, Input.GetAxis("HorizontalThumbstickR")) &&
			Input.GetAxis("HorizontalDPad")==0))
		{
			// Resets to 0 when an arrow key was released this frame, or when every analog input is
			// back in the centre and the D-pad reads 0. If no branch matches, the previous value
			// is kept.
			currentHorizontal = 0f;
		}
				
		return currentHorizontal;
	}

	public static bool HorizontalOff()
	{
		// True only on the read where the axis returned to 0 from either direction.
		if(currentHorizontal==0 && lastHorizontal!=0)
			return true;
		return false;	
	}

	public static bool Down()
	{
		if(lastVertical==0 && currentVertical<0)
			return true;
		return false;
	}

	public static bool Up()
	{
		if(lastVertical==0 && currentVertical>0)
			return true;
		return false;
	}
	
	public static float Vertical()
	{
		lastVertical = currentVertical;

		// Down is tested first, so holding both directions gives -1.
		if(Input.GetKey(KeyCode.DownArrow) || 
			ZoneCheck(ZoneRange.Left, Input.GetAxis("Vertical")) ||
			ZoneCheck(ZoneRange.Left, Input.GetAxis("VerticalThumbstickR")) ||
			Input.GetAxis("VerticalDPad")<0)
		{
			currentVertical = -1f;
		}
		else if(Input.GetKey(KeyCode.UpArrow) || 
			ZoneCheck(ZoneRange.Right, Input.GetAxis("Vertical")) ||
			ZoneCheck(ZoneRange.Right, Input.GetAxis("VerticalThumbstickR")) ||
			Input.GetAxis("VerticalDPad")>0)
		{
			currentVertical = 1f;
		}
		else if(Input.GetKeyUp(KeyCode.DownArrow) || 
			Input.GetKeyUp(KeyCode.UpArrow) ||
			(currentVertical!=0 &&
			ZoneCheck(ZoneRange.Centre, Input.GetAxis("Vertical")) &&
			ZoneCheck(ZoneRange.Centre, Input.GetAxis("VerticalThumbstickR")) &&
			Input.GetAxis("VerticalDPad")==0))
		{
			currentVertical = 0f;
		}
		
		return currentVertical;
	}

	public static bool VerticalOff()
	{
		if(currentVertical==0 && lastVertical!=0)
			return true;
		return false;	
	}

	public static bool ButtonsDown()
	{	
		// True only on the frame a button is pressed. Buttons below stays true while any of them
		// is held.
		if( Input.GetKeyDown(KeyCode.Return) ||
			Input.GetKeyDown(KeyCode.Space) ||
			Input.GetButtonDown("JoystickButton0") ||
			Input.GetButtonDown("JoystickButton1") ||
			Input.GetButtonDown("JoystickButton2") ||
			Input.GetButtonDown("JoystickButton3") )
			return true;
		return false;
	}

	public static bool Buttons()
	{	
		if( Input.GetKey(KeyCode.Return) ||
			Input.GetKey(KeyCode.Space) ||
			Input.GetButton("JoystickButton0") ||
			Input.GetButton("JoystickButton1") ||
			Input.GetButton("JoystickButton2") ||
			Input.GetButton("JoystickButton3") )
			return true;
		return false;
	}


	public static bool ButtonADown()
	{
		if(Input.GetButtonDown("JoystickButton0"))
			return true;
		return false;
	}

	public static bool ButtonBDown()
	{
		if(Input.GetButtonDown("JoystickButton1"))
			return true;
		return false;
	}

	public static bool ButtonXDown()
	{
		if(Input.GetButtonDown("JoystickButton2"))
			return true;
		return false;
	}

	public static bool ButtonYDown()
	{
		if(Input.GetButtonDown("JoystickButton3"))
			return true;
		return false;
	}

	public static bool ButtonShoulderLDown()
	{
		if(Input.GetButtonDown("JoystickButton4"))
			return true;
		return false;
	}

	public static bool ButtonShoulderRDown()
	{
		if(Input.GetButtonDown("JoystickButton5"))
			return true;
		return false;
	}
}
