/*
 * Common response envelope whose lowercase names mirror the JSON keys that Newtonsoft
 * deserialization reads back.
 */
namespace SMSPanel.ArianTellWebService.Models
{
    public class ArianTellResponseModel
    {
        #region Fields And Properies

        public string message { get; set; }
        public bool succeeded { get; set; }
        public int resultCode { get; set; }

        #endregion
    }
}
