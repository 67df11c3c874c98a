/*
 * Talks to the ArianTell SMS HTTP API through RestSharp to get a bearer token, send bulk or
 * per-recipient messages and read account credit. Callers first call GetScopeToken and then pass
 * that token to SendGroupSms, ManyToManySendSms or GetCredit; the manager stores only the user
 * name and password, never the token. Each call builds its own RestClient for a fixed endpoint and
 * deserializes the reply with Newtonsoft only on HTTP 200. Other statuses yield an empty string,
 * an empty model or "0" rather than an exception, while exceptions in the token and send calls are
 * logged and rethrown.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using SMSPanel.ArianTellWebService.Models;
using SMSPanel.Common;
using Newtonsoft.Json;
using RestSharp;
using Slack.Services;

namespace SMSPanel.ArianTellWebService
{
    public class ArianTellSmsManager
    {
        #region Fields

        /// <summary>
        /// Credentials used only by the token request, set once in the constructor.
        /// </summary>
        private readonly string _userName;
        private readonly string _password;
        #endregion

        /// <summary>
        /// Read once when the type initializes: the environment variable overrides the default
        /// host, and the URLs below do not see later changes to it.
        /// </summary>
        static readonly string baseUrl = Environment.GetEnvironmentVariable("ARIANTELL_BASE_URL") ?? "https://smsapi.ariantel.ir";
        static readonly string accessTokenUrl = baseUrl + "/connect/token";
        static readonly string manyToManySendUrl = baseUrl + "/api/message/P2PBulk?returnLongId=true";
        static readonly string bulkSendUrl = baseUrl + "/api/message/bulk?returnLongId=true";
        static readonly string userInfoUrl = baseUrl + "/api/user/userinfo";

        public ArianTellSmsManager(string userName, string password)
        {
            this._userName = userName;
            this._password =password;
        }

        #region Public Methods


        /// <summary>
        /// Posts the credentials with scope ApiAccess and returns access_token from a 200 reply;
        /// any other status yields an empty string, so callers must check for it before using the
        /// token.
        /// </summary>
        public async Task<string> GetScopeToken()
        {
            try
            {
                string token = String.Empty;

                RestClient restClient = GetRestClient(url: accessTokenUrl);

                // With POST, RestSharp puts these parameters in the form-encoded body, not in the
                // query string.
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("username", _userName);
                request.AddParameter("password", _password);
                request.AddParameter("scope", "ApiAccess");

                var response = await restClient.ExecuteAsync(request);

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    ArianTellTokenResponseModel tokenResponseModel =
                        JsonConvert.DeserializeObject<ArianTellTokenResponseModel>(response.Content);
                    token = tokenResponseModel.access_token;
                }

                return token;
            }
            catch (Exception e)
            {
                // Only the stack trace is logged before the rethrow, so the caller still gets the
                // original exception.
                QuickLog.Log("GetScopeToken_Error", e.StackTrace.ToString(), "");

                throw;
            }
        }


        /// <summary>
        /// Sends one text to every number in DestinationAddress in a single JSON body;
        /// smsInOutBoxId only tags the Slack error message.
        /// </summary>
        public async Task<ArianTellSendResponseModel> SendGroupSms(ArianTellGroupSendRequestModel requestModel,
            string apiToken, int smsInOutBoxId)
        {
            // Declared outside the try so the catch block can report the raw body; it stays empty
            // if the failure happens before a response arrives.
            string responseContent = string.Empty;
            try
            {
                // Default result for non-200 replies: succeeded is false, resultCode is 0 and data
                // is null.
                ArianTellSendResponseModel sendResponseModel = new ArianTellSendResponseModel();

                RestClient restClient = GetRestClient(url: bulkSendUrl);

                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + apiToken);
                request.AddHeader("Content-Type", "application/json");

                var data = JsonConvert.SerializeObject(requestModel);

                // For a raw request body the content type serves as the parameter name, and the
                // serialized JSON is sent unchanged.
                request.AddParameter("application/json", data, ParameterType.RequestBody);
                IRestResponse response = await restClient.ExecuteAsync(request);

                responseContent = response.Content;

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    sendResponseModel = JsonConvert.DeserializeObject<ArianTellSendResponseModel>(response.Content);
                }

                return sendResponseModel;
            }
            catch (Exception e)
            {
                // Logs locally, reports to the smspanel Slack channel with the entity ID and
                // response body, then rethrows.
                QuickLog.Log("SendGroupArianTell", e.StackTrace.ToString(), "");
                SlackNotification.SendMessageToSlack($"SendGroupArianTell Error SMSInOutBoxId = {smsInOutBoxId}" +
                                                     "Message=" + e.Message + "ResponseContent=" + responseContent,
                    "smspanel");

                throw;
            }
        }

        /// <summary>
        /// Serializes the whole array as one JSON list, so each element carries its own sender,
        /// text and destination; two entries, for example, send two different texts in one request.
        /// </summary>
        public async Task<ArianTellSendResponseModel> ManyToManySendSms(
            ArianTellManyToManySendRequestModel[] manyToManySendList, string apiToken, int entityId)
        {
            string responseContent = String.Empty;
            try
            {
                // Same default as in SendGroupSms, returned unchanged when the status is not 200.
                ArianTellSendResponseModel sendResponseModel = new ArianTellSendResponseModel();

                RestClient restClient = GetRestClient(url: manyToManySendUrl);

                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + apiToken);
                request.AddHeader("Content-Type", "application/json");

                var data = JsonConvert.SerializeObject(manyToManySendList);

                request.AddParameter("application/json", data, ParameterType.RequestBody);
                IRestResponse response = await restClient.ExecuteAsync(request);

                responseContent = response.Content;
                
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    sendResponseModel = JsonConvert.DeserializeObject<ArianTellSendResponseModel>(response.Content);
                }

                return sendResponseModel;
            }
            catch (Exception e)
            {
                QuickLog.Log("ManyToManyArianTell_Error", e.StackTrace.ToString(), "");
                SlackNotification.SendMessageToSlack(
                    $"ManyToManyArianTell_Error , SMSInOutBoxId = {entityId}" + "Message=" + e.Message +
                    "ResponseContent=" + responseContent, "smspanel");

                throw;
            }
        }


        /// <summary>
        /// Reads the account credit from the user info endpoint with the given token; this method
        /// catches no errors, so they reach the caller directly.
        /// </summary>
        public async Task<string> GetCredit(string apiToken)
        {
            // Stays 0 when the status is not 200, so a failed call and a real zero balance both
            // come back as "0".
            decimal credit = 0;
            
                RestClient restClient = GetRestClient(url: userInfoUrl);

                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + apiToken);

                IRestResponse response = await restClient.ExecuteAsync(request);

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    ArianTellUserInfoResponseModel userInfoResposeModel =
                        JsonConvert.DeserializeObject<ArianTellUserInfoResponseModel>(response.Content);

                    // Expects the body to contain a data object; a reply without one makes this
                    // line throw.
                    credit = userInfoResposeModel.data.credit;
                }
            
            
                // decimal.ToString uses the current culture, so 1234.5 may come back as "1234,5"
                // on some hosts.
                return credit.ToString();
        }

        #endregion

        #region Auxiliary Methods

        /// <summary>
        /// Each call gets a new client bound to one full endpoint URL, so requests need no resource
        /// path.
        /// </summary>
        private RestClient GetRestClient(string url)
        {
            RestClient restClient = new RestClient(url);
            // -1 is passed through as an infinite timeout, so an endpoint that never answers
            // leaves the awaiting call pending indefinitely.
            restClient.Timeout = -1;
            return restClient;
        }

        #endregion
    }
}
