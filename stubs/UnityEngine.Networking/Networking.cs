// Stand-in for Unity's networking (UNet, UnityEngine.Networking): a plain one-process version of
// the members the game calls. There is no weaver here, so the [Command] and [ClientRpc] methods run
// as plain calls on the local object, and no socket is opened. A started host spawns playerPrefab as
// its local player, with isServer set, and calls its OnStartLocalPlayer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SyncVarAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class CommandAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ClientRpcAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ClientCallbackAttribute : Attribute { }

	public class NetworkConnection { }

	public class NetworkMessage { }

	public class NetworkClient
	{
		static NetworkClient() { EngineLoop.Resetting += () => active = false; }

		public static bool active { get; internal set; }
	}

	public static class NetworkServer
	{
		/// <summary>Opens no socket: the match's players are all in this process.</summary>
		public static bool Listen(MatchInfo matchInfo, int listenPort) { return true; }
	}

	public static class Utility
	{
		static readonly Dictionary<NetworkID, NetworkAccessToken> tokens = new Dictionary<NetworkID, NetworkAccessToken>();

		static Utility() { EngineLoop.Resetting += tokens.Clear; }

		public static NetworkAccessToken GetAccessTokenForNetwork(NetworkID netId)
		{
			return tokens.TryGetValue(netId, out NetworkAccessToken token) ? token : new NetworkAccessToken();
		}

		public static void SetAccessTokenForNetwork(NetworkID netId, NetworkAccessToken accessToken) { tokens[netId] = accessToken; }
	}

	public class NetworkBehaviour : MonoBehaviour
	{
		public bool isServer { get; internal set; }

		public virtual void OnStartLocalPlayer() { }
	}

	public class NetworkManager : MonoBehaviour
	{
		public static NetworkManager singleton;
		public NetworkMatch matchMaker;
		public MatchInfo matchInfo;
		public GameObject playerPrefab;
		GameObject localPlayer;
		bool hosting;

		void Awake() { singleton = this; }

		public void StartHost(MatchInfo info) { Connect(info, true); }

		public void StartClient(MatchInfo info) { Connect(info, false); }

		void Connect(MatchInfo info, bool host)
		{
			matchInfo = info;
			hosting = host;
			NetworkClient.active = true;
			OnClientConnect(new NetworkConnection());
		}

		public void StopHost()
		{
			Stop();
			OnStopHost();
		}

		public void StopClient()
		{
			Stop();
			OnStopClient();
		}

		void Stop()
		{
			NetworkClient.active = false;
			matchInfo = null;
			if (localPlayer) Destroy(localPlayer);
		}

		/// <summary>The client asks for its player, which the server adds.</summary>
		public virtual void OnClientConnect(NetworkConnection conn) { OnServerAddPlayer(conn, 0); }

		public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
		{
			localPlayer = Instantiate(playerPrefab);
			foreach (NetworkBehaviour b in localPlayer.GetComponents<NetworkBehaviour>()) b.isServer = hosting;
			foreach (NetworkBehaviour b in localPlayer.GetComponents<NetworkBehaviour>()) b.OnStartLocalPlayer();
		}

		/// <summary>The connection to the server is lost: the client stops.</summary>
		public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }

		public virtual void OnStopClient() { }

		public virtual void OnStopHost() { }
	}

	/// <summary>Writes the values on a byte buffer; NetworkReader reads them back in the same order.</summary>
	public class NetworkWriter
	{
		readonly MemoryStream buffer = new MemoryStream();

		public void Write(ushort value)
		{
			buffer.WriteByte((byte)value);
			buffer.WriteByte((byte)(value >> 8));
		}

		/// <summary>The UTF-8 length as a UInt16, then the bytes; null is written as "".</summary>
		public void Write(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
			Write((ushort)bytes.Length);
			buffer.Write(bytes, 0, bytes.Length);
		}

		/// <summary>Seven bits a byte, the high bit set while more follow.</summary>
		public void WritePackedUInt32(uint value)
		{
			do
			{
				byte b = (byte)(value & 0x7F);
				value >>= 7;
				buffer.WriteByte(value != 0 ? (byte)(b | 0x80) : b);
			} while (value != 0);
		}

		public byte[] ToArray() { return buffer.ToArray(); }
	}

	public class NetworkReader
	{
		readonly byte[] data;
		int position;

		public NetworkReader(byte[] buffer) { data = buffer; }

		byte ReadByte() { return data[position++]; }

		public ushort ReadUInt16() { return (ushort)(ReadByte() | ReadByte() << 8); }

		public string ReadString()
		{
			int length = ReadUInt16();
			string value = Encoding.UTF8.GetString(data, position, length);
			position += length;
			return value;
		}

		public uint ReadPackedUInt32()
		{
			uint value = 0;
			for (int shift = 0; ; shift += 7)
			{
				byte b = ReadByte();
				value |= (uint)(b & 0x7F) << shift;
				if ((b & 0x80) == 0) return value;
			}
		}
	}
}

namespace UnityEngine.Networking.Types
{
	public enum NetworkID : ulong { }

	public enum NodeID : ushort { }

	public class NetworkAccessToken
	{
		readonly byte[] array;

		public NetworkAccessToken() { }

		public NetworkAccessToken(byte[] array) { this.array = array; }

		public bool IsValid() { return array != null && array.Any(b => b != 0); }
	}
}

namespace UnityEngine.Networking.Match
{
	public class MatchInfo
	{
		public NetworkID networkId;
		public NodeID nodeId;
		public NetworkAccessToken accessToken;
	}

	public class MatchInfoSnapshot
	{
		public NetworkID networkId;
		public string name;
		public int maxSize;
		public int currentSize;
	}

	/// <summary>
	/// The matchmaker, standing in for Unity's matchmaking server: it keeps this process's matches
	/// and answers each request on a later frame, as a server's reply comes.
	/// </summary>
	public class NetworkMatch : MonoBehaviour
	{
		public delegate void BasicResponseDelegate(bool success, string extendedInfo);
		public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

		class Room { public NetworkID id; public string name; public int maxSize; public int size; public ushort nextNode; }

		static readonly List<Room> rooms = new List<Room>();
		static ulong lastId;

		static NetworkMatch() { EngineLoop.Resetting += rooms.Clear; }

		public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
		{
			var room = new Room { id = (NetworkID)(++lastId), name = matchName, maxSize = (int)matchSize, size = 1, nextNode = 2 };
			rooms.Add(room);
			EngineLoop.Later(() => callback(true, "", Info(room, 1)));
		}

		/// <summary>The matches whose name holds the filter.</summary>
		public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults, int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
		{
			List<MatchInfoSnapshot> found = rooms.Where(r => r.name.Contains(matchNameFilter)).Skip(startPageNumber * resultPageSize).Take(resultPageSize)
				.Select(r => new MatchInfoSnapshot { networkId = r.id, name = r.name, maxSize = r.maxSize, currentSize = r.size }).ToList();
			EngineLoop.Later(() => callback(true, "", found));
		}

		public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
		{
			Room room = rooms.FirstOrDefault(r => r.id == netId);
			if (room == null || room.size >= room.maxSize)
			{
				EngineLoop.Later(() => callback(false, "Match is full or gone", null));
				return;
			}
			room.size++;
			MatchInfo info = Info(room, room.nextNode++);
			EngineLoop.Later(() => callback(true, "", info));
		}

		public void DestroyMatch(NetworkID netId, int requestDomain, BasicResponseDelegate callback)
		{
			bool removed = rooms.RemoveAll(r => r.id == netId) > 0;
			EngineLoop.Later(() => callback(removed, removed ? "" : "No such match"));
		}

		public void DropConnection(NetworkID netId, NodeID dropNodeId, int requestDomain, BasicResponseDelegate callback)
		{
			Room room = rooms.FirstOrDefault(r => r.id == netId);
			if (room != null) room.size--;
			EngineLoop.Later(() => callback(room != null, room != null ? "" : "No such match"));
		}

		static MatchInfo Info(Room room, ushort node)
		{
			return new MatchInfo { networkId = room.id, nodeId = (NodeID)node, accessToken = new NetworkAccessToken(Guid.NewGuid().ToByteArray()) };
		}
	}
}

namespace UnityEngine
{
	/// <summary>Unity's legacy networking: there is no legacy connection here to close.</summary>
	public static class Network
	{
		public static void Disconnect() { }
	}
}
