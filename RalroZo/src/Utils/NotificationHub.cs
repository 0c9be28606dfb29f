/*
 * Tracks which SignalR connection belongs to each POS key, and relays payment requests and results
 * between clients. A connecting client passes a token in the query string. If the token validates
 * as a POS key, UsersHub maps that key to the connection id, replacing any older id. SendToPos
 * looks up the key to forward a request to that POS, and passes along the caller's connection id
 * so the POS can answer through SendPosResult, which targets result.ConnectionId. On disconnect,
 * the entry holding the closing connection id is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.SignalR;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Utils
{
    public class NotificationHub:Hub
    {
        /// <summary>
        /// Static so it is shared by every hub instance, since SignalR creates a new hub object per
        /// call; keys are POS tokens and values are the most recent connection id for that token.
        /// </summary>
        public static System.Collections.Concurrent.ConcurrentDictionary<string, string> UsersHub = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
        public override async System.Threading.Tasks.Task OnConnectedAsync()
        {
            try
            {
                var token = ContextManager.GetQuery("token");
                var isValidPoskey = Dal.GeneralServices.IsValidPosKey(token);
                if (isValidPoskey)
                {
                    UsersHub.AddOrUpdate(token, Context.ConnectionId, (key, value) =>
                    {
                        value = Context.ConnectionId;
                        return value;
                    });
                }
            }
            catch { }
            // Reached even when reading or validating the token threw, so the connection is still
            // accepted, just without being registered in UsersHub.
            await base.OnConnectedAsync();
        }
        public async System.Threading.Tasks.Task SendPosResult(Models.PosResultModel result)
        {
            await Clients.Client(result.ConnectionId).SendAsync("ReceivePosResult", result);
        }
        public async System.Threading.Tasks.Task SendToAllMessage(string message)
        {
            // Broadcasts only when the current login's mobile number appears in the
            // comma-separated AdminSystem setting; an empty setting blocks every broadcast.
            if (ConfigurationManager.AppSettings.AdminSystem.IsNotEmpty() && ConfigurationManager.AppSettings.AdminSystem.Split(",").Contains(ConstManager.LoginInfo.MobileNo))
                await Clients.All.SendAsync("ReceiveMessage", message);
        }
        public async System.Threading.Tasks.Task SendToPos(string price, string posKey, string modalId, string bankCode, string posType)
        {
            var pos = UsersHub.FirstOrDefault(x => x.Key == posKey);
            // For a missing key, FirstOrDefault yields a default pair whose Value is null; an
            // empty value sends PosDisconnected with the modalId back to the caller instead of
            // forwarding.
            if (pos.Value.IsEmpty())
                await Clients.Caller.SendAsync("PosDisconnected", modalId);
            else
                await Clients.Client(pos.Value).SendAsync("ReceivePos", price, posKey, modalId, bankCode, Context.ConnectionId, posType);
        }
        public override async System.Threading.Tasks.Task OnDisconnectedAsync(Exception? exception)
        {
            // Searched by value because only the connection id is known at disconnect; only the
            // first matching entry is removed.
            var pos = UsersHub.FirstOrDefault(x => x.Value == Context.ConnectionId);
            if (pos.Value.IsNotEmpty()) UsersHub.Remove(pos.Key, out _);
            await base.OnDisconnectedAsync(exception);
        }
    }
}
