// The start: the engine's part, on the stand-in engine of stubs/. It builds the scene in code and runs
// its frames in real time. Each line typed is the next frame's input ("1" toggles the joint readout,
// "Next" clicks the Next button); "quit" or the end of input stops it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

// Builds one object per component under watch, with the receiver's three components sharing a
// holder. A background thread feeds console lines into a blocking queue, and the main loop runs a
// frame whenever a line arrives or 20 ms pass, using the real time since the last frame as its
// delta. The loop prints the GUI labels when they change, and once a second it prints transforms,
// the shader's hand values, the gif frame and the north tiles.
var holder = new GameObject("ScriptHolder");
holder.AddComponent<UDPPacketIO>();
holder.AddComponent<Osc>();
holder.AddComponent<OSCReceiverCS>().RemoteIP = "127.0.0.1";

var hand = new GameObject("Hand") { tag = "Player" };
var follower = hand.AddComponent<MoveWithKinect>();
follower.kinectParam = "/r_hand";
follower.valueMagn = 10;

var boid = new GameObject("Boid");
boid.AddComponent<Rigidbody>();
boid.AddComponent<Boid>().centerMarker = new GameObject("Center");

var landscape = new GameObject("Landscape");
landscape.AddComponent<RollLandscape>().speed = 10;
var landscapeMaterial = landscape.AddComponent<Renderer>().material;
landscape.AddComponent<ParameterUpdater>().pm = new ParameterManager { shaderParameterName = "_Hand", kinectParameterName = "/l_hand", material = landscapeMaterial };

var shipObject = new GameObject("Ship");
var flyer = shipObject.AddComponent<ship>();
flyer.amplitude = 20;
flyer.speed = 5;
flyer.startTick = 2;

var tile = new GameObject("Tile");
tile.AddComponent<TileBehaviour>();
var creator = new GameObject("TileCreator").AddComponent<TileCreator>();
creator.Tile = tile;
creator.createFlag = true;

var gifObject = new GameObject("Gif");
var gifMaterial = gifObject.AddComponent<Renderer>().material;
// Blank placeholders for the animation's frames.
var frames = gifObject.AddComponent<gif>().frames = Enumerable.Range(0, 4).Select(i => new Texture2D(1, 1)).ToArray();

new GameObject("Demo").AddComponent<DemoScript>().scene = "NextScene";

var lines = new BlockingCollection<string>();
// The reader is a background thread, so a pending ReadLine does not keep the process alive once
// the main loop ends.
new Thread(() =>
{
	for (string line; (line = Console.ReadLine()) != null && line != "quit";) lines.Add(line);
	// IsCompleted turns true only after CompleteAdding and once the queue is drained, so every
	// line typed before "quit" or end of input still gets its frame.
	lines.CompleteAdding();
}) { IsBackground = true }.Start();

var clock = Stopwatch.StartNew();
double last = 0, lastReport = -1;
string shown = "";
while (!lines.IsCompleted)
{
	// On a 20 ms timeout input stays null and becomes "" below, so frames keep running at about 50
	// a second without typing.
	lines.TryTake(out string input, 20);
	double now = clock.Elapsed.TotalSeconds;
	// The first delta is the time since the stopwatch started, because last begins at 0.
	Engine.RunFrame((float)(now - last), input ?? "");
	last = now;
	string labels = string.Join("\n", GUILayout.labels);
	// Comparing with the last joined text prints the readout once per change instead of every
	// frame; an empty join means no labels were drawn.
	if (labels != shown) Console.WriteLine(labels == "" ? "(readout hidden)" : labels);
	shown = labels;
	// lastReport starts at -1, so the first frame reports at once: now 0 gives 0 - (-1) = 1, which
	// is at least 1.
	if (now - lastReport >= 1)
	{
		lastReport = now;
		foreach (var o in new[] { hand, boid, landscape, shipObject })
			Console.WriteLine(o.name + " at " + o.transform.position + ", turned " + o.transform.eulerAngles);
		Console.WriteLine("_Hand: " + string.Join(", ", new[] { "_Handx", "_Handy", "_Handz" }.Select(landscapeMaterial.GetFloat)));
		// IndexOf gives -1 when the material's texture is none of the frames.
		Console.WriteLine("gif frame " + Array.IndexOf(frames, gifMaterial.mainTexture));
		var north = Engine.objects.Where(o => o.name == "north").ToList();
		// Ends are taken in Engine.objects order.
		Console.WriteLine(north.Count + " north tiles, z " + north[0].transform.position.z + " and " + north[^1].transform.position.z);
	}
}
