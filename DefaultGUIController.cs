/*
 * Abstract receiver for DefaultGUI events. Unity's Start and Update forward to CustomStart and
 * CustomUpdate, and findGUIObject finds an element by scene object name.
 */
using UnityEngine ;

public abstract class DefaultGUIController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		CustomStart() ;
	}
	
	// Update is called once per frame
	void Update () {
		CustomUpdate() ;
	}

	public DefaultGUI.GUIObject findGUIObject(string gameobj, string element) {

		GameObject go = GameObject.Find(gameobj) ;
		if (go == null) {
			
			return null ;
		}

		// Returns null when the named object has no DefaultGUI.
		DefaultGUI gui = (DefaultGUI) go.GetComponent("DefaultGUI") ;
		if (gui == null) {

			return null ;
		}

		return gui.FindElement(element) ;
	}

	public abstract void CustomStart() ;
	public abstract void CustomUpdate() ;

	public abstract void OnClickListener(string gameobj, string element, int index) ;

	public abstract void OnAuxClickListener(string gameobj, string element) ;

}
