using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class GamesImage : System.Object {
	/*
	 * the definition for a GamesImage (that picture of multiplayer that shows up in both Local and 
	 * e-mail) and related methods
	 */

	// where the image comes from
	public string location;

	// where the image is drawn
	public Rect rect;

	// the image currently shown
	public Texture2D texture;

	// whether the GamesImage has been loaded yet
	private bool loaded;

	// the era whose level grid shows the image
	public int world;

	public GamesImage(Rect r, string loc, int world) {
		this.location = loc;
		this.rect = r;
		this.world = world;

		// grab the placeholder image
		this.texture = (Texture2D)Resources.Load("Buttons/plus");

		// grab where the location of the frame so it can be drawn later
		frame_texture = (Texture2D)Resources.Load("Buttons/photo_frame");
		// The frame extends 15% of the width left and 30% wider overall, so it overhangs 15% on
		// each side; vertically it starts 21.5% higher and is 37.5% taller, leaving 16% below. A
		// 100x100 image at (0,0) gets a frame at (-15,-21.5) sized 130x137.5.
		frame_rect = new Rect(r.xMin - r.width * 0.15f,
							   r.yMin - r.height * 0.215f,
							   r.width * 1.3f,
							   r.height * 1.375f);

		// bring the network image, if available
		if (loc != null) {
			// now load the real image
			GameServicesTrain.fetchNewImageGame(loc);
		// if loc is null, then it is clearly loaded
		} else {
			loaded = true;
		}
	}

	// the damn frame
	private Texture2D frame_texture;
	private Rect frame_rect;

	// draws the texture nicely in it's rectangle
	public virtual void  draw (){
		// update to draw when loaded
		if (!this.loaded && GameServicesTrain.isLoadedImageGame(this.location)) {
			// Polled on every draw until the service reports the image ready; loaded then stops
			// further lookups.
			this.texture = GameServicesTrain.getLoadedImageGame(this.location);
			this.loaded = true;
		}

		// The frame is drawn only when an image is, and after it so it sits on top.
		if (this.texture != null) {
			GUI.DrawTexture(this.rect, this.texture , ScaleMode.StretchToFill ,true);
			// the damn photo frame
			GUI.DrawTexture(this.frame_rect, this.frame_texture , ScaleMode.StretchToFill ,true);
		}
	}

	// basically a button for the texture, whether it's active or not
	public virtual bool  button (){
		// The button is drawn first so the picture and frame cover it while it still takes the
		// click.
		bool retVal = GUI.Button (this.rect, "");
		this.draw();
		return retVal;
	}
}
