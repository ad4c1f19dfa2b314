/*
 * Lays out and draws a list of immediate-mode GUI elements, scaled from a 960-unit-wide design to
 * the screen area above a banner ad. Start, and any change in banner height, run Recalculate. It
 * sets the shared scale factors and gives each GUIObject a pixel rect relative to a named parent.
 * OnGUI then draws the objects in list order and wraps those after a scroll box in its scroll
 * view. Update drives drag scrolling and aux clicks, and presses are reported to a
 * DefaultGUIController by this object's name and the element name.
 */
using System.Collections.Generic ;
using UnityEngine ;

public class DefaultGUI : MonoBehaviour {

	/// <summary>
	/// Array repeats one label array_num times, which differs from the isArray flag that tiles
	/// array_data entries in a grid.
	/// </summary>
	[System.Serializable]
		public enum GUIObjectType {
			Box,
			Label,
			Button,
			VerticalScrollBox,
			Array
		}

		/// <summary>
		/// Per-cell settings for an isArray object. A null texture or text falls back to the owning
		/// object's value, while visible and enabled apply only to that cell.
		/// </summary>
		[System.Serializable]
		public class GUIObjectData {
			public Texture2D tex ;
			public Texture2D tex_pressed ;
			public string text ;
			public bool visible = true ;
			public bool enabled = true ;
		}

		/// <summary>
		/// One element's inspector settings plus its runtime rect, style and animation state.
		/// Offsets and sizes are in design units and become pixels in recalculate.
		/// </summary>
		[System.Serializable]
		public class GUIObject {

			public string name ;
			public int move_up ;
			public int move_down ;
			public bool duplicate ;

			public string parent ;
			public Texture2D tex ;
			public Texture2D tex_pressed ;
			public int offx ;
			public int offy ;
			public int width ;
			public int height ;
			public bool visible = true ;
			public bool enabled = true ;
			public float percentWidth = 1.0f ;
			public float percentHeight = 1.0f ;
			/// <summary>
			/// 1 selects tex as the background, and any other value selects tex_pressed.
			/// </summary>
			private int current_tex = 1 ;

			// Type and Scroll box options
			public GUIObjectType type ;
			public RectOffset scrollbox_padding ;
			public int scrollbox_height ;
			public string scrollbox_parent ;

			public bool clickable ;

			// Text options
			public TextAnchor anchor ;
			private GUIStyle style ;
			public int fontSize ;
			public Font font ;
			public TextAnchor text_anchor ;
			public Color text_color ;
			public bool text_shadow ;

			public string text ;
			public RectOffset text_padding ;

			public int array_num ;
			public int array_offx ;
			public int array_offy ;

			public bool featured ;
			public bool isScrollable ;

			public bool isArray ;
			public int array_cols ;
			public List<GUIObjectData> array_data ;

			private Vector2 scrollPositionY ;

			private DefaultGUIController gui_controller ;
			private string game_object_name ;


			private Rect rect ;
			private Rect scroll_rect;

			/// <summary>
			/// scrollStart holds the mouse y minus the scroll offset at the press, so the offset
			/// follows the pointer, and scroll_speed keeps momentum after release.
			/// </summary>
			private bool scrolling = false ;
			private float scrollStart ;
			private float scroll_speed ;

			private float scale = 1.0f ;
			private float scale_final = 1.0f ;
			private bool growing = false ;
			private float grow_time_start ;
			private float grow_time_total ;

			public bool moving = true ;
			private float move_start_x ;
			private float move_start_y ;
			private float move_dest_x ;
			private float move_dest_y ;
			private float move_time_total ;
			private float move_time_start ;

			private float alpha = 1.0f ;
			private bool fading = false ;
			private float fade_time_start ;
			private float fade_time_total ;

			private float fade_delay ;

			private bool draw_in_color = false ;
			private Color col ;

			public GUIObject() {

				style = new GUIStyle() ;
				name = string.Empty ;
				scrollPositionY = new Vector2() ;
			}

			/// <summary>
			/// The copy gets a fresh GUIStyle and a zeroed rect, so recalculate must run on it
			/// before it is drawn.
			/// </summary>
			public GUIObject clone() {

				return new GUIObject() {
					name = this.name,
					move_up = this.move_up,
					move_down = this.move_down,
					duplicate = this.duplicate,
					visible = this.visible,
					enabled = this.enabled,
					parent = this.parent,
					tex = this.tex,
					tex_pressed = this.tex_pressed,
					offx = this.offx,
					offy = this.offy,
					width = this.width,
					height = this.height,
					percentWidth = this.percentWidth,
					percentHeight = this.percentHeight,
					type = this.type,
					scrollbox_padding = this.scrollbox_padding,
					scrollbox_height = this.scrollbox_height,
					scrollbox_parent = this.scrollbox_parent,
					clickable = this.clickable,
					anchor = this.anchor,
					fontSize = this.fontSize,
					font = this.font,
					text_anchor = this.text_anchor,
					text_color = this.text_color,
					text_shadow = this.text_shadow,
					text = this.text,
					text_padding = this.text_padding,
					array_num = this.array_num,
					array_offx = this.array_offx,
					array_offy = this.array_offy,
					featured = this.featured,
					isScrollable = this.isScrollable,
				} ;
			}

			/// <summary>
			/// The target is the rect's center, so moveTo(500, 300, 1) on a 100x40 rect ends with
			/// its top-left at (450, 280), interpolated linearly by draw.
			/// </summary>
			public void moveTo(float dx, float dy, float time) {
				move_time_start = Time.realtimeSinceStartup ;
				move_time_total = time ;
				move_start_x = rect.x ;
				move_start_y = rect.y ;
				move_dest_x = dx - rect.width / 2 ;
				move_dest_y = dy - rect.height / 2 ;
				moving = true ;
			}

			/// <summary>
			/// Scale restarts at 1 and runs linearly to dest_scale, so Grow(2, 0.5) gives 1.5 after
			/// 0.25 s.
			/// </summary>
			public void Grow(float dest_scale, float time) {
				
				scale = 1.0f ;
				scale_final = dest_scale ;
				growing = true ;
				grow_time_start = Time.realtimeSinceStartup ;
				grow_time_total = time ;
			}

			public void Fade(float time) {
				Fade (time, 0.0f) ;
			}
			
			/// <summary>
			/// Shows the object at full alpha; after delay seconds, alpha falls linearly to 0 over
			/// time seconds.
			/// </summary>
			public void Fade(float time, float delay) {

				fade_delay = delay ;
				alpha = 1.0f  ;
				fading = true ;
				fade_time_start = Time.realtimeSinceStartup ;
				fade_time_total = time ;
				visible = true ;
			}

			public void setGUIController(string go_name, DefaultGUIController cont) {

				game_object_name = go_name ;
				gui_controller = cont ;
			}

			public void setRectHeight(float h) {
				rect.height = h ;
			}

			/// <summary>
			/// Keeps the bottom edge fixed, so a rect at y 100 with height 50 set to 80 moves to y
			/// 70.
			/// </summary>
			public void setRectHeightBottom(float h) {
				rect.y = rect.yMax - h ;
				rect.height = h ;
			}

			public Rect getRect() {
				return rect ;
			}

			public void setTexture(int n) {
				current_tex = n ;
				if (n == 1) {
					style.normal.background = tex ;
				} else {
					style.normal.background = tex_pressed ;
				}
			}

			/// <summary>
			/// Replaces whichever texture slot is currently selected and shows it.
			/// </summary>
			public void setTexture(Texture2D t) {

				if (current_tex == 1) {
					tex = t ;
					style.normal.background = tex ;
				} else {
					tex_pressed = t ;
					style.normal.background = tex_pressed ;
				}
			}

			public void setPosition(float screen_x, float screen_y) {

				rect.x = screen_x - rect.width / 2 ;
				rect.y = screen_y - rect.height / 2 ;
			}

			/// <summary>
			/// Once this is set, draw always takes the drawColor path, because draw_in_color is
			/// never cleared.
			/// </summary>
			public void setColor(Color c) {
				col = c ;
				draw_in_color = true ;
			}

			/// <summary>
			/// Draws a plain tinted label and restores GUI.color so later objects are untinted. No
			/// animation, enabled state or type-specific drawing applies here.
			/// </summary>
			public void drawColor() {
				Color prev_c = GUI.color ;
				GUI.color = col ;
				GUI.Label(rect, text, style) ;
				GUI.color = prev_c ;
			}

			// Draw texture in position
			public void draw() {

				if (!visible) {
					return ;
				}

				if (draw_in_color) {
					drawColor() ;
					return ;
				}

				// GUI.enabled stays set after this object, so every object sets it for itself.
				GUI.enabled = enabled ;

				// moving, growing and featured are exclusive, so a pending move postpones a grow
				// or a pulse.
				if (moving) {
					float currently = Time.realtimeSinceStartup - move_time_start ;
					float tdelta = currently / move_time_total ;
					if (tdelta >= 1.0f) {
						moving = false ;
					} else {
						rect.x = move_start_x + (move_dest_x - move_start_x) * tdelta ;
						rect.y = move_start_y + (move_dest_y - move_start_y) * tdelta ;
					}
				} else if (growing) {
					scale = 1.0f + (scale_final -1.0f) * (Time.realtimeSinceStartup - grow_time_start) / grow_time_total ;
					if (Time.realtimeSinceStartup - grow_time_start >= grow_time_total) {
						scale = scale_final ;
						growing = false ;
					}

					// Translating the center to the origin, scaling, and translating back makes
					// the element grow in place.
					float rx = (rect.xMax + rect.xMin) / 2.0f ;
					float ry = (rect.yMax + rect.yMin) / 2.0f ;

					Matrix4x4 newmatrix = Matrix4x4.TRS (new Vector3 (rx, ry, 0), Quaternion.identity, Vector3.one) * 
						                  Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, Vector3.one * scale) * 
						                  Matrix4x4.TRS (new Vector3 (-rx, -ry, 0), Quaternion.identity, Vector3.one);
					GUI.matrix = newmatrix ;
				} else if (featured) {

					float rx = (rect.xMax + rect.xMin) / 2.0f ;
					float ry = (rect.yMax + rect.yMin) / 2.0f ;
					// Width and height swing in opposite directions by up to 5%, driven by game
					// time.
					float scale_anim = 0.05f * Mathf.Cos(Time.time * 4) ;

					Matrix4x4 newmatrix = Matrix4x4.TRS (new Vector3 (rx, ry, 0), Quaternion.identity, Vector3.one) * 
						Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3(1 + scale_anim, 1 - scale_anim, 1)) * 
							Matrix4x4.TRS (new Vector3 (-rx, -ry, 0), Quaternion.identity, Vector3.one);
					GUI.matrix = newmatrix ;
				}

				Color c = GUI.color ;
				// Alpha is forced to 1 unless a fade is running.
				c.a = 1.0f ;

				if (fading) {

					if (Time.realtimeSinceStartup - fade_time_start < fade_delay) {

					} else {

						// The first frame past the delay restarts the fade clock, so the fade
						// lasts its full time. With Fade(2, 1), nothing changes for 1 s, then
						// alpha is 0.75 half a second later.
						if (fade_delay > 0) {
							fade_time_start = Time.realtimeSinceStartup ;
							fade_delay = 0 ;
						}

						alpha = 1.0f - (Time.realtimeSinceStartup - fade_time_start) / fade_time_total ;
						// The matrix is reset here because the return skips the reset at the end.
						if (alpha < 0) {
							alpha = 0 ;
							visible = false ;
							fading = false ;
							GUI.matrix = Matrix4x4.identity ;
							return ;
						}
						c.a = alpha ;
					}
				}
				GUI.color = c ;
				
				if (isArray) {
					float originalx = rect.x ;
					float originaly = rect.y ;
					// Cells fill rows of array_cols, so with 3 columns item 5 sits at row 1,
					// column 2.
					for (int i = 0 ; i < array_data.Count ; i++) {

						int row = i / array_cols ;
						int col = i % array_cols ;
						rect.x = originalx + col * array_offx * xp ;
						rect.y = originaly + row * array_offy * yp ;
						actualDraw (i) ;
					}
					// Restoring the base position keeps later layout and hit tests on the first
					// cell's rect.
					rect.x = originalx ;
					rect.y = originaly ;
				} else {
					actualDraw (text, 0) ;
				}

				// Resets the scaling matrix so it cannot affect the next object.
				GUI.matrix = Matrix4x4.identity ;

			}

			/// <summary>
			/// Draws one cell with its own visibility, enabled flag and texture, then restores
			/// GUI.enabled.
			/// </summary>
			private void actualDraw(int index) {

				if (!array_data[index].visible) {
					return ;
				}

				bool prev_enabled = GUI.enabled ;
				GUI.enabled = array_data[index].enabled ;

				Texture2D usetex ;
				if (current_tex == 1) {
					usetex = array_data[index].tex ;
					if (usetex == null) {
						usetex = tex ;
					}
				} else {
					usetex = array_data[index].tex_pressed ;
					if (usetex == null) {
						usetex = tex_pressed ;
					}
				}
				style.normal.background = usetex ;
				
				actualDraw(array_data[index].text == null ? text : array_data[index].text, index) ;
				GUI.enabled = prev_enabled ;

			}


			private void actualDraw(string text, int index) {
				switch (type) {
				case GUIObjectType.Button:
					// index is 0 for non-array objects, and the cell index otherwise.
					if (GUI.Button (rect, text, style)) {
						if (gui_controller != null) {
							gui_controller.OnClickListener (game_object_name, name, index);
						}
					}
					break ;
				case GUIObjectType.Label:

					if (text_shadow) {
						// The black shadow copy is offset 3 design units right and down and drawn
						// first, so the text covers it.
						float delta = DefaultGUI.xp * 3.0f ;
						rect.x += delta ;
						rect.y += delta ;
						style.normal.textColor = Color.black ;
						GUI.Label (rect, text, style) ;
						style.normal.textColor = text_color ;
						rect.x -= delta ;
						rect.y -= delta ;
					}

					GUI.Label (rect, text, style) ;
					break ;

				case GUIObjectType.Box:
					GUI.Label (rect, text, style) ;
					break ;

				case GUIObjectType.VerticalScrollBox:
					// The scroll view is left open here; DrawBody ends it.
					scrollPositionY = GUI.BeginScrollView(rect, scrollPositionY, scroll_rect, false, false);
					break ;

				case GUIObjectType.Array:
					
					float originalx = rect.x ;
					float originaly = rect.y ;
					// Each repeat steps array_offx and array_offy design units.
					for (int i = 0 ; i < array_num ; i++) {
						rect.x = originalx + i * array_offx * xp ;
						rect.y = originaly + i * array_offy * yp ;
						GUI.Label (rect, text, style) ;
					}
					rect.x = originalx ;
					rect.y = originaly ;
					break ;

				}
			}

			public void customUpdate() {

				// Screen y is flipped because Input measures from the bottom of the screen, while
				// GUI rects measure from the top.
				if (type == DefaultGUI.GUIObjectType.VerticalScrollBox && isScrollable) {
					if (Input.GetMouseButtonDown (0)) {
						if (Input.mousePosition.x > rect.x) {
							if (Input.mousePosition.x < (rect.x + rect.width)) {
								if ((Screen.height - Input.mousePosition.y) > rect.y) {
									if ((Screen.height - Input.mousePosition.y) < (rect.y + rect.height)) {
										scrolling = true ;
										scrollStart = Input.mousePosition.y - scrollPositionY.y ;
									}
								}
							}
						}
					}
				
					if (scrolling) {
						if (Input.GetMouseButton (0)) {
							float prevy = scrollPositionY.y ;
							scrollPositionY.y = Input.mousePosition.y - scrollStart ;
							scroll_speed = (scrollPositionY.y - prevy) / Time.deltaTime ;
						} else {
							scrolling = false ;
						}

					} else {
						// After release, the speed decays 10% per frame until it is under 0.01.
						if (Mathf.Abs(scroll_speed) > 0.01) {
							scroll_speed *= 0.9f ;
							scrollPositionY.y += scroll_speed * Time.deltaTime ;
						} else {
							scroll_speed = 0 ;
						}
					}
				}
			
				// Aux clicks work for any clickable type, independently of GUI.Button, and are
				// tested against the unscaled rect.
				if (clickable && Input.GetMouseButtonDown(0)) {
					if (Input.mousePosition.x > rect.x) {
						if (Input.mousePosition.x < (rect.x + rect.width)) {
							if ((Screen.height - Input.mousePosition.y) > rect.y) {
								if ((Screen.height - Input.mousePosition.y) < (rect.y + rect.height)) {
									if (gui_controller != null) {
										gui_controller.OnAuxClickListener(game_object_name, name) ;
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// parent_rect must already be computed, so parents have to come before their children
			/// in scene_objects.
			/// </summary>
			public void recalculate(Rect parent_rect) {

				if (tex != null) {
					// A textured object takes its size from the texture times the percentages, and
					// a zero percentage counts as 100%.
					if (percentWidth == 0) {
						percentWidth = 1.0f ;
					}

					if (percentHeight == 0) {
						percentHeight = 1.0f ;
					}

					width = (int) (tex.width * percentWidth) ;
					height = (int) (tex.height * percentHeight) ;
				}

				if (type == GUIObjectType.VerticalScrollBox) {

					// Scroll boxes ignore anchor and parent: they fill the area above the banner
					// minus the padding, and their content height is scrollbox_height design
					// units.
					rect = new Rect(scrollbox_padding.left * xp, scrollbox_padding.top * yp, 
						Screen.width - scrollbox_padding.left * xp - scrollbox_padding.right * xp,
						screen_height - scrollbox_padding.top * yp - scrollbox_padding.bottom * yp) ;

					width = (int) (rect.width / xp) ;
					height = (int) (rect.height / yp) ;
					
					scroll_rect = new Rect(0, 0, rect.width, scrollbox_height * yp); 
				} else {

					rect = getRectSize(anchor, offx * xp, offy * yp, width * xp, height * yp, parent_rect) ;
				}

				// Font size and text padding scale with the screen in the same way positions do.
				style.fontSize = (int) (fontSize * xp) ;
				style.font = font ;
				style.normal.textColor = text_color ;

				setTexture(current_tex) ;

				if (tex_pressed != null) {
					style.active.background = tex_pressed ;
				}

				style.alignment = text_anchor ;
				style.padding = new RectOffset((int)(text_padding.left * xp), (int)(text_padding.right * xp), 
					                          (int)(text_padding.top * yp), (int)(text_padding.bottom * yp)) ;

				// Text wraps only on untextured objects.
				if (tex == null) {
					style.wordWrap = true ;
				} else {
					style.wordWrap = false ;
				}
			}

			public void setTextColor(Color c) {
				text_color = c ;
				style.normal.textColor = text_color ;
			}

			public void setFontSize(int s) {
				fontSize = s ;
				style.fontSize = (int)(fontSize * xp) ;
			}

			/// <summary>
			/// Upper anchors use y = yMax - h - offsety, Lower anchors use yMin + offsety, and
			/// Right anchors use xMax - w - offsetx. MiddleCenter in (0,0,1920,1080) with a 200x100
			/// size and no offset gives (860, 490).
			/// </summary>
			public static Rect getRectSize(TextAnchor anchor, float offsetx, float offsety, float w, float h, Rect parent_rect) {

				float x = 0 ;
				float y = 0 ;

				switch (anchor) {
				case TextAnchor.UpperCenter:
					x = DefaultGUI.getCenteredCoord(parent_rect.xMin, parent_rect.width, w, offsetx) ;
					y = DefaultGUI.getRightCoord(parent_rect.yMax, h, offsety) ; 
					break ;
				case TextAnchor.UpperLeft:
					x = DefaultGUI.getLeftCoord(parent_rect.xMin, offsetx) ;
					y = DefaultGUI.getRightCoord(parent_rect.yMax, h, offsety) ; 
					break ;
				case TextAnchor.UpperRight:
					x = DefaultGUI.getRightCoord(parent_rect.xMax, w, offsetx) ;
					y = DefaultGUI.getRightCoord(parent_rect.yMax, h, offsety) ; 
					break ;

				case TextAnchor.MiddleCenter:
					x = DefaultGUI.getCenteredCoord(parent_rect.xMin, parent_rect.width, w, offsetx) ;
					y = DefaultGUI.getCenteredCoord(parent_rect.yMin, parent_rect.height, h, offsety) ;
					break ;
				case TextAnchor.MiddleLeft:
					x = DefaultGUI.getLeftCoord(parent_rect.xMin, offsetx) ;
					y = DefaultGUI.getCenteredCoord(parent_rect.yMin, parent_rect.height, h, offsety) ;
					break ;
				case TextAnchor.MiddleRight:
					x = DefaultGUI.getRightCoord(parent_rect.xMax, w, offsetx) ;
					y = DefaultGUI.getCenteredCoord(parent_rect.yMin, parent_rect.height, h, offsety) ;
					break ;

				case TextAnchor.LowerCenter:
					x = DefaultGUI.getCenteredCoord(parent_rect.xMin, parent_rect.width, w, offsetx) ;
					y = DefaultGUI.getLeftCoord(parent_rect.yMin, offsety) ;
					break ;
				case TextAnchor.LowerLeft:
					x = DefaultGUI.getLeftCoord(parent_rect.xMin, offsetx) ;
					y = DefaultGUI.getLeftCoord(parent_rect.yMin, offsety) ; 
					break ;
				case TextAnchor.LowerRight:
					x = DefaultGUI.getRightCoord(parent_rect.xMax, w, offsetx) ;
					y = DefaultGUI.getLeftCoord(parent_rect.yMin, offsety) ;
					break ;
				}

				return new Rect(x, y, w, h) ;
			}
			
		}

		/// <summary>
		/// Design width; offsets, sizes and font sizes are multiplied by xp or yp.
		/// </summary>
		public int base_width = 960 ;

		public static float screen_height ;
		/// <summary>
		/// These are static, so every DefaultGUI shares them and the last Recalculate wins.
		/// </summary>
		public static float xp ;
		public static float yp ;
		public static float finalw ;
		public static float finalh ;

		public DefaultGUIController gui_controller ;

		public GUISkin skin ;

		public List<GUIObject> scene_objects ;

		/// <summary>
		/// Area above the banner, used as the parent rect when an object has no parent or an
		/// unknown one.
		/// </summary>
		public static Rect full_screen ;

		public int depth ;

		/// <summary>
		/// A change in banner height triggers Recalculate.
		/// </summary>
		private int last_height ;

		void Start() {

			last_height = Banners.getAdHeight() ;
			full_screen = new Rect(0, 0, Screen.width, Screen.height - last_height) ;
			Recalculate() ;
			CustomStart() ;
		}

		void Update() {
			CustomUpdate() ;
		}

		void OnGUI() {
			GUI.depth = depth ;
			DrawBody() ;
		}

		// formatear un numero
		public static string formatNumber(string num) {
			// Inserts a comma every three digits of the integer part, so "-1234567.89" becomes
			// "-1,234,567.89". The '-' check keeps "-123" free of a comma after the sign.
			string[] parts = num.Split(".".ToCharArray());
			num = parts[0];
			string n = string.Empty;
			for (int i = num.Length - 1; i >= 0; i--) {
				if (((num.Length - i - 1) % 3 == 0) && ((num.Length - i - 1) > 0) && (num[i] != "-"[0])) {
					n = "," + n;
				}
				n = num[i] + n;
			}
			
			if (parts.Length > 1) {
				n = n + "." + parts[1];
			}
			
			return n;
		}


		public void Recalculate() {

			Debug.Log("rec1");
			screen_height = Screen.height - last_height ;
			full_screen = new Rect(0, 0, Screen.width, screen_height) ;

			// xp and yp come out equal: a 1920x1080 screen gives finalh 540 and xp = yp = 2.
			float screenratio = (float) Screen.width / Screen.height ;
			finalw = base_width ;
			finalh = finalw / screenratio ;

			xp = Screen.width / finalw ;
			yp = Screen.height / finalh ;

			// The controller hears "awake" with index 0 before any object is laid out.
			if (gui_controller != null) {
				gui_controller.OnClickListener(this.transform.name, "awake", 0) ;
			}

			foreach (GUIObject obj in scene_objects) {

				// Objects are processed in list order, so a parent listed later supplies its
				// previous rect.
				obj.recalculate(findRectGUIObjectByName(obj.parent)) ;

				obj.setGUIController(this.transform.name, gui_controller) ;
			}

			Debug.Log("rec10");
		}

		/// <summary>
		/// Empty names and unmatched names both get full_screen.
		/// </summary>
		public Rect findRectGUIObjectByName(string name) {

			if (string.IsNullOrEmpty(name)) {
				return full_screen ;
			}

			foreach (GUIObject obj in scene_objects) {
				if (obj.name ==	name) {
					return obj.getRect() ;
				}
			}
			return full_screen ;
		}

		/** Métodos que se usan para personalizar **/
		void CustomStart() {

		}

		void CustomUpdate() {

			if (Banners.getAdHeight() != last_height) {
				last_height = Banners.getAdHeight() ;
				Recalculate() ;
			}

			foreach (GUIObject obj in scene_objects) {
				obj.customUpdate() ;
			}
			
		}
		/** Fin métodos que se usan para personalizar **/

		public void DrawBody() {

			if (skin) {
				GUI.skin = skin ;
			}

			bool scrolling = false ;
			string prev_scroll_parent = string.Empty ;
			foreach (GUIObject obj in scene_objects) {

				// With scroll box "list", then A with scrollbox_parent "list", then B with none, A
				// is drawn inside the view and the view ends before B.
				if (scrolling) {
					if (obj.scrollbox_parent != prev_scroll_parent) {
						GUI.EndScrollView() ;
						scrolling = false ;
					}
				}

				obj.draw() ;

				// Only visible boxes count, since draw opens no scroll view for a hidden one.
				if (obj.type == GUIObjectType.VerticalScrollBox && obj.visible) {
					scrolling = true ;
					prev_scroll_parent = obj.name ;
				}
			}

			if (scrolling) {
				GUI.EndScrollView() ;
				scrolling = false ;
			}
		}

		
		/// <summary>
		/// Returns the first object with that name, or null if none matches.
		/// </summary>
		public GUIObject FindElement(string elem) {
			foreach (GUIObject obj in scene_objects) {
				if (obj.name == elem) {
					return obj ;
				}
			}
			return null ;
		}


		// Devuelve la coordenada para centrar, debe dibujarse con los pivotes en la esquina izquierda de arriba
		public static float getCenteredCoord(float origin, float parent_w, float w, float offset) {
			// Origin 0, parent width 1920, w 200 and offset 10 give 870.
			return origin + parent_w / 2.0f - w / 2.0f + offset ;
		}

		public static float getLeftCoord(float origin, float offset) {
			return origin + offset ;
		}

		/// <summary>
		/// Origin 1920, w 200 and offset 10 give 1710.
		/// </summary>
		public static float getRightCoord(float origin, float w, float offset) {
			return origin - w - offset ;
		}

}
