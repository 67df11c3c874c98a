// Stand-in for the ArianTel SMS web service: tokens, group and many-to-many sends, and the user's credit, on one loopback address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Web;
using SMSPanel.ArianTellWebService.Models;

namespace ArianTell
{
    public class ArianTellStandIn
    {
        #region Fields

        private readonly HttpListener _listener = new HttpListener();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly string _userName;
        private readonly string _password;
        private long _lastId;
        #endregion

        public decimal Credit { get; private set; }

        public ArianTellStandIn(string url, string userName, string password, decimal credit)
        {
            _userName = userName;
            _password = password;
            Credit = credit;
            _listener.Prefixes.Add(url);
            _listener.Start();
        }

        public static void Main(string[] args)
        {
            Console.WriteLine("ArianTel stand-in listening on " + args[0]);
            new ArianTellStandIn(args[0], args[1], args[2], decimal.Parse(args[3])).Run();
        }

        #region Public Methods

        public void Run()
        {
            while (true)
            {
                HttpListenerContext context = _listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                (int status, object answer) = Answer(context.Request, body);

                context.Response.StatusCode = status;
                if (answer != null)
                {
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(answer, answer.GetType()));
                }
                context.Response.Close();
            }
        }

        #endregion

        #region Auxiliary Methods

        private (int, object) Answer(HttpListenerRequest request, string body)
        {
            string path = request.Url.AbsolutePath;
            if (path == "/connect/token")
            {
                var form = HttpUtility.ParseQueryString(body);
                if (form["username"] != _userName || form["password"] != _password)
                    return (400, null);

                string token = Guid.NewGuid().ToString("N");
                _tokens.Add(token);
                return (200, new ArianTellTokenResponseModel
                {
                    access_token = token, expires_at = DateTime.UtcNow.AddHours(1).ToString("o"), scope = form["scope"]
                });
            }

            string authorization = request.Headers["Authorization"] ?? "";
            if (!authorization.StartsWith("Bearer ") || !_tokens.Contains(authorization.Substring(7)))
                return (401, null);

            if (path == "/api/message/bulk")
            {
                var group = JsonSerializer.Deserialize<ArianTellGroupSendRequestModel>(body);
                return Send(group.DestinationAddress.Select(number => new ArianTellManyToManySendRequestModel
                {
                    SourceAddress = group.SourceAddress, MessageText = group.MessageText, DestinationAddress = number
                }));
            }

            if (path == "/api/message/P2PBulk")
                return Send(JsonSerializer.Deserialize<ArianTellManyToManySendRequestModel[]>(body));

            if (path == "/api/user/userinfo")
                return (200, new ArianTellUserInfoResponseModel
                {
                    succeeded = true, resultCode = (int)ArianTellApiRecursiveCodeEnum.Succeeded,
                    data = new UserInfoModel { userName = _userName, credit = Credit }
                });

            return (404, null);
        }

        private (int, object) Send(IEnumerable<ArianTellManyToManySendRequestModel> messages)
        {
            var ids = new List<string>();
            foreach (var message in messages)
            {
                string id = (++_lastId).ToString();
                Credit--;
                ids.Add(id);
                Console.WriteLine($"{message.SourceAddress} -> {message.DestinationAddress}: {message.MessageText} (id {id})");
            }

            return (200, new ArianTellSendResponseModel
            {
                succeeded = true, resultCode = (int)ArianTellApiRecursiveCodeEnum.Succeeded, data = ids
            });
        }

        #endregion
    }
}
