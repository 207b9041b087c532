// The stand-in for the bank's servers: the transport as 006's SyrorelConnection speaks
// it, in one code path. RequestKey/resetkey give the session its key in plain text and the ASP.NET_SessionId
// cookie; form posts come plain or as encrypt=<base64 AES-CBC-PKCS7> with the session key and the app's IV;
// JSON posts come in the envelope {encryptData, serviceKey, deviceInfo} (the robo API in plain JSON). A reply
// is encrypted where its request was. Handlers (Routes) see the decrypted fields and return an object.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    public sealed class Gateway : IDisposable
    {
        const string SessionCookie = "ASP.NET_SessionId";
        // The app's initial vector (006 SyrorelConnection.Constructor.cs).
        static readonly byte[] InitialVector = Encoding.UTF8.GetBytes("dalviromobile000");

        readonly HttpListener listener = new HttpListener();
        readonly ConcurrentDictionary<string, Session> sessions = new ConcurrentDictionary<string, Session>();
        readonly object handlerLock = new object();

        public Bank Bank { get; }

        internal Otps Otps { get; } = new Otps();

        /// <summary>The devices' sessions (a call that carries none, as the mobile operator's number check, looks here).</summary>
        internal IEnumerable<Session> Sessions => sessions.Values;

        /// <summary>Every line the gateway printed (calls, SMS), in order.</summary>
        public List<string> Lines { get; } = new List<string>();

        /// <summary>The address the app was built to call (the build setting BrasaRexServerHost).</summary>
        public static string Address =>
            "http://" + typeof(Gateway).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "BrasaRexServerHost").Value + "/";

        Gateway(string dataDir)
        {
            Bank = new Bank(dataDir);
        }

        /// <summary>Starts listening on <see cref="Address"/> with the store in <paramref name="dataDir"/>.</summary>
        public static Gateway Start(string dataDir)
        {
            var gateway = new Gateway(dataDir);
            Routes.Check();
            gateway.listener.Prefixes.Add(Address);
            gateway.listener.Start();
            Task.Run(gateway.Listen);
            return gateway;
        }

        public void Dispose()
        {
            listener.Close();
        }

        internal void Print(string line)
        {
            lock (Lines)
                Lines.Add(line);
            Console.WriteLine(line);
        }

        async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            try
            {
                string reply = Answer(context.Request, context.Response);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = reply.StartsWith("%PDF-") ? "application/pdf" : "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e)
            {
                Print("gateway error: " + e);
                context.Response.StatusCode = 500;
            }
            finally
            {
                try { context.Response.Close(); } catch (Exception) { }
            }
        }

        string Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string reply = AnswerCall(request, response);
            if (reply == "KEY_EXPIRED")
                Print($"{Endpoint(request.Url.AbsolutePath.TrimEnd('/'))} -> KEY_EXPIRED (a key this session does not hold)");
            return reply;
        }

        string AnswerCall(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            var session = FindSession(request.Cookies[SessionCookie]?.Value);
            var call = new Call(this, path, session);
            foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
                call.Form[key] = request.QueryString[key];
            bool encrypted = false;

            if (body.TrimStart().StartsWith("{"))
            {
                var json = JObject.Parse(body);
                if (json.TryGetValue("encryptData", StringComparison.OrdinalIgnoreCase, out var data))
                {
                    string serviceKey = (string)json.GetValue("serviceKey", StringComparison.OrdinalIgnoreCase);
                    session = FindSession(serviceKey) ?? session;
                    if (session?.Key == null)
                        return "KEY_EXPIRED";
                    call.Session = session;
                    encrypted = true;
                    body = Decrypt(session.Key, (string)data);
                    if (body == null)
                        return "KEY_EXPIRED";
                    json = body.Length == 0 ? new JObject() : JObject.Parse(body);
                }
                call.Body = json;
            }
            else
            {
                foreach (var (key, value) in ParseForm(body))
                    call.Form[key] = value;
                if (call.Form.TryGetValue("encrypt", out string sealedForm))
                {
                    if (session?.Key == null)
                        return "KEY_EXPIRED";
                    encrypted = true;
                    call.Form.Remove("encrypt");
                    string form = Decrypt(session.Key, sealedForm);
                    if (form == null)
                        return "KEY_EXPIRED";
                    foreach (var (key, value) in ParseForm(form))
                        call.Form[key] = value;
                }
            }
            call.Service = call.Form.TryGetValue("servicename", out string service) ? service : "";

            if (call.Service.Equals("requestkey", StringComparison.OrdinalIgnoreCase) || call.Service.Equals("resetkey", StringComparison.OrdinalIgnoreCase))
            {
                if (session == null)
                {
                    session = new Session(Guid.NewGuid().ToString("N"));
                    sessions[session.Id] = session;
                }
                response.SetCookie(new Cookie(SessionCookie, session.Id, "/"));
                // The session keeps its key (the app's concurrent calls may each ask for it); resetkey makes a new one.
                if (session.Key == null || call.Service.Equals("resetkey", StringComparison.OrdinalIgnoreCase))
                    session.Key = Encoding.UTF8.GetBytes(RandomText(32));
                Print($"{Endpoint(path)} {call.Service} -> key");
                return Encoding.UTF8.GetString(session.Key);
            }

            string reply = Routes.Run(call, handlerLock, out bool plain);
            return encrypted && !plain ? Encrypt(call.Session.Key, reply) : reply;
        }

        Session FindSession(string id) => id != null && sessions.TryGetValue(id, out var session) ? session : null;

        internal static string Endpoint(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static IEnumerable<(string, string)> ParseForm(string body)
        {
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                yield return (key, value);
            }
        }

        internal static string RandomText(int length)
        {
            const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789";
            return new string(Enumerable.Range(0, length).Select(_ => letters[RandomNumberGenerator.GetInt32(letters.Length)]).ToArray());
        }

        static string Encrypt(byte[] key, string text)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), InitialVector, PaddingMode.PKCS7));
        }

        /// <summary>The text sealed with the key, or null when it was sealed with another (an expired key).</summary>
        static string Decrypt(byte[] key, string base64)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            try
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(base64), InitialVector, PaddingMode.PKCS7));
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }

    /// <summary>A device's session: its key, and the customer it signed in as.</summary>
    public sealed class Session
    {
        public Session(string id) { Id = id; }

        public string Id { get; }
        public byte[] Key { get; set; }
        public string CustomerId { get; set; }

        /// <summary>What a multi-step job keeps between its calls (a pending transfer, ...).</summary>
        public Dictionary<string, object> Pending { get; } = new Dictionary<string, object>();
    }
}
