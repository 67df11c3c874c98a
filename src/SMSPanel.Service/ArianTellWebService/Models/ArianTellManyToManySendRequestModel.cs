/*
 * One entry of a many-to-many send, with its own sender, text and single destination number.
 */
namespace SMSPanel.ArianTellWebService.Models
{
    public class ArianTellManyToManySendRequestModel
    {
        public string SourceAddress { get; set; }
        public string MessageText { get; set; }
        public string DestinationAddress { get; set; }
    }
}
