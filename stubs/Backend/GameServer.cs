// Stand-in for the game's web server: HTTP on 127.0.0.1 only, keeping users and their cards, and answering every url that
// LORDEREL's WebManager names in the formats it parses. The card catalogue is cards.tsv; every card's art is the blank
// placeholder card.png. Patreon is billing: the member check answers "not a member" and every code is refused; only a
// test's own call of SetMember makes a user a member. No mail is sent.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace Backend
{
    public sealed class GameServer : IDisposable
    {
        public class User
        {
            public string Nickname { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public List<int> Cards { get; set; } = new List<int>();
            public bool Member { get; set; }
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _usersFile;
        private readonly List<User> _users;
        private readonly List<string[]> _cards;
        private readonly string _image;

        /// <summary>Serves on a free loopback port; users are kept in usersFile when one is given.</summary>
        public GameServer(string usersFile = null)
        {
            _usersFile = usersFile;
            _users = usersFile != null && File.Exists(usersFile) ? JsonSerializer.Deserialize<List<User>>(File.ReadAllText(usersFile)) : new List<User>();
            _cards = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "cards.tsv")).Skip(1).Select(l => l.Split('\t')).ToList();
            _image = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "card.png")));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Address);
            _listener.Start();
            Task.Run(Serve);
        }

        public string Address { get; }

        /// <summary>Billing stand-in: only a test's own call makes a user a member.</summary>
        public void SetMember(string nickname) => Find(nickname).Member = true;

        public User Find(string id) => _users.FirstOrDefault(u => u.Nickname == id || u.Email == id);

        public void Dispose() => _listener.Close();

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { return; }
                NameValueCollection form = HttpUtility.ParseQueryString(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
                (int status, string body) = Answer(context.Request.Url.AbsolutePath.Trim('/'), form);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        private (int, string) Answer(string url, NameValueCollection form)
        {
            lock (_users)
            {
                User user = Find(form["ID"] ?? form["email"] ?? "");
                switch (url)
                {
                    case "users/login.php":
                        return user != null && user.Password == form["password"]
                            ? (200, $"email={user.Email};nickname={user.Nickname};password={user.Password}")
                            : (401, "Wrong nickname, email or password");
                    case "users/registerUser.php":
                        string nickname = form["nickname"] ?? "", email = form["email"] ?? "";
                        if (nickname == "" || email == "") return (400, "The nickname and the email are needed");
                        if (Find(nickname) != null || Find(email) != null) return (409, "The nickname or the email is taken");
                        _users.Add(new User { Nickname = nickname, Email = email, Password = form["password"] ?? "" });
                        return Saved("registered");
                    case "users/sendPassword.php":
                        return user != null ? (200, "sent") : (404, "There is no account with this email");
                    case "users/deleteUser.php":
                        return user != null && _users.Remove(user) ? Saved("deleted") : (404, "There is no such account");
                    case "users/verifyPatreonMember.php":
                        return user != null && user.Member ? (200, "member") : (402, "Not a member");
                    case "users/modifyPatreonCode.php":
                        return (402, "The code was refused");
                    case "cards/getTotalCards.php":
                        return (200, _cards.Count.ToString());
                    case "cards/getCurrentCards.php":
                        return user != null ? (200, string.Join(";", user.Cards)) : (404, "There is no such account");
                    case "cards/setCurrentCards.php":
                        if (user == null) return (404, "There is no such account");
                        user.Cards = user.Cards.Union((form["Cards"] ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse)).ToList();
                        return Saved("saved");
                    case "cards/getSpecificCards.php":
                        return (200, string.Join(";", _cards.Where(c => c[1] == form["game"]).Select(c => c[0])));
                    case "cards/getCards.php":
                        int offset = form["language"] == "spanish" ? 5 : 2;
                        return (200, string.Join("|", (form["positions"] ?? "").Split(';').Select(p => _cards.FirstOrDefault(c => c[0] == p)).Where(c => c != null)
                            .Select(c => $"name={c[offset]};shortDescription={c[offset + 1]};longDescription={c[offset + 2]};image={_image};position={c[0]}")));
                    default:
                        return (404, "Unknown url " + url);
                }
            }
        }

        private (int, string) Saved(string answer)
        {
            if (_usersFile != null)
            {
                File.WriteAllText(_usersFile, JsonSerializer.Serialize(_users));
            }

            return (200, answer);
        }
    }
}
