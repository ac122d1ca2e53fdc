/*
 * Each fact starts from Scene(), which empties the engine and adds the receiver holder. It then
 * drives frames with Engine.RunFrame, giving a delta and optional typed input. Hand data usually
 * goes straight into the receiver's static handler. Only the UDP fact sends real packets, which
 * Packet encodes.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// One test a job of shared/JOBS.md. The tests share the engine's one scene and the receiver's static
// values, so they stay in one class, which runs one test at a time, each from an empty scene.
public class JobTests
{
	/// <summary>
	/// Clearing first keeps objects from an earlier fact out of this one; the receiver is returned
	/// for its ListenerPort and GiveKinectValues.
	/// </summary>
	static OSCReceiverCS Scene()
	{
		Engine.Clear();
		var holder = new GameObject("ScriptHolder");
		holder.AddComponent<UDPPacketIO>();
		holder.AddComponent<Osc>();
		var receiver = holder.AddComponent<OSCReceiverCS>();
		receiver.RemoteIP = "127.0.0.1";
		return receiver;
	}

	static void Hand(string address, float x, float y, float z)
	{
		// The three floats go in Values just as a decoded "fff" message would carry them, with no
		// socket involved.
		OSCReceiverCS.AllMessageHandler(new OscMessage { Address = address, Values = { x, y, z } });
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		// Vectors match when their difference is shorter than 1e-4, and the message shows both.
		Assert.True((expected - actual).magnitude < 1e-4f, expected + " expected, got " + actual);
	}

	static byte[] Packet(string address, params float[] values)
	{
		var bytes = new List<byte>();
		// The do-while always adds at least one zero, then pads to a multiple of 4: "/l_hand" (7
		// bytes) becomes 8, and ",fff" (4 bytes) also becomes 8, matching where the decoder's
		// ReadString resumes.
		void Padded(string s) { bytes.AddRange(Encoding.ASCII.GetBytes(s)); do bytes.Add(0); while (bytes.Count % 4 != 0); }
		Padded(address);
		Padded("," + new string('f', values.Length));
		foreach (float v in values)
		{
			var b = new byte[4];
			// Floats are written big-endian, the order the decoder reads them.
			BinaryPrimitives.WriteSingleBigEndian(b, v);
			bytes.AddRange(b);
		}
		return bytes.ToArray();
	}

	[Fact]
	public void HandsArriveOverUdpAndOtherRequestsGiveZero()
	{
		var receiver = Scene();
		// Zeroing both hands first means the later values can only have come over UDP.
		Hand("/l_hand", 0, 0, 0);
		Hand("/r_hand", 0, 0, 0);
		Engine.RunFrame(0.02f);
		using (var udp = new UdpClient())
		{
			// "/head" is not a hand: it must leave the left hand as it was.
			foreach (var p in new[] { Packet("/l_hand", 1, 2, 3), Packet("/head", 7, 8, 9), Packet("/r_hand", 4, 5, 6) })
				udp.Send(p, p.Length, "127.0.0.1", receiver.ListenerPort);
		}
		// Packets are read on another thread, so this polls up to 300 × 10 ms = 3 s until the last
		// packet's z of 6 lands.
		for (int i = 0; i < 300 && OSCReceiverCS.zRHand != 6; i++) Thread.Sleep(10);
		AssertNear(new Vector3(1, 2, 3), receiver.GiveKinectValues("/l_hand"));
		AssertNear(new Vector3(4, 5, 6), receiver.GiveKinectValues("/r_hand"));

		var stdout = Console.Out;
		var log = new StringWriter();
		// Console output is captured only around the call, to find the "Bad Request" it prints for
		// "/L_hand", whose case differs from "/l_hand".
		Console.SetOut(log);
		var other = receiver.GiveKinectValues("/L_hand");
		Console.SetOut(stdout);
		AssertNear(Vector3.zero, other);
		Assert.Contains("Bad Request", log.ToString());
	}

	[Fact]
	public void KeyOneTogglesJointReadout()
	{
		Scene();
		Hand("/l_hand", 1, 2, 3);
		Engine.RunFrame(0.02f);
		Assert.Empty(GUILayout.labels);
		Engine.RunFrame(0.02f, "1");
		Assert.Contains("LHand : (1,2,3)", GUILayout.labels);
		// A frame with no input leaves the readout shown; only another "1" hides it.
		Engine.RunFrame(0.02f);
		Assert.Contains("LHand : (1,2,3)", GUILayout.labels);
		Engine.RunFrame(0.02f, "1");
		Assert.Empty(GUILayout.labels);
	}

	[Fact]
	public void FollowerStandsAtHandOrParksAtOrigin()
	{
		Scene();
		var follower = new GameObject("Hand").AddComponent<MoveWithKinect>();
		follower.kinectParam = "/r_hand";
		follower.valueMagn = 2;
		Hand("/r_hand", 1, 2, 3);
		Engine.RunFrame(0.02f);
		// The hand times valueMagn: (1,2,3) × 2 = (2,4,6).
		AssertNear(new Vector3(2, 4, 6), follower.transform.position);
		// An address other than a hand gives zero, so the follower goes to the origin.
		follower.kinectParam = "/head";
		Engine.RunFrame(0.02f);
		AssertNear(Vector3.zero, follower.transform.position);
	}

	[Fact]
	public void BoidIsPulledToTargetAndByTriggers()
	{
		Scene();
		var boid = new GameObject("Boid");
		var body = boid.AddComponent<Rigidbody>();
		boid.AddComponent<Boid>().centerMarker = new GameObject("Center");
		var trigger = new GameObject("Space").AddComponent<Collider>();
		trigger.transform.position = new Vector3(1, 0, 0);
		Hand("/l_hand", 0, 1, 0);
		Engine.RunFrame(0);
		// Toward (0, 20, 0) with 100 + 1 * 20; the trigger at +x pushes to -x with 5, pulls with 3.
		foreach (var (name, x) in new[] { ("Wall", 0f), ("PersonalSpace", -5f), ("AttractionSpace", 3f) })
		{
			trigger.name = name;
			// Velocity and position are reset for every trigger, so each case starts from rest
			// instead of adding to the last.
			body.velocity = Vector3.zero;
			boid.transform.position = Vector3.zero;
			boid.SendMessage("OnTriggerStay", trigger);
			Engine.RunFrame(1);
			AssertNear(new Vector3(x, 120, 0), body.velocity);
		}
	}

	[Fact]
	public void ShaderGetsLastFramesHand()
	{
		Scene();
		var landscape = new GameObject("Landscape");
		var material = landscape.AddComponent<Renderer>().material;
		landscape.AddComponent<ParameterUpdater>().pm = new ParameterManager { shaderParameterName = "_Hand", kinectParameterName = "/l_hand", material = material };
		Hand("/l_hand", 1, 2, 3);
		// The shader lags one frame: after the first frame it still reads 0, and after the second
		// it reads the hand.
		Engine.RunFrame(0.02f);
		Assert.Equal(0, material.GetFloat("_Handx"));
		Engine.RunFrame(0.02f);
		Assert.Equal(new[] { 1f, 2, 3 }, new[] { "_Handx", "_Handy", "_Handz" }.Select(material.GetFloat));
	}

	[Fact]
	public void LandscapeRollsAboutZ()
	{
		Scene();
		var roll = new GameObject("Landscape").AddComponent<RollLandscape>();
		roll.speed = 30;
		// 30 degrees a second over 0.5 + 0.25 s gives 22.5 about z.
		Engine.RunFrame(0.5f);
		Engine.RunFrame(0.25f);
		AssertNear(new Vector3(0, 0, 22.5f), roll.transform.eulerAngles);
	}

	[Fact]
	public void ShipWaitsFliesAndRespawns()
	{
		Scene();
		var s = new GameObject("Ship").AddComponent<ship>();
		s.transform.position = new Vector3(1, 2, 0);
		s.amplitude = 10;
		s.speed = 4;
		s.startTick = 1;
		// Half-second frames: still for startTick, then 2 along z a frame; past 10 the first time only
		// the timers clear, the next frame it is back at the start and waits again.
		float previous = 0, wobble = 0;
		foreach (float z in new[] { 0f, 0, 2, 4, 6, 8, 10, 12, 0, 0, 0, 2 })
		{
			Engine.RunFrame(0.5f);
			// The expected z turn adds cos(Time.time) for each frame in which the ship moved.
			if (z > previous) wobble += Mathf.Cos(Time.time);
			previous = z;
			AssertNear(new Vector3(1, 2, z), s.transform.position);
		}
		AssertNear(new Vector3(0, 0, wobble), s.transform.eulerAngles);
	}

	[Fact]
	public void CreatorLaysOneGridOfNorthTiles()
	{
		Scene();
		new GameObject("Player") { tag = "Player" };
		var prefab = new GameObject("Tile");
		prefab.AddComponent<TileBehaviour>();
		var creator = new GameObject("Creator").AddComponent<TileCreator>();
		creator.Tile = prefab;
		creator.createFlag = true;
		Engine.RunFrame(0.02f);
		// The flag is cleared after one grid, so the second frame adds none and the count stays
		// 100.
		Assert.False(creator.createFlag);
		var tiles = Engine.objects.Where(o => o.name == "north").ToList();
		// Ten by ten, x outer: x runs -5 to 13 and y runs 0 to 18, both in steps of 2, all at z
		// -5.5.
		var grid = from x in Enumerable.Range(0, 10) from y in Enumerable.Range(0, 10) select new Vector3(2 * x - 5, 2 * y, -5.5f);
		Assert.Equal(grid, tiles.Select(t => t.transform.position));
		Assert.All(tiles, t => Assert.Equal(new Vector3(180, 0, 0), t.transform.eulerAngles));
		Assert.All(tiles, t => Assert.NotNull(t.GetComponent<TileBehaviour>()));
		Engine.RunFrame(0.02f);
		Assert.Equal(100, Engine.objects.Count(o => o.name == "north"));
	}

	[Fact]
	public void NorthTilesBackAwayFromPlayer()
	{
		Scene();
		var player = new GameObject("Player") { tag = "Player" };
		player.transform.position = new Vector3(3, 4, 0);
		var north = new GameObject("north");
		var other = new GameObject("Tile");
		foreach (var tile in new[] { north, other })
		{
			tile.AddComponent<TileBehaviour>();
			tile.transform.position = new Vector3(0, 0, 2);
		}
		Engine.RunFrame(0.02f);
		// The distance from (0, 0, 1.5) to (3, 4, 2), taken from the start z.
		AssertNear(new Vector3(0, 0, 2 - MathF.Sqrt(25.25f)), north.transform.position);
		// With the player at (0,0,7), the north tile ends back at z 1.5, and the tile not named
		// "north" never moves.
		player.transform.position = new Vector3(0, 0, 7);
		Engine.RunFrame(0.02f);
		AssertNear(new Vector3(0, 0, 1.5f), north.transform.position);
		AssertNear(new Vector3(0, 0, 2), other.transform.position);
	}

	[Fact]
	public void GifShowsFrameOfTime()
	{
		Scene();
		var holder = new GameObject("Gif");
		var material = holder.AddComponent<Renderer>().material;
		var g = holder.AddComponent<gif>();
		g.frames = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		for (int i = 0; i < 5; i++)
		{
			Engine.RunFrame(0.13f);
			// Frame index is floor(time × rate) mod 3: time 0.26 at rate 10 gives 2.
			Assert.InRange(g.framesPerSecond, 5, 11);
			Assert.Same(g.frames[(int)(Time.time * g.framesPerSecond) % 3], material.mainTexture);
		}
	}

	[Fact]
	public void NextButtonFadesToScene()
	{
		Scene();
		new GameObject("Demo").AddComponent<DemoScript>().scene = "Level2";
		// Initiate.scene is static and outlives earlier facts, so it is reset first.
		Initiate.scene = null;
		// "1" is not the Next button, so no fade happens.
		Engine.RunFrame(0.02f, "1");
		Assert.Null(Initiate.scene);
		Engine.RunFrame(0.02f, "Next");
		Assert.Equal("Level2", Initiate.scene);
	}
}
