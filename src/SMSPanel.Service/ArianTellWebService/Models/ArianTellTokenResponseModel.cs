/*
 * Token endpoint reply, of which GetScopeToken in the manager reads only access_token.
 */
namespace SMSPanel.ArianTellWebService.Models
{
    public class ArianTellTokenResponseModel
    {
        public string access_token { get; set; }
        public string expires_at { get; set; }
        public string scope { get; set; }
    }
}
