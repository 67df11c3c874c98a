/*
 * Send response that adds the list of strings the service returns in data.
 */
using System.Collections.Generic;

namespace SMSPanel.ArianTellWebService.Models
{
    public class ArianTellSendResponseModel : ArianTellResponseModel
    {
        public List<string> data { get; set; }
    }
}
