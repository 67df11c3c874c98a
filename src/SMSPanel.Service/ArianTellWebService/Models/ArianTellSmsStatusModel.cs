/*
 * Delivery status of one message part; every field is text except FullDelivery, so whoever reads
 * it must parse DateTime or PartNumber.
 */
using System;

namespace SMSPanel.ArianTellWebService.Models
{
    public class ArianTellSmsStatusModel
    {
        public string MessageId { get; set; }
        public string status { get; set; }
        public string Mobile { get; set; }
        public string PartNumber { get; set; }
        public string DateTime { get; set; }
        public bool FullDelivery { get; set; }
        public string SenderId { get; set; }
    }
}
