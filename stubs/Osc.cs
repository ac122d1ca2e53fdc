// Stand-in for the OSC-over-UDP receiver package the scripts use (UDPPacketIO, Osc, OscMessage):
// a real UDP socket and a decoder of OSC messages with float32, int32 and string arguments.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public delegate void OscMessageHandler(OscMessage oscMessage);

public class OscMessage
{
	public string Address;
	public List<object> Values = new List<object>();
}

public class UDPPacketIO : MonoBehaviour
{
	UdpClient socket;

	/// <summary>Listens on listenPort; this stand-in sends nothing.</summary>
	public void init(string remoteIP, int sendPort, int listenPort)
	{
		socket = new UdpClient(listenPort);
	}

	/// <summary>Waits for the next packet; null once the socket is closed.</summary>
	public byte[] ReceivePacket()
	{
		var from = new IPEndPoint(IPAddress.Any, 0);
		try { return socket.Receive(ref from); }
		catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return null; }
	}

	void OnDestroy()
	{
		socket?.Close();
	}
}

public class Osc : MonoBehaviour
{
	OscMessageHandler allMessageHandler;

	/// <summary>Reads the socket's packets on a background thread.</summary>
	public void init(UDPPacketIO udp)
	{
		new Thread(() =>
		{
			for (byte[] packet; (packet = udp.ReceivePacket()) != null;)
			{
				// As the engine does, a fault in one message is logged and the next one is read.
				try { allMessageHandler?.Invoke(Decode(packet)); }
				catch (Exception e) { Debug.Log(e); }
			}
		}) { IsBackground = true }.Start();
	}

	public void SetAllMessageHandler(OscMessageHandler handler)
	{
		allMessageHandler = handler;
	}

	/// <summary>Address, then type tags after ',', then big-endian arguments, strings padded to 4 bytes.</summary>
	static OscMessage Decode(byte[] packet)
	{
		int i = 0;
		var message = new OscMessage { Address = ReadString(packet, ref i) };
		foreach (char tag in ReadString(packet, ref i).TrimStart(','))
		{
			switch (tag)
			{
				case 'f': message.Values.Add(BinaryPrimitives.ReadSingleBigEndian(packet.AsSpan(i))); i += 4; break;
				case 'i': message.Values.Add(BinaryPrimitives.ReadInt32BigEndian(packet.AsSpan(i))); i += 4; break;
				case 's': message.Values.Add(ReadString(packet, ref i)); break;
				default: throw new NotSupportedException("OSC type tag " + tag);
			}
		}
		return message;
	}

	static string ReadString(byte[] packet, ref int i)
	{
		int end = Array.IndexOf(packet, (byte)0, i);
		string s = Encoding.ASCII.GetString(packet, i, end - i);
		i = (end / 4 + 1) * 4;
		return s;
	}
}
