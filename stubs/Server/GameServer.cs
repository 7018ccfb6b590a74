// Stand-in for the game's server: answers the client's HTTP requests on 127.0.0.1 from the data files under data/.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Plain HTTP stand-in for the game's server. It rebuilds none of the server's logic: each reply is a
/// data file, and the only computed values are those of the tokens a file holds ("$now", "$now+N",
/// "$now-N", "$user_id", "$sess_key", "$randseed").
///   GET  /startup          data/startup.json, gzip-compressed as LoadingScreen reads it
///   POST /login            form field loginrequest (signed request): data/login/&lt;act_type&gt;.json
///   POST /action           form field batchrequest (base64 batch): data/actions/&lt;act_type of req_data&gt;.json
///   GET|HEAD /assets/...   disk asset packages (range requests continue a partial download)
///   GET|HEAD /external/... downloaded textures; a name with no file answers a 1x1 blank PNG
///   GET  /matches/...      match files
/// A file in OverrideDir wins over the same file in the data folder.
/// </summary>
public static class GameServer {
    public const int DEFAULT_PORT = 18080;

    private const string DEFAULT_REQ_DATA = "none";

    /// <summary>1x1 transparent PNG, the placeholder of a texture that has no file.</summary>
    private static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

    /// <summary>A test's own data folder whose files win over the data folder's, file by file; null for none.</summary>
    public static string OverrideDir;

    private static readonly object sync = new object();
    private static HttpListener listener;
    private static string dataDir;

    /// <summary>Random seed of each user's last login, for "$randseed" in later replies.</summary>
    private static readonly ConcurrentDictionary<string, int> seeds = new ConcurrentDictionary<string, int>();

    /// <summary>Starts listening on 127.0.0.1:port; does nothing when already started.</summary>
    public static void Start(int port = DEFAULT_PORT, string dataDir = null) {
        lock (sync) {
            if (listener != null) return;
            GameServer.dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            HttpListener current = listener;
            Task.Run(() => Listen(current));
            Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ serving " + GameServer.dataDir);
        }
    }

    private static async Task Listen(HttpListener current) {
        while (true) {
            HttpListenerContext context;
            try {
                context = await current.GetContextAsync();
            } catch (Exception) {
                return;
            }
            _ = Task.Run(() => Handle(context));
        }
    }

    private static void Handle(HttpListenerContext context) {
        string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
        bool isPost = context.Request.HttpMethod == "POST";
        try {
            if (path == "startup") {
                JToken startup = ReadJson("startup.json");
                if (startup == null) {
                    Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("no startup.json"));
                } else {
                    Fill(startup, null, null);
                    Reply(context, 200, "application/octet-stream", Gzip(Encoding.UTF8.GetBytes(startup.ToString(Formatting.None))));
                }
            } else if (path == "login" && isPost) {
                HandleLogin(context, ReadForm(context.Request));
            } else if (path == "action" && isPost) {
                HandleAction(context, ReadForm(context.Request));
            } else if (path.StartsWith("assets/") || path.StartsWith("matches/")) {
                ServeFile(context, path, null);
            } else if (path.StartsWith("external/")) {
                ServeFile(context, path, BlankPng);
            } else {
                Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found: " + path));
            }
        } catch (Exception e) {
            Console.WriteLine("[server] " + context.Request.HttpMethod + " /" + path + " failed: " + e);
            try {
                Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            } catch (Exception) {
            }
        }
    }

    /// <summary>
    /// A login reply from login/&lt;act_type&gt;.json. The user id is the one the request names
    /// (login_standard) or a new one; the session key and random seed are new on every login.
    /// </summary>
    private static void HandleLogin(HttpListenerContext context, Dictionary<string, string> form) {
        JObject request = DecodeSignedRequest(form.GetValueOrDefault("loginrequest"));
        if (request == null) {
            Console.WriteLine("[server] login: unreadable loginrequest");
            Reply(context, 400, "text/plain", Encoding.UTF8.GetBytes("unreadable loginrequest"));
            return;
        }
        string actType = (string)request["act_type"];
        string userId = (string)request["act_data"]?["user_id"];
        if (string.IsNullOrEmpty(userId)) userId = "USR" + Random.Shared.Next(1000000, 10000000);
        string sessKey = Guid.NewGuid().ToString("N");
        seeds[userId] = Random.Shared.Next(1, int.MaxValue);

        Console.WriteLine("[server] login " + actType + " user " + userId);
        ReplyFromFile(context, "login/" + actType + ".json", actType, userId, sessKey);
    }

    /// <summary>
    /// An action batch: the queued actions only get logged; the reply is for req_data, the one
    /// request that waits for an answer, or an empty one when the batch carries none.
    /// </summary>
    private static void HandleAction(HttpListenerContext context, Dictionary<string, string> form) {
        JObject batch;
        try {
            batch = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(form.GetValueOrDefault("batchrequest") ?? string.Empty)));
        } catch (Exception) {
            Console.WriteLine("[server] action: unreadable batchrequest");
            Reply(context, 400, "text/plain", Encoding.UTF8.GetBytes("unreadable batchrequest"));
            return;
        }
        string userId = (string)batch["user_id"];
        string sessKey = (string)batch["sess_key"];
        string reqData = (string)batch["req_data"];

        foreach (JToken action in (batch["action"] as JArray) ?? new JArray()) {
            JObject queued = DecodeSignedRequest((string)action);
            Console.WriteLine("[server] action queued " + (queued == null ? "(unreadable)" : (string)queued["act_type"]));
        }

        if (string.IsNullOrEmpty(reqData) || reqData == DEFAULT_REQ_DATA) {
            ReplyJson(context, new JObject { ["error"] = "#0", ["ret_type"] = string.Empty, ["ret_data"] = new JObject() });
            return;
        }
        JObject request = DecodeSignedRequest(reqData);
        if (request == null) {
            Console.WriteLine("[server] action: unreadable req_data");
            Reply(context, 400, "text/plain", Encoding.UTF8.GetBytes("unreadable req_data"));
            return;
        }
        string actType = (string)request["act_type"];
        Console.WriteLine("[server] action " + actType + " user " + userId);
        ReplyFromFile(context, "actions/" + actType + ".json", actType, userId, sessKey);
    }

    /// <summary>{"error", "ret_type", "ret_data"} from a {"error", "ret_data"} data file; a request with no file is not found.</summary>
    private static void ReplyFromFile(HttpListenerContext context, string file, string actType, string userId, string sessKey) {
        JObject data = ReadJson(file) as JObject;
        if (data == null) {
            Console.WriteLine("[server] no data file " + file);
            Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("no data file " + file));
            return;
        }
        JToken retData = data["ret_data"] ?? new JObject();
        Fill(retData, userId, sessKey);
        ReplyJson(context, new JObject {
            ["error"] = (string)data["error"] ?? "#0",
            ["ret_type"] = actType,
            ["ret_data"] = retData
        });
    }

    /// <summary>
    /// DataSignUtils.getSignedRequest's form, base64(hex HMAC) + "." + base64(json): the json after
    /// the dot. Null when the text is not of that form.
    /// </summary>
    private static JObject DecodeSignedRequest(string signed) {
        if (string.IsNullOrEmpty(signed)) return null;
        int dot = signed.IndexOf('.');
        if (dot < 0) return null;
        try {
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(signed.Substring(dot + 1))));
        } catch (Exception) {
            return null;
        }
    }

    /// <summary>Replaces each token string value of the tree by its value, and "$user_id" property
    /// names by the user id.</summary>
    private static void Fill(JToken root, string userId, string sessKey) {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        IEnumerable<JToken> tokens = (root is JContainer container) ? container.DescendantsAndSelf() : new[] { root };
        foreach (JProperty named in tokens.OfType<JProperty>().Where(p => p.Name == "$user_id").ToList()) {
            named.Replace(new JProperty(userId ?? "", named.Value));
        }
        tokens = (root is JContainer refreshed) ? refreshed.DescendantsAndSelf() : new[] { root };
        foreach (JValue value in tokens.OfType<JValue>().ToList()) {
            if (value.Type != JTokenType.String) continue;
            string text = (string)value.Value;
            long offset;
            if (text == "$now") {
                value.Value = now;
            } else if ((text.StartsWith("$now+") || text.StartsWith("$now-")) && long.TryParse(text.Substring(4), out offset)) {
                value.Value = now + offset;
            } else if (text == "$user_id") {
                value.Value = userId;
            } else if (text == "$sess_key") {
                value.Value = sessKey;
            } else if (text == "$randseed") {
                int seed;
                value.Value = (long)(userId != null && seeds.TryGetValue(userId, out seed) ? seed : 0);
            }
        }
    }

    /// <summary>The file's full path, OverrideDir's first; null when neither folder has it.</summary>
    private static string FindFile(string relativePath) {
        if (OverrideDir != null) {
            string own = Path.Combine(OverrideDir, relativePath);
            if (File.Exists(own)) return own;
        }
        string shipped = Path.Combine(dataDir, relativePath);
        return File.Exists(shipped) ? shipped : null;
    }

    private static JToken ReadJson(string relativePath) {
        string file = FindFile(relativePath);
        if (file == null) return null;
        // Strings stay strings: a date-like text goes out as written.
        using (JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(file))) { DateParseHandling = DateParseHandling.None }) {
            return JToken.ReadFrom(reader);
        }
    }

    /// <summary>
    /// A file as it is, or the fallback when there is none. A range request "bytes=N-" gets the rest
    /// of the file from N, as RemoteFile asks to continue a partial download.
    /// </summary>
    private static void ServeFile(HttpListenerContext context, string relativePath, byte[] fallback) {
        string file = FindFile(relativePath);
        if (file == null && fallback == null) {
            Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found: " + relativePath));
            return;
        }
        byte[] bytes = file == null ? fallback : File.ReadAllBytes(file);
        string type = relativePath.EndsWith(".zip") ? "application/zip"
            : relativePath.EndsWith(".png") || file == null ? "image/png"
            : relativePath.EndsWith(".json") ? "application/json" : "application/octet-stream";

        string range = context.Request.Headers["Range"];
        long start;
        if (range != null && range.StartsWith("bytes=") && long.TryParse(range.Substring(6).Split('-')[0], out start)
            && start > 0 && start < bytes.Length) {
            context.Response.AddHeader("Content-Range", "bytes " + start + "-" + (bytes.Length - 1) + "/" + bytes.Length);
            Reply(context, 206, type, bytes.Skip((int)start).ToArray());
        } else {
            Reply(context, 200, type, bytes);
        }
    }

    /// <summary>The url-encoded form fields of a POST, as WWWForm sends them.</summary>
    private static Dictionary<string, string> ReadForm(HttpListenerRequest request) {
        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
            body = reader.ReadToEnd();
        }
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }

    private static byte[] Gzip(byte[] plain) {
        using (MemoryStream output = new MemoryStream()) {
            using (GZipStream gzip = new GZipStream(output, CompressionLevel.Optimal)) {
                gzip.Write(plain, 0, plain.Length);
            }
            return output.ToArray();
        }
    }

    private static void ReplyJson(HttpListenerContext context, JObject reply) {
        Reply(context, 200, "application/json", Encoding.UTF8.GetBytes(reply.ToString(Formatting.None)));
    }

    /// <summary>Sends the bytes, or only their length for a HEAD request.</summary>
    private static void Reply(HttpListenerContext context, int status, string contentType, byte[] body) {
        HttpListenerResponse response = context.Response;
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        if (context.Request.HttpMethod != "HEAD") response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
