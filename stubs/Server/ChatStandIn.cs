// Stand-in for the game's chat server: TCP on 127.0.0.1 in ChatServer's own framing; login, rooms and passing messages on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Chat stand-in. A frame is two length bytes (length % 255, length / 255) and then the UTF-8 JSON
/// array, as ChatServer.composeMessage writes it. On connect the client gets READY; it answers
/// login with LOGIN_SUCCESS, a join with JOIN_GLOBAL or JOIN_CLUB, and passes a chat message to
/// every member of its room, the sender too, as [CHAT, room type, date, name, generation, club id,
/// message]. A second login of the same player (name and generation) sends "~duallogin" to the
/// first connection and closes it.
/// </summary>
public static class ChatStandIn {
    /// <summary>The port ChatServer connects to.</summary>
    public const int DEFAULT_PORT = 9350;

    // Client to server, as ChatServer's MSG_* values.
    private const int MSG_LOGOUT = 0;
    private const int MSG_LOGIN = 1;
    private const int MSG_JOIN = 2;
    private const int MSG_QUIT = 3;
    private const int MSG_HEALTH = 4;
    private const int MSG_MESSAGE = 5;

    // Server to client, as ChatServer's MSG_TYPE_* values.
    private const int MSG_TYPE_OK = 0;
    private const int MSG_TYPE_ERR = 1;
    private const int MSG_TYPE_CHAT = 3;
    private const int MSG_TYPE_READY = 9;
    private const int MSG_TYPE_JOIN_GLOBAL = 10;
    private const int MSG_TYPE_JOIN_CLUB = 11;
    private const int MSG_TYPE_JOIN_OTHERS = 12;
    private const int MSG_TYPE_LEAVE_CLUB = 13;
    private const int MSG_TYPE_LOGIN_SUCCESS = 14;

    private const string ROOM_TYPE_GLOBAL = "global";
    private const string ROOM_TYPE_CLUB = "club";
    private const string MESSAGE_TYPE_SYS_DUALLOGIN = "~duallogin";

    private class Member {
        public Socket socket;
        public string name;
        public string generation;
        public string clubId;
        /// <summary>Joined rooms as (type, name).</summary>
        public HashSet<Tuple<string, string>> rooms = new HashSet<Tuple<string, string>>();
    }

    private static readonly object sync = new object();
    private static readonly List<Member> members = new List<Member>();
    private static TcpListener listener;

    /// <summary>Starts listening on 127.0.0.1:port; does nothing when already started.</summary>
    public static void Start(int port = DEFAULT_PORT) {
        lock (sync) {
            if (listener != null) return;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start(listener);
            Console.WriteLine("Chat server stand-in on 127.0.0.1:" + port);
        }
    }

    private static void Accept(object state) {
        TcpListener current = (TcpListener)state;
        while (true) {
            Socket socket;
            try {
                socket = current.AcceptSocket();
            } catch (Exception) {
                return;
            }
            socket.NoDelay = true;
            Member member = new Member { socket = socket };
            lock (sync) {
                members.Add(member);
            }
            new Thread(Serve) { IsBackground = true }.Start(member);
        }
    }

    private static void Serve(object state) {
        Member member = (Member)state;
        try {
            Send(member, new JArray(MSG_TYPE_READY));
            byte[] header = new byte[2];
            while (Read(member.socket, header)) {
                byte[] body = new byte[header[0] + header[1] * 255];
                if (!Read(member.socket, body)) break;
                if (!Handle(member, JsonConvert.DeserializeObject<JArray>(Encoding.UTF8.GetString(body)))) break;
            }
        } catch (Exception e) {
            Console.WriteLine("[chat] " + member.name + ": " + e.Message);
        }
        Drop(member);
    }

    /// <summary>False when the member leaves.</summary>
    private static bool Handle(Member member, JArray packet) {
        int type = (int)packet[0];
        if (type != MSG_LOGIN && type != MSG_LOGOUT && member.name == null) {
            Send(member, new JArray(MSG_TYPE_ERR, "not logged in"));
            return true;
        }
        switch (type) {
            case MSG_LOGIN: {
                // [LOGIN, name, generation, club id or "-", signature, version]
                member.name = (string)packet[1];
                member.generation = (string)packet[2];
                member.clubId = (string)packet[3];
                List<Member> earlier;
                lock (sync) {
                    earlier = members.Where(m => m != member && m.name == member.name && m.generation == member.generation).ToList();
                }
                foreach (Member old in earlier) {
                    Send(old, Chat(MESSAGE_TYPE_SYS_DUALLOGIN, old, string.Empty));
                    Drop(old);
                }
                Console.WriteLine("[chat] login " + member.name + " gen " + member.generation + " club " + member.clubId);
                Send(member, new JArray(MSG_TYPE_LOGIN_SUCCESS));
                return true;
            }
            case MSG_JOIN: {
                // [JOIN, room type, room name]
                string roomType = (string)packet[1];
                lock (sync) {
                    member.rooms.Add(Tuple.Create(roomType, (string)packet[2]));
                }
                Send(member, new JArray(roomType == ROOM_TYPE_GLOBAL ? MSG_TYPE_JOIN_GLOBAL
                    : roomType == ROOM_TYPE_CLUB ? MSG_TYPE_JOIN_CLUB : MSG_TYPE_JOIN_OTHERS));
                return true;
            }
            case MSG_QUIT: {
                // [QUIT, room name]
                string roomName = (string)packet[1];
                bool wasClub;
                lock (sync) {
                    wasClub = member.rooms.Any(r => r.Item2 == roomName && r.Item1 == ROOM_TYPE_CLUB);
                    member.rooms.RemoveWhere(r => r.Item2 == roomName);
                }
                Send(member, new JArray(wasClub ? MSG_TYPE_LEAVE_CLUB : MSG_TYPE_OK));
                return true;
            }
            case MSG_HEALTH:
                Send(member, new JArray(MSG_TYPE_OK));
                return true;
            case MSG_MESSAGE: {
                // [MESSAGE, room type, room name, text]
                Tuple<string, string> room = Tuple.Create((string)packet[1], (string)packet[2]);
                List<Member> listeners;
                lock (sync) {
                    listeners = member.rooms.Contains(room) ? members.Where(m => m.rooms.Contains(room)).ToList() : null;
                }
                if (listeners == null) {
                    Send(member, new JArray(MSG_TYPE_ERR, "not in room " + room.Item2));
                    return true;
                }
                JArray chat = Chat(room.Item1, member, (string)packet[3]);
                foreach (Member listener in listeners) Send(listener, chat);
                return true;
            }
            case MSG_LOGOUT:
                return false;
            default:
                Send(member, new JArray(MSG_TYPE_ERR, "unknown message " + type));
                return true;
        }
    }

    /// <summary>[CHAT, type, date, name, generation, club id, text], as CompactMenuChat reads it.</summary>
    private static JArray Chat(string type, Member from, string text) {
        return new JArray(MSG_TYPE_CHAT, type, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), from.name, from.generation, from.clubId, text);
    }

    private static void Send(Member member, JArray packet) {
        byte[] data = Encoding.UTF8.GetBytes(packet.ToString(Formatting.None));
        byte[] frame = new byte[2 + data.Length];
        frame[0] = (byte)(data.Length % 255);
        frame[1] = (byte)(data.Length / 255);
        Buffer.BlockCopy(data, 0, frame, 2, data.Length);
        try {
            lock (member) {
                member.socket.Send(frame);
            }
        } catch (Exception) {
            // A closed connection is dropped by its own reader.
        }
    }

    /// <summary>Fills the buffer; false when the connection ends first.</summary>
    private static bool Read(Socket socket, byte[] buffer) {
        int done = 0;
        while (done < buffer.Length) {
            int read = socket.Receive(buffer, done, buffer.Length - done, SocketFlags.None);
            if (read <= 0) return false;
            done += read;
        }
        return true;
    }

    private static void Drop(Member member) {
        lock (sync) {
            members.Remove(member);
            member.rooms.Clear();
        }
        try {
            member.socket.Shutdown(SocketShutdown.Both);
        } catch (Exception) {
        }
        member.socket.Close();
    }
}
