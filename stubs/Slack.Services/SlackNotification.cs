// Stand-in for Slack.Services, which posts to Slack: it writes the message with its channel to standard error.
using System;

namespace Slack.Services
{
    public static class SlackNotification
    {
        public static void SendMessageToSlack(string message, string channel)
        {
            Console.Error.WriteLine($"[slack #{channel}] {message}");
        }
    }
}
