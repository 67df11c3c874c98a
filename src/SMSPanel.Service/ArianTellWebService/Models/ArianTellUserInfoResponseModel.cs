/*
 * User info response whose data holds the account name, sender IDs and the decimal credit that
 * GetCredit returns as text.
 */
namespace SMSPanel.ArianTellWebService.Models
{
    public class ArianTellUserInfoResponseModel : ArianTellResponseModel
    {
        public UserInfoModel data { get; set; }
    }

    public class UserInfoModel
    {
        public string userName { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public decimal credit { get; set; }
        public decimal mps { get; set; }
        public string[] senderIds { get; set; }
    }
}
