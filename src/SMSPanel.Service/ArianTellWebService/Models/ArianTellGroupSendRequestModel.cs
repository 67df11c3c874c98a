/*
 * Request body that sends one message text from one sender to many destination numbers.
 */
namespace SMSPanel.ArianTellWebService.Models
{
    public class ArianTellGroupSendRequestModel
    {
        public string SourceAddress { get; set; }
        public string MessageText { get; set; }
        public string[] DestinationAddress { get; set; }
    }
}
