// Stand-in for the game's web sign-in server: in-memory accounts, routed by the request path's file name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace SignInServer
{
    public static class Server
    {
        class Acc { public string Name, Hash, Token; public int Level = 1, Exp, Kills, Deaths, Played, Won, Lost, Zombie; }

        // Keeps the host from taking Ctrl+C/SIGTERM away from the program that embeds it.
        class Life : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken c) => Task.CompletedTask;
            public Task StopAsync(CancellationToken c) => Task.CompletedTask;
        }

        static WebApplication app;
        static List<Acc> accs;
        static readonly object gate = new object();

        public static string Url { get; private set; }

        /// <summary>Starts on a free port of 127.0.0.1 with one old account; returns the base URL.</summary>
        public static string Start()
        {
            if (app != null) return Url;
            // One account from before sign-up asked for an e-mail (veteran / veteran): logging in with it offers the e-mail popup.
            accs = new List<Acc> { new Acc { Name = "veteran", Hash = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("veteran"))),
                Token = Guid.NewGuid().ToString("N"), Level = 2, Kills = 12, Deaths = 7, Played = 3, Won = 2, Lost = 1 } };
            var b = WebApplication.CreateSlimBuilder();
            b.Logging.ClearProviders();
            b.Services.AddSingleton<IHostLifetime, Life>();
            app = b.Build();
            app.Urls.Add("http://127.0.0.1:0");
            app.Run(Handle);
            app.Start();
            Url = app.Urls.First();
            return Url;
        }

        public static void Stop()
        {
            if (app == null) return;
            app.StopAsync().Wait();
            app.DisposeAsync().AsTask().Wait();
            app = null; Url = null;
        }

        static async Task Handle(HttpContext c)
        {
            var body = await new StreamReader(c.Request.Body).ReadToEndAsync();
            var q = QueryHelpers.ParseQuery(body);
            string F(string k) => q.TryGetValue(k, out var v) ? v.ToString() : "";
            string r;
            lock (gate) r = Answer(Path.GetFileName(c.Request.Path.Value ?? ""), F);
            if (r == null) { c.Response.StatusCode = 404; return; }
            c.Response.ContentType = "text/plain";
            await c.Response.WriteAsync(r);
        }

        static Acc ByName(string n) => accs.Find(a => string.Equals(a.Name, n, StringComparison.OrdinalIgnoreCase));

        static int Num(string s, int old) =>
            double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : old;

        static string Answer(string file, Func<string, string> f)
        {
            Acc a;
            switch (file.ToLowerInvariant())
            {
                case "register.php":
                    if (ByName(f("username")) != null) return "used";
                    accs.Add(new Acc { Name = f("username"), Hash = f("password"), Token = Guid.NewGuid().ToString("N") });
                    return "Registered Successfully";
                case "login.php":
                    a = ByName(f("username"));
                    if (a == null || a.Hash != f("password")) return "incorrect";
                    return string.Join(";", "success", a.Token, a.Name, a.Level, a.Exp, a.Kills, a.Deaths, a.Played, a.Won, a.Lost, a.Zombie);
                case "push.php":
                    a = accs.Find(x => x.Token == f("token"));
                    if (a == null) return "incorrect";
                    a.Level = Num(f("level"), a.Level); a.Exp = Num(f("exp"), a.Exp);
                    a.Kills = Num(f("kills"), a.Kills); a.Deaths = Num(f("deaths"), a.Deaths);
                    a.Played = Num(f("gamesPlayed"), a.Played); a.Won = Num(f("gamesWon"), a.Won);
                    a.Lost = Num(f("gamesLost"), a.Lost); a.Zombie = Num(f("zombieKills"), a.Zombie);
                    return "success";
                case "getposition.php":
                    a = ByName(f("username"));
                    return a == null ? "0" : (1 + accs.Count(x => x.Kills > a.Kills)).ToString();
                case "pushemail.php":
                    a = accs.Find(x => x.Token == f("token"));
                    var other = ByName(f("email"));
                    if (a == null || other != null && other != a) return "used";
                    a.Name = f("email");
                    return "success";
                case "leaderboard.php":
                    Func<Acc, int> key = f("id") == "Played" ? x => x.Played : x => x.Kills;
                    return string.Concat(accs.OrderByDescending(key).Select(x =>
                        string.Join(";", x.Name, x.Kills, x.Deaths, x.Level, x.Played, x.Won, x.Lost, x.Zombie) + " "));
                case "recover.php":
                    return ByName(f("email")) == null ? "Unsuccessful." : "success";
                default:
                    return null;
            }
        }
    }
}
