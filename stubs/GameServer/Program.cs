// Stand-in for the game's ranking server: players' names and their ink points for each level,
// kept in memory, answered over HTTP GET in the shape that the game's JSON models read. It
// listens on loopback at the port that GAME_SERVER names (default 127.0.0.1:8081). Written from
// the game's calls; not the server's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

public static class RankingServer
{
    /// <summary>The answer to a name that already has a user: 45 characters, as the game tells it apart.</summary>
    public const string UserExists = "{\"DataResponse\":null,\"Message\":\"User exists\"}";

    /// <summary>The answer to a rename: 54 characters, as the game tells it apart.</summary>
    public const string UserUpdated = "{\"DataResponse\":null,\"Message\":\"User name is updated\"}";

    public const string UserNotFound = "{\"DataResponse\":null,\"Message\":\"User not found\"}";

    class User
    {
        public long Id { get; set; }
        public string UserName { get; set; }
        public string FullName { get; set; }
    }

    public static void Main()
    {
        string server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:8081";
        int port = int.Parse(server.Substring(server.LastIndexOf(':') + 1), CultureInfo.InvariantCulture);
        HttpListener listener = Start(port);
        Console.WriteLine("Ranking server listening on http://127.0.0.1:" + port + "/");
        while (listener.IsListening) System.Threading.Thread.Sleep(1000);
    }

    /// <summary>Starts answering on 127.0.0.1 at the port; stopping the listener stops it.</summary>
    public static HttpListener Start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        List<User> users = new List<User>();
        Dictionary<(long user, int chapter, int level), double> points = new Dictionary<(long, int, int), double>();
        long nextId = 1;
        new System.Threading.Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                var q = context.Request.QueryString;
                string body;
                switch (context.Request.Url.AbsolutePath.TrimEnd('/'))
                {
                    case "/api/Users/GetAll":
                        body = Json(users);
                        break;
                    case "/api/Users/InsertUsers":
                        if (users.Any(u => u.UserName == q["UserName"]))
                        {
                            body = UserExists;
                        }
                        else
                        {
                            User user = new User { Id = nextId++, UserName = q["UserName"], FullName = q["FullName"] };
                            users.Add(user);
                            body = Json(new { user.Id });
                        }
                        break;
                    case "/api/Users/UpdateUsers":
                        User found = users.Find(u => u.Id.ToString(CultureInfo.InvariantCulture) == q["Id"]);
                        if (found == null)
                        {
                            body = UserNotFound;
                        }
                        else
                        {
                            found.FullName = q["FullName"];
                            found.UserName = q["UserName"];
                            body = UserUpdated;
                        }
                        break;
                    case "/api/Users/DeleteUsers":
                        long id = long.TryParse(q["Id"], out long d) ? d : -1;
                        users.RemoveAll(u => u.Id == id);
                        foreach (var key in points.Keys.Where(k => k.user == id).ToList()) points.Remove(key);
                        body = Json(true);
                        break;
                    case "/api/UsersPoint/UpdateUsersPoint":
                        long userId = long.TryParse(q["UserId"], out long u1) ? u1 : -1;
                        if (users.Any(u => u.Id == userId) && double.TryParse(q["Point"], NumberStyles.Float, CultureInfo.InvariantCulture, out double point))
                        {
                            points[(userId, Int(q["ChapterId"]), Int(q["LevelId"]))] = point;
                            body = Json(true);
                        }
                        else
                        {
                            body = UserNotFound;
                        }
                        break;
                    case "/api/UsersPoint/GetTop3":
                        int chapter = Int(q["ChapterId"]), level = Int(q["LevelId"]);
                        body = Json(points.Where(p => p.Key.chapter == chapter && p.Key.level == level)
                            .OrderBy(p => p.Value).Take(3)
                            .Select(p => new { users.First(u => u.Id == p.Key.user).FullName, Point = p.Value }));
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        body = UserNotFound;
                        break;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static int Int(string s) { return int.TryParse(s, out int i) ? i : 0; }

    static string Json(object data) { return JsonSerializer.Serialize(new { DataResponse = data }); }
}
