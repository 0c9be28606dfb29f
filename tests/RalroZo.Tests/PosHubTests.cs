/*
 * Connects two SignalR clients to the program's notificationHub, one acting as a POS device and
 * one as a cashier page, each identified by a coded key in the query string. A payment travels
 * from cashier to device through SendToPos and comes back through SendPosResult, addressed by the
 * cashier's connection id. A payment to an unknown key gets PosDisconnected, and a key that is not
 * coded is refused.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using RalroZo.Models;
using Utils;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class PosHubTests
    {
        private readonly ProgramHost _host;

        public PosHubTests(ProgramHost host) => _host = host;

        /// <summary>A hub connection with a key in the query, as the POS device and the cashier's page open it.</summary>
        private static HubConnection Connection(string key) =>
            new HubConnectionBuilder().WithUrl("http://127.0.0.1:80/notificationHub?token=" + Uri.EscapeDataString(key)).Build();

        /// <summary>
        /// WaitAsync throws TimeoutException after 20 seconds, so a message that never arrives
        /// fails the test instead of hanging it.
        /// </summary>
        private static async Task<T> Within<T>(TaskCompletionSource<T> source) =>
            await source.Task.WaitAsync(TimeSpan.FromSeconds(20));

        [Fact]
        public async Task ACashiersPaymentReachesThePosDeviceAndItsResultComesBack()
        {
            var posKey = "61|7001".CodeStringDotNet();
            await using var pos = Connection(posKey);
            await using var cashier = Connection("62|7002".CodeStringDotNet());
            var request = new TaskCompletionSource<(string Price, string ModalId, string BankCode, string CashierId, string PosType)>();
            // Handlers are attached before StartAsync so that no message is missed; the key
            // argument is received but not kept.
            pos.On<string, string, string, string, string, string>("ReceivePos", (price, key, modalId, bankCode, cashierId, posType) =>
                request.TrySetResult((price, modalId, bankCode, cashierId, posType)));
            var answer = new TaskCompletionSource<PosResultModel>();
            cashier.On<PosResultModel>("ReceivePosResult", result => answer.TrySetResult(result));
            await pos.StartAsync();
            await cashier.StartAsync();

            // The arguments are price, target key, modal id, bank code and POS type. The device
            // receives them with the cashier's connection id added, which the next assert checks.
            await cashier.InvokeAsync("SendToPos", "150000", posKey, "modal-1", "12", "1");
            var sent = await Within(request);
            Assert.Equal(("150000", "modal-1", "12", cashier.ConnectionId, "1"), sent);

            // The device answers to the connection id it was given, and the cashier gets the modal
            // id, amount and return code unchanged.
            await pos.InvokeAsync("SendPosResult", new PosResultModel { ConnectionId = sent.CashierId, ModalId = sent.ModalId, TotalAmount = sent.Price, ReturnCode = "00" });
            var result = await Within(answer);
            Assert.Equal(("modal-1", "150000", "00"), (result.ModalId, result.TotalAmount, result.ReturnCode));
        }

        [Fact]
        public async Task APaymentToAnUnknownKeyGetsPosDisconnected()
        {
            await using var cashier = Connection("62|7002".CodeStringDotNet());
            var disconnected = new TaskCompletionSource<string>();
            cashier.On<string>("PosDisconnected", modalId => disconnected.TrySetResult(modalId));
            await cashier.StartAsync();

            await cashier.InvokeAsync("SendToPos", "150000", "63|7003".CodeStringDotNet(), "modal-2", "12", "1");
            Assert.Equal("modal-2", await Within(disconnected));
        }

        [Fact]
        public async Task AKeyThatIsNotCodedCannotConnect()
        {
            await using var device = Connection("61|7001");
            // ThrowsAnyAsync accepts any exception type, so the test does not depend on how the
            // refusal surfaces.
            await Assert.ThrowsAnyAsync<Exception>(() => device.StartAsync());
        }
    }
}
