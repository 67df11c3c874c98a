/*
 * Wraps a sequence of delivery status entries that arrive as one hook payload.
 */
using System.Collections.Generic;

namespace SMSPanel.ArianTellWebService.Models
{
    public class ArianTellSmsStatusHookModel
    {
        public IEnumerable<ArianTellSmsStatusModel> HookModel { get; set; }
    }
}
