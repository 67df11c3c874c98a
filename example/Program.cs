/*
 * Command-line demo of the SMS manager: it gets one token, prints the credit, sends the same text
 * to the given numbers twice (once as a single group request, once as one item per number), then
 * prints the credit again. Printing the credit before and after the sends lets the two readings be
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SMSPanel.ArianTellWebService;
using SMSPanel.ArianTellWebService.Models;

namespace Example
{
    public class Program
    {
        // args: <user> <password> <sender> <text> <number> [<number>...]
        public static async Task Main(string[] args)
        {
            // With fewer than four arguments, an args index further down throws. With exactly
            // four, the number list is empty.
            var manager = new ArianTellSmsManager(args[0], args[1]);
            string token = await manager.GetScopeToken();
            Console.WriteLine("token: " + token);
            Console.WriteLine("credit: " + await manager.GetCredit(token));

            // Every argument from the fifth on is a destination number.
            string[] numbers = args.Skip(4).ToArray();
            Print("SendGroupSms", await manager.SendGroupSms(new ArianTellGroupSendRequestModel
            {
                SourceAddress = args[2], MessageText = args[3], DestinationAddress = numbers
            }, token, 1));
            // Builds one item per number, each with the same sender and text as the group request.
            Print("ManyToManySendSms", await manager.ManyToManySendSms(numbers.Select(number =>
                new ArianTellManyToManySendRequestModel
                {
                    SourceAddress = args[2], MessageText = args[3], DestinationAddress = number
                }).ToArray(), token, 2));

            Console.WriteLine("credit: " + await manager.GetCredit(token));
        }

        private static void Print(string call, ArianTellSendResponseModel answer)
        {
            // A refused call can leave data null. The empty list keeps string.Join from throwing,
            // so nothing is printed after "ids".
            Console.WriteLine($"{call}: succeeded {answer.succeeded}, ids {string.Join(", ", answer.data ?? new List<string>())}");
        }
    }
}
