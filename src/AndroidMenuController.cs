/*
 * Routes InControl gamepad input to the screens of a MenuScript. The constructor fills a
 * controller list, copied from Global.inputDevices when Global.playNewMap is set and empty
 * otherwise. It also subscribes to device attach, detach and active-device events so the list
 * stays current. Devices join only if they report a RightBumper control, except on menu index 2,
 * where any non-null active device is added. Tick must be called every frame. It branches on
 * menuScript.MenuIndex and passes each listed device's sticks and buttons, with its list position
 * as a player index, to the matching MenuScript tick method.
 */
using UnityEngine;
using InControl;
using System.Collections.Generic;

public class AndroidMenuController
{
	MenuScript menuScript;

	List<InputDevice> controllers;
	public List<InputDevice> Controllers{
		get{
			return controllers;
		}
	}

	public AndroidMenuController(MenuScript menuScript){
		this.menuScript = menuScript;
		controllers = Global.playNewMap ? new List<InputDevice>(Global.inputDevices) : new List<InputDevice>();
		InputManager.OnDeviceDetached+=InputManager_OnDeviceDetached;
		InputManager.OnActiveDeviceChanged+=InputManager_OnActiveDeviceChanged;
		InputManager.OnDeviceAttached+=InputManager_OnDeviceAttached;
	}


	void InputManager_OnDeviceAttached(InputDevice obj)
	{
		if(!controllers.Contains(obj))
		{
		 if(obj.HasControl(InputControlType.RightBumper)){
		 controllers.Add(obj);
			}
		}
	}

	
	void InputManager_OnActiveDeviceChanged(InputDevice obj)
	{
		if(!controllers.Contains(obj))
		{
		if(InputManager.ActiveDevice.HasControl(InputControlType.RightBumper)){
		controllers.Add(obj);
			}
		}
	}
	

	void InputManager_OnDeviceDetached(InputDevice obj)
	{
		if(controllers.Contains(obj))
		{
		controllers.Remove(obj);
		}
	}
	public void Tick(){
		// Picks up the active device every frame even if no event added it, under the same
		// RightBumper rule.
		if(!controllers.Contains(InputManager.ActiveDevice))
		{
			if(InputManager.ActiveDevice.HasControl(InputControlType.RightBumper)){
				controllers.Add(InputManager.ActiveDevice);
			}
		}
		// An Action2 release on the active device calls Back before the per-screen dispatch,
		// whatever screen is showing.
		if(InputManager.ActiveDevice.Action2.WasReleased){
			menuScript.Back();
		}

		if(menuScript.MenuIndex == 0){ //title Screen
			menuScript.TitleScreenTick(InputManager.ActiveDevice.Action4);
		}else if (menuScript.MenuIndex == 1){
			foreach(InputDevice a in controllers)
			{
				// The device's position in the list is its player index, so a detached device
				// moves every later player down by one.
				menuScript.StartScreenTick(a.LeftStickY,a.Action1,a,controllers.IndexOf(a));
			}
			
			
		}else if (menuScript.MenuIndex ==2)
		{
			if(!controllers.Contains(InputManager.ActiveDevice))
			{
				if(InputManager.ActiveDevice!=null)
				{
					controllers.Add(InputManager.ActiveDevice);
				}
			}
			
			{
				foreach(InputDevice a in controllers){
					menuScript.CharacterSelectionRosterTick(a,controllers.IndexOf(a),a.Action1.IsPressed,a.Action2,a.Action4);
				}



			}
		}else if(menuScript.MenuIndex == 3) //map screen
		{
			foreach(InputDevice a in controllers){
				menuScript.MapScreenTick(a.LeftStickX,a.Action1,a.Action4,controllers.IndexOf(a));
			}
		}else if(menuScript.MenuIndex == 20) //credits screen
		{
			
			foreach(InputDevice a in controllers){
				menuScript.CreditsTick(a.Action2);
			}
		}else if(menuScript.MenuIndex == 40)  //options
		{
			foreach(InputDevice a in controllers){
				menuScript.OptionsTick(a.Action2, a.Action1, a.LeftStickY,a.LeftStickX,controllers.IndexOf(a));
			}
		}else if(menuScript.MenuIndex == 101) // game options
		{
			foreach(InputDevice a in controllers){
				menuScript.GameOptionsTick(a.Action2, a.Action1,a.Action4, a.LeftStickY,a.LeftStickX, controllers.IndexOf(a));
			}
		}else if(menuScript.MenuIndex == 102) //game mode options
		{
			foreach(InputDevice a in controllers){
				menuScript.GameModeOptionsTick(a.Action2, a.Action4, a.LeftStickY,a.LeftStickX, controllers.IndexOf(a));
			}
			
		}


	}





}
