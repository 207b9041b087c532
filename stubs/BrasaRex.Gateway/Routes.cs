// The stand-in for the bank's servers: the route table, (endpoint, service name or JSON path) -> handler, made
// from the [Route] handlers of the area files (Landing.cs, Login.cs, Accounts.cs, ...), and the call that a
// handler sees. A call with no handler answers in the app's error shape (ErrorCode 9999).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    /// <summary>
    /// Marks a handler, a static method taking a <see cref="Call"/> and returning the reply object. The endpoint
    /// is an .aspx file name ("MobileService.aspx") with the form's servicename, or a JSON path from the host
    /// ("/Statement.Service/api/Statement/SubmitRequestStatement") with no service name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RouteAttribute : Attribute
    {
        public RouteAttribute(string endpoint, string service = "")
        {
            Endpoint = endpoint;
            Service = service;
        }

        public string Endpoint { get; }
        public string Service { get; }
    }

    /// <summary>A check the bank makes that fails: the reply carries this code and message.</summary>
    public sealed class BankError : Exception
    {
        public BankError(string code, string message) : base(message) { Code = code; }

        public string Code { get; }
    }

    /// <summary>A call that needs a signed-in session came on one that is not (the app shows its session time-out).</summary>
    public sealed class SignInNeeded : Exception { }

    static class Routes
    {
        static readonly Dictionary<(string, string), Func<Call, object>> Table = Build();

        static Dictionary<(string, string), Func<Call, object>> Build()
        {
            var table = new Dictionary<(string, string), Func<Call, object>>();
            foreach (var method in typeof(Routes).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                foreach (var route in method.GetCustomAttributes<RouteAttribute>())
                {
                    var key = (route.Endpoint.TrimEnd('/').ToLowerInvariant(), route.Service.ToLowerInvariant());
                    if (table.ContainsKey(key))
                        throw new InvalidOperationException($"route {route.Endpoint} {route.Service} has two handlers; {method.DeclaringType.Name}.{method.Name} is the second");
                    table.Add(key, method.CreateDelegate<Func<Call, object>>());
                }
            return table;
        }

        /// <summary>Builds the table now (a route with two handlers stops the start).</summary>
        public static void Check() => _ = Table.Count;

        /// <summary>Runs the call's handler (one at a time, as the store is one) and gives its reply as text.</summary>
        public static string Run(Call call, object handlerLock, out bool plain)
        {
            plain = false;
            string service = call.Service.ToLowerInvariant();
            if (!Table.TryGetValue((call.Path.ToLowerInvariant(), service), out var handler)
                && !Table.TryGetValue((call.Endpoint.ToLowerInvariant(), service), out handler))
                return Reply(call, Error("9999", "not served by the stand-in: " + (call.Service.Length > 0 ? call.Service : call.Path)));

            object result;
            lock (handlerLock)
            {
                try
                {
                    result = handler(call);
                }
                catch (BankError e)
                {
                    result = Error(e.Code, e.Message);
                }
                catch (SignInNeeded)
                {
                    call.Gateway.Print($"{call.Endpoint} {call.Service} -> not signed in (session time-out)");
                    plain = true;
                    return "HPMMM0266W";
                }
            }
            return Reply(call, result);
        }

        // Only the error fields: a reply type's own Result may be a list (a false there would not read).
        static JObject Error(string code, string message) =>
            new JObject { ["ErrorCode"] = code, ["ErrorMessage"] = message };

        static string Reply(Call call, object result)
        {
            string text;
            string code = "";
            if (result is string s)
            {
                text = s;
            }
            else
            {
                var token = result as JToken ?? JToken.FromObject(result ?? new JObject());
                if (token is JObject o)
                {
                    if (o["ErrorCode"] == null)
                        o["ErrorCode"] = "0000";
                    code = (string)o["ErrorCode"];
                    if (code != "0000" && o["ErrorMessage"] != null)
                        code += " " + o["ErrorMessage"];
                }
                text = token.ToString(Formatting.None);
            }
            call.Gateway.Print($"{call.Endpoint} {call.Service} -> {(code.Length > 0 ? code : "ok")}".Replace("  ", " "));
            return text;
        }
    }

    /// <summary>One call as its handler sees it: the decrypted fields, the session and the store.</summary>
    public sealed class Call
    {
        internal Call(Gateway gateway, string path, Session session)
        {
            Gateway = gateway;
            Path = path;
            Session = session;
        }

        public Gateway Gateway { get; }
        public Bank Bank => Gateway.Bank;

        /// <summary>The URL's path from the host, without a trailing '/'.</summary>
        public string Path { get; }

        /// <summary>The path's last part (MobileService.aspx, or the JSON method's name).</summary>
        public string Endpoint => Gateway.Endpoint(Path);

        /// <summary>The form's servicename ("" for JSON).</summary>
        public string Service { get; internal set; } = "";

        /// <summary>The form's fields (and a GET's query), decrypted; names compare without case.</summary>
        public Dictionary<string, string> Form { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A JSON call's request object, decrypted.</summary>
        public JObject Body { get; internal set; }

        public Session Session { get; internal set; }

        /// <summary>A field of the form, else a property of the JSON body, as text (null when absent).</summary>
        public string this[string name]
        {
            get
            {
                if (Form.TryGetValue(name, out string value))
                    return value;
                var token = Body?.GetValue(name, StringComparison.OrdinalIgnoreCase);
                return token == null || token.Type == JTokenType.Null ? null
                    : token.Type == JTokenType.Object || token.Type == JTokenType.Array ? token.ToString(Formatting.None) : (string)token;
            }
        }

        /// <summary>The customer this session signed in as; a call without one is answered with the session time-out.</summary>
        public JObject Customer => Session?.CustomerId == null ? throw new SignInNeeded() : Bank.Customer(Session.CustomerId);

        public void Print(string line) => Gateway.Print(line);

        /// <summary>Plays the SMS gateway: makes a 6-digit code and its reference, prints them, returns the reference.</summary>
        public string SendOtp(string mobile) => Gateway.Otps.Send(this, mobile);

        /// <summary>
        /// True when <paramref name="code"/> is the code sent with <paramref name="reference"/>, or with this
        /// session's last OTP where the app sends no reference back. A code is used once.
        /// </summary>
        public bool CheckOtp(string reference, string code) => Gateway.Otps.Check(Session, reference, code);
    }
}
