using UnityEngine;

public class MenuController : DefaultGUIController {
	// Use this for initialization
	public override void CustomStart() {
	
	}
	
	// Update is called once per frame
	public override void CustomUpdate() {
	
	}
	
	// Clicking on one of the menu buttons listed on DefaultGUIController.cs
	public override void OnClickListener(string gameobj, string element, int index)
	{
		// Only the object and element names are logged, joined by "!"; index is ignored, so clicks
		// on different items of one element log identical lines.
		Debug.Log(gameobj + "!" + element);
	}
	
	// Clicking on the additional button you can create a control for yourself.
	public override void OnAuxClickListener(string gameobj, string element)
	{
		
	}
	
}
