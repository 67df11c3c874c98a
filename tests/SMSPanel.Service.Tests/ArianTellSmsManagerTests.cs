using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ArianTell;
using SMSPanel.ArianTellWebService;
using SMSPanel.ArianTellWebService.Models;
using Xunit;

namespace SMSPanel.Service.Tests
{
    public class ArianTellFixture
    {
        public ArianTellStandIn StandIn { get; }

        public ArianTellFixture()
        {
            // Port 0 lets the system choose a free port. The probe is stopped so that HttpListener
            // can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Environment.SetEnvironmentVariable("ARIANTELL_BASE_URL", url);
            // HttpListener needs prefixes that end in "/". The starting credit is a whole number
            // from 100 to 999.
            StandIn = new ArianTellStandIn(url + "/", "demo", "secret", new Random().Next(100, 1000));
            // Run never returns, so it is moved to a pool thread and the constructor can finish.
            Task.Run(StandIn.Run);
        }
    }

    public class ArianTellSmsManagerTests : IClassFixture<ArianTellFixture>
    {
        private readonly ArianTellFixture _fixture;
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets a new manager while
        /// sharing the one fixture.
        /// </summary>
        private readonly ArianTellSmsManager _manager = new ArianTellSmsManager("demo", "secret");

        public ArianTellSmsManagerTests(ArianTellFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task GetScopeToken_RightPassword_GivesToken()
        {
            Assert.NotEmpty(await _manager.GetScopeToken());
        }

        [Fact]
        public async Task SendGroupSms_TwoNumbers_AnswersTwoIds()
        {
            var requestModel = new ArianTellGroupSendRequestModel
            {
                SourceAddress = "3000", MessageText = "Hello", DestinationAddress = new[] { "09120000001", "09120000002" }
            };

            var answer = await _manager.SendGroupSms(requestModel, await _manager.GetScopeToken(), 1);

            Assert.True(answer.succeeded);
            Assert.Equal(2, answer.data.Count);
        }

        [Fact]
        public async Task ManyToManySendSms_TwoItems_AnswersTwoIds()
        {
            var items = new[]
            {
                new ArianTellManyToManySendRequestModel { SourceAddress = "3000", MessageText = "Hi", DestinationAddress = "09120000001" },
                new ArianTellManyToManySendRequestModel { SourceAddress = "3001", MessageText = "Bye", DestinationAddress = "09120000002" }
            };

            var answer = await _manager.ManyToManySendSms(items, await _manager.GetScopeToken(), 1);

            Assert.True(answer.succeeded);
            Assert.Equal(2, answer.data.Count);
        }

        [Fact]
        public async Task GetCredit_AnswersTheCreditLeft()
        {
            string credit = await _manager.GetCredit(await _manager.GetScopeToken());

            Assert.Equal(_fixture.StandIn.Credit.ToString(), credit);
        }

        [Fact]
        public async Task RefusedCalls_AnswerEmptyTokenZeroCreditAndNoIds()
        {
            Assert.Empty(await new ArianTellSmsManager("demo", "wrong").GetScopeToken());
            Assert.Equal("0", await _manager.GetCredit("unknown"));

            var answer = await _manager.SendGroupSms(new ArianTellGroupSendRequestModel
            {
                SourceAddress = "3000", MessageText = "Hello", DestinationAddress = new[] { "09120000001" }
            }, "unknown", 1);

            Assert.False(answer.succeeded);
            // A refused send leaves data null, not an empty list.
            Assert.Null(answer.data);
        }
    }
}
