/*
 * Exercises single engine parts on their own: DefaultGUI layout and click routing, XMLNode path
 * lookups, ViasIndex enter and leave notices, TimedObjectDestructor timing, the terrain heightmap
 * writer and the collision horn. Each test builds its GameObjects by hand or through a registered
 * scene, advances the host with Frames or Wait, and then checks the drawn GUI list, the log or
 * object state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	/// <summary>
	/// Logs aux clicks under an "aux" prefix, so a click on the clickable label can be told apart
	/// from an ordinary button click, which shows up in the log as Obj!ok.
	/// </summary>
	class LoggingMenu : MenuController
	{
		public override void OnAuxClickListener(string gameobj, string element)
		{
			Debug.Log("aux " + gameobj + "!" + element);
		}
	}

	/// <summary>
	/// The element's text equals its name, so draw lines can be matched by name; both paddings get
	/// empty RectOffsets rather than being left null.
	/// </summary>
	static DefaultGUI.GUIObject Element(string name, DefaultGUI.GUIObjectType type, TextAnchor anchor, string parent, int offx, int offy, int width, int height)
	{
		return new DefaultGUI.GUIObject { name = name, type = type, anchor = anchor, parent = parent, text = name, offx = offx, offy = offy,
			width = width, height = height, text_padding = new RectOffset(), scrollbox_padding = new RectOffset() };
	}

	[Fact]
	public void DefaultGUILaysOutByAnchorAndParentAndReportsClicks()
	{
		GameObject go = new GameObject("Obj");
		DefaultGUI gui = go.AddComponent<DefaultGUI>();
		gui.gui_controller = go.AddComponent<LoggingMenu>();
		DefaultGUI.GUIObject info = Element("info", DefaultGUI.GUIObjectType.Label, TextAnchor.UpperLeft, "panel", 12, 12, 120, 36);
		info.clickable = true;
		// A scroll box in the upper part of the screen (50 to 230), its row drawn inside it.
		DefaultGUI.GUIObject list = Element("list", DefaultGUI.GUIObjectType.VerticalScrollBox, TextAnchor.UpperLeft, null, 0, 0, 0, 0);
		list.scrollbox_padding = new RectOffset(0, 0, 60, 300);
		list.scrollbox_height = 1000;
		list.isScrollable = true;
		DefaultGUI.GUIObject row = Element("row", DefaultGUI.GUIObjectType.Label, TextAnchor.LowerLeft, null, 0, 0, 120, 36);
		row.scrollbox_parent = "list";
		gui.scene_objects = new System.Collections.Generic.List<DefaultGUI.GUIObject> {
			Element("panel", DefaultGUI.GUIObjectType.Box, TextAnchor.MiddleCenter, null, 0, 0, 480, 288),
			Element("ok", DefaultGUI.GUIObjectType.Button, TextAnchor.LowerRight, "panel", 24, 24, 120, 60), info, list, row };
		// Two frames let Awake run and the first OnGUI lay the scene out. The asserted rects are
		// the authored ones scaled by 5/6: the 480x288 panel becomes 400x240 placed at 200,120,
		// and the 120x60 button with 24 offsets becomes 100x50 with 20.
		Frames(2);
		Assert.True(Logged("Obj!awake"));
		Assert.Contains("Label 200,120,400,240 \"panel\" tex=- a=1.00", Gui);
		Assert.Contains("Button 480,140,100,50 \"ok\" tex=- a=1.00", Gui);
		Assert.Contains("Label 210,320,100,30 \"info\" tex=- a=1.00", Gui);

		// 530,165 falls inside the button's 480..580 by 140..190 rect.
		EngineHost.Click(530, 165);
		Assert.True(Logged("Obj!ok"));
		// 260,335 falls inside the info label's 210..310 by 320..350 rect; since info is clickable
		// the click goes to OnAuxClickListener, and the single !ok line shows it did not also
		// reach the button.
		EngineHost.Click(260, 335);
		Assert.True(Logged("aux Obj!info"));
		Assert.Single(Log, line => line.Contains("!ok"));

		Assert.Contains("Label 0,50,100,30 \"row\" tex=- a=1.00", Gui);
		// Dragging up by 100 pixels scrolls the content by 100, moving the row from y 50 to -50.
		EngineHost.Drag(400, 200, 400, 100);
		Assert.Contains("Label 0,-50,100,30 \"row\" tex=- a=1.00", Gui);

		// A hidden scroll box begins no scroll view, so none is ended for it.
		list.visible = false;
		Frames(1);
		Assert.False(Logged("gui error"));
	}

	[Fact]
	public void XMLNodeFollowsPathsThroughNodeLists()
	{
		// Paths split on '>': a number indexes a node list, while '@id' and '_text' are keys read
		// from the node itself.
		XMLNode item0 = new XMLNode { ["@id"] = "first" };
		XMLNode item1 = new XMLNode { ["@id"] = "second", ["tags"] = new XMLNodeList { new XMLNode { ["_text"] = "t" } } };
		XMLNode root = new XMLNode { ["items"] = new XMLNodeList { item0, item1 }, ["title"] = "trains" };
		Assert.Equal("second", root.GetValue("items>1>@id"));
		Assert.Equal("t", root.GetValue("items>1>tags>0>_text"));
		Assert.Same(item0, root.GetNode("items>0"));
		Assert.Equal(2, root.GetNodeList("items").length);
		// When a path runs into a plain string value, the lookup returns that value and logs that
		// the search was cut short.
		Assert.Equal("trains", root.GetValue("title>more"));
		Assert.True(Logged("xml path search truncated. Wanted: title>more got: >title"));
	}

	class LoggingRail : Railway
	{
		public override void OnTriggerEnterNew(GameObject other) { Debug.Log(other.name + " entered " + name); }
		public override void OnTriggerExitNew(GameObject other) { Debug.Log(other.name + " left " + name); }
	}

	[Fact]
	public void ViasIndexTellsTheOldPieceItWasLeftAndTheNewOneItCame()
	{
		// checkViaIndex returns the piece stored at a cell; only when it differs from the current
		// piece does the old one get OnTriggerExitNew before the new one gets OnTriggerEnterNew,
		// and a null current piece gives only the enter.
		ViasIndex index = ViasIndex.getInstance();
		Railway a = new GameObject("a").AddComponent<LoggingRail>();
		Railway b = new GameObject("b").AddComponent<LoggingRail>();
		index.addViaIndex(0, 0, a);
		index.addViaIndex(1, -1, b);
		GameObject train = new GameObject("train");

		Assert.Same(a, index.checkViaIndex(0, 0, train, null));
		Assert.Equal(new[] { "train entered a" }, Log.FindAll(line => line.StartsWith("train")));
		// Same cell and same current piece: it is returned again and no new log lines appear.
		Assert.Same(a, index.checkViaIndex(0, 0, train, a));
		Assert.Same(b, index.checkViaIndex(1, -1, train, a));
		Assert.Equal(new[] { "train entered a", "train left a", "train entered b" }, Log.FindAll(line => line.StartsWith("train")));
	}

	[Fact]
	public void TimedObjectDestructorDestroysAfterItsTimeKeepingChildrenIfAsked()
	{
		GameObject keeping = null, child = null, dropping = null, lost = null;
		// The objects are made inside the scene so their destructors start with it; the locals
		// rely on Unity's destroyed-object equality, so == null turns true once an object is
		// destroyed.
		EngineHost.RegisterScene("timed", delegate
		{
			keeping = new GameObject("keeping");
			TimedObjectDestructor timed = keeping.AddComponent<TimedObjectDestructor>();
			timed.timeOut = 0.5f;
			timed.detachChildren = true;
			child = new GameObject("child");
			child.transform.parent = keeping.transform;
			dropping = new GameObject("dropping");
			dropping.AddComponent<TimedObjectDestructor>();
			lost = new GameObject("lost");
			lost.transform.parent = dropping.transform;
		});
		Start("timed");
		// With a 0.5 s timeout the object is alive at 0.4 and gone by 0.6, its child detached
		// (parent null) and kept. The second destructor runs on its own default timeout and takes
		// its child with it by 1.1 s.
		Wait(0.4f);
		Assert.True(keeping != null && child != null);
		Wait(0.2f);
		Assert.True(keeping == null && child != null && dropping != null);
		Assert.Null(child.transform.parent);
		Wait(0.5f);
		Assert.True(dropping == null && lost == null);
	}

	[Fact]
	public void TerrainTestWritesAFractalHeightmap()
	{
		GameObject go = new GameObject("terrain");
		// A heightmapResolution of 33 gives a 33x33 grid; no cell left at 0 shows every point was
		// written, and the spread shows they vary.
		go.AddComponent<Terrain>().terrainData = new TerrainData { heightmapResolution = 33 };
		go.AddComponent<terraintest>();
		Frames(1);
		Assert.True(Logged("terrain: heights 33x33"));
		float[,] h = go.GetComponent<Terrain>().terrainData.GetHeights(0, 0, 33, 33);
		float[] all = h.Cast<float>().ToArray();
		Assert.DoesNotContain(0f, all);
		Assert.True(all.Max() > all.Min());
		// The corners seed the fractal in the engine's height range, 0 to 1.
		Assert.All(new[] { h[0, 0], h[0, 32], h[32, 0], h[32, 32] }, corner => Assert.InRange(corner, 0f, 1f));
	}

	[Fact]
	public void InminentCollisionSoundsTheHornOnlyForTrainAudios()
	{
		GameObject go = new GameObject("crossing");
		go.AddComponent<InminentCollision>();
		// One frame lets the component start before the trigger messages arrive; only a collider
		// on an object named TrainAudios plays pito.
		Frames(1);
		go.SendMessage("OnTriggerEnter", new GameObject("Car").AddComponent<Collider>());
		Assert.False(Logged("sound: pito"));
		go.SendMessage("OnTriggerEnter", new GameObject("TrainAudios").AddComponent<Collider>());
		Assert.True(Logged("sound: pito"));
	}
}
