/*
 * Draws a full-screen store overlay while the static is_enabled flag is set. Start loads the
 * button textures and then calls loadItems, which depends on the loaded background size for the
 * layout. Each product in InAppsTrain.ProductsList gets a button that requests a purchase, plus an
 * icon and a price label. A rewarded-video button grants 50 coins, and a back button clears
 * is_enabled.
 */
using UnityEngine;

[System.Serializable]
public class InAppPayments : MonoBehaviour
{	
	static public bool is_enabled;
	private Texture tex_level_complete;
	private Texture tex_get_free;
	private Texture tex_backbutton;
	private Texture tex_background;
	private GUIStyle butstyle;
	private Rect rect_button_back;

	private Texture[] iconTextures;
	private Rect[] rectItems;

	void Start ()
	{
		butstyle = new GUIStyle (); 
		tex_level_complete = (Texture)Resources.Load ("Buttons/levelbg");
		tex_get_free = (Texture)Resources.Load ("Buttons/get_free");
		tex_backbutton = (Texture)Resources.Load ("Buttons/back");
		tex_background = (Texture)Resources.Load ("Textures/welcome");

		loadItems ();

		float rawWidth = Screen.width * 0.1F;
		float y = Screen.height * 0.05F;

		// Square back button, 10% of screen width, inset by 5% of screen height from the left and
		// bottom edges.
		rect_button_back = new Rect (y, Screen.height - y - rawWidth, rawWidth, rawWidth);
	
	}	

	public void loadItems ()
	{
		// Both arrays share the product index; skipped products keep a default Rect and a null
		// icon.
		iconTextures = new Texture[InAppsTrain.ProductsList.Count];
		rectItems = new Rect[InAppsTrain.ProductsList.Count];
				
		float spaceX = Screen.width * 0.025F;
		int numItemsRow = 3;
		
		// Example on an 800-wide screen: spaceX 20 and width (800-80)/3 = 240; items sit at x 24,
		// 284 and 544 for i = 0, 1 and 2.
		float rawWidth = (Screen.width - spaceX * (numItemsRow + 1)) / numItemsRow;
		float rawHeight = (rawWidth * tex_level_complete.height) / tex_level_complete.width;
		
		for (int i = 0; i < InAppsTrain.ProductsList.Count; i++) {

			if (InAppsTrain.ProductsList [i].name_literal == string.Empty)
				continue;


			rectItems [i] = new Rect ((spaceX + rawWidth) * (i) + rawWidth * 0.1F, Screen.height * 0.35F - rawHeight / 2, rawWidth, rawHeight);

			iconTextures [i] = (Texture)Resources.Load ("Textures/" + InAppsTrain.ProductsList[i].icon);
		}
	}

	void OnGUI ()
	{
		// Depth 100 orders this overlay against other OnGUI scripts.
		GUI.depth = 100;

		if (is_enabled) {	
			// The welcome texture is drawn black at 70% alpha to dim whatever is behind.
			GUI.color = new Color (0, 0, 0, 0.7F);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), tex_background, ScaleMode.StretchToFill);
			GUI.color = Color.white;
			butstyle.normal.background = (Texture2D)tex_level_complete;
			
			for (int i = 0; i < InAppsTrain.ProductsList.Count; i++) {
				if (InAppsTrain.ProductsList [i].name_literal == string.Empty)
					continue;
				
				if (GUI.Button (rectItems [i], string.Empty, butstyle)) {

					Debug.Log ("Number of products: " + InAppsTrain.ProductsList.Count);
					Debug.Log ("Selected product: " + InAppsTrain.ProductsList[i].name_id);
					Debug.Log ("InAppsTrain.GetInstance() is null? " + (InAppBase.GetInstance()==null).ToString());
					
					InAppBase.GetInstance().RequestPurchase(InAppsTrain.ProductsList[i].name_id);
				}
				
				if (iconTextures [i]!=null){
					// Square icon at 70% of the button height, centred horizontally and 10% down
					// from the top.
					Rect iconRect = new Rect(rectItems[i].x + rectItems[i].width/2 - rectItems[i].height*0.35F,
					                         rectItems[i].y + rectItems[i].height*0.1F,
					                         rectItems[i].height*0.7F,
					                         rectItems[i].height*0.7F);
					
					GUI.DrawTexture (iconRect, iconTextures [i], ScaleMode.StretchToFill);
				}
				
				
				
				MainMenu.showLabel (rectItems[i].x, rectItems[i].yMax + rectItems[i].height*0, rectItems[i].width,  rectItems[i].height * 0.2F, 28,
				                    InAppsTrain.ProductsList [i].price);
			}
			
			GUI.enabled = true;

			butstyle.normal.background = (Texture2D)tex_get_free;
			
			// The button looks disabled when no video is ready, and availability is checked again
			// on click.
			if (!AdVideoManager.isAwardedVideoAvailable("video_coins"))
				GUI.enabled = false;

			if (GUI.Button (new Rect (Screen.width * ((1- 0.4F)/2), Screen.height * 0.62F, Screen.width * 0.4F, Screen.width * 0.4F * tex_get_free.height/tex_get_free.width), string.Empty, butstyle)
			    && AdVideoManager.isAwardedVideoAvailable("video_coins")) {
				
				AdVideoManager.ShowAwardedVideo("video_coins",new AdVideoManager.OnVideoViewed(delegate(string name, int num) {
					// The reward is granted only from the viewed-video callback.
					LevelSelection.coins_manager.AwardPoints(50);
				}));

			}

			
			GUI.enabled = true;

			MainMenu.showLabel (Screen.width * ((1- 0.4F)/2), Screen.height * 0.63F, Screen.width * 0.35F, Screen.width * 0.35F * tex_get_free.height/tex_get_free.width, 40, LocaleManager.getLiteral ("VIDEO") + " x50");
			
			butstyle.normal.background = (Texture2D)tex_backbutton;

			if (GUI.Button (rect_button_back, string.Empty, butstyle))
				is_enabled = false;

		}
	}
}
