/*
 * Holds process-wide state shared across all requests: configuration values, online users,
 * reservations, document locks and a cached session id for a remote web API.
 * GetTalrozaAutoSessionIdAsync logs in once and reuses the resulting session id for 40 minutes;
 * the scheduled jobs depend on it. DocumentManager wraps changes to the DocumentLock list in one
 * private lock object so that concurrent requests do not interleave their updates. Locks are
 * matched by object name, document code and the current login's LockSerial, and JobSession clears
 * the locks of a session when that session expires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalroZo.Models;
using ObvoMex.Models;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Utils
{
    public class StaticManager
    {
        public static string ServerCpuId;
        public static System.Collections.Concurrent.ConcurrentDictionary<string, string> ConfigList
            = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

        public static ApplicationConfigModel<ConfigModel> ApplicationConfig { get; set; }

        
        public static readonly Dictionary<string, OnlineUserModel> OnlineUsers = new();
        public static List<ReserveModel> ReserveList = new();
        /// <summary>
        /// Mutated inside DocumentManager while its lock object is held.
        /// </summary>
        public static List<DocumentLockModel> DocumentLock = new();
        public static bool CkeckAgain = true;

        /// <summary>
        /// Pairs the cached session id with the time it was obtained; starting at DateTime.MinValue
        /// forces a login on the first call.
        /// </summary>
        private static KeyValuePair<string, DateTime> _StaticTalrozaSessionId = new(string.Empty, DateTime.MinValue);
        public static async System.Threading.Tasks.Task<string> GetTalrozaAutoSessionIdAsync()
        {
            try
            {
                // Example: an id obtained at 10:00 is returned unchanged until 10:40, and the
                // first call after that logs in again.
                if (DateTime.Now > _StaticTalrozaSessionId.Value.AddMinutes(40))
                {
                    var talrozaUser = ConfigurationManager.AppSettings.TalrozaUser;
                    var talrozaPassword = ConfigurationManager.AppSettings.TalrozaPassword;

                    var result = await Tools.ExecuteWebApiAsync<LoginInfoModel>(ApiManager.Talroza.GetLoginInfo2, new { talrozaUser, talrozaPassword, appName = "RalroZo" });
                    _StaticTalrozaSessionId = new KeyValuePair<string, DateTime>(result.SessionId, DateTime.Now);
                    CkeckAgain = true;
                }
            }
            catch (Exception ex)
            {
                // CkeckAgain allows one retry per run of failures: the first exception clears the
                // flag and calls again, and a second consecutive failure rethrows with the
                // original message. Any later successful login sets the flag back to true.
                if (CkeckAgain)
                {
                    CkeckAgain = false;
                    // The retry's return value is not used; the method returns whatever key is
                    // cached once the retry finishes.
                    await GetTalrozaAutoSessionIdAsync();
                }
                else
                    throw new Exception(ex.Message);
            }
            return _StaticTalrozaSessionId.Key;
        }
        public class DocumentManager
        {
            /// <summary>
            /// Monitor held around the DocumentLock reads and writes made in this class.
            /// </summary>
            private static readonly object _documentLockSync = new object();

            public static bool RemoveLock(string sessionId, string objectName, string sanadCode)
            {
                lock (_documentLockSync)
                {
                    // ToList takes a snapshot of the matches first, because removing items from
                    // the list while the Where query is enumerating it would throw.
                    StaticManager.DocumentLock.Where
                       (d => d.SessionId == sessionId && d.ObjectName == objectName && d.SanadCode == sanadCode && d.LockSerial == ConstManager.LoginInfo.LockSerial)
                       .ToList().ForEach(x => StaticManager.DocumentLock.Remove(x));
                }
                return true;
            }
            public static bool RemoveLockBySessionId(string sessionId)
            {
                lock (_documentLockSync)
                {
                    StaticManager.DocumentLock.Where
                       (d => d.SessionId == sessionId)
                       .ToList().ForEach(x => StaticManager.DocumentLock.Remove(x));
                }
                return true;
            }
            public static bool AddLock(string sessionId, string objectName, string code, string userName)
            {
                // For this one LockSerial value, no lock is recorded and true is returned.
                if (ConstManager.LoginInfo.LockSerial == "835718246666") return true;
                // Without a LockSerial, the lock could never be matched later by HasLock or
                // RemoveLock, so the call fails instead.
                if (ConstManager.LoginInfo.LockSerial.IsEmpty())
                    throw new Exception(ErrorManager.GetInstance().UserIdNotAvailablePleaseLoginAgain.Message);

                var sanadLock = new DocumentLockModel
                {
                    SessionId = sessionId,
                    SanadCode = code,
                    ObjectName = objectName,
                    UserName = userName,
                    EnteranceTime = DateTime.Now,
                    LockSerial = ConstManager.LoginInfo.LockSerial
                };
                lock (_documentLockSync)
                {
                    StaticManager.DocumentLock.Add(sanadLock);
                }
                return true;
            }
            /// <summary>
            /// Returns an empty DocumentLockModel when code is "-1", the matching lock if there is
            /// one, or null otherwise; default! only suppresses the nullable warning.
            /// </summary>
            public static DocumentLockModel HasLock(string objectName, string code)
            {
                if (code == "-1") return new DocumentLockModel();
                if (ConstManager.LoginInfo.LockSerial.IsEmpty())
                    throw new Exception(ErrorManager.GetInstance().UserIdNotAvailablePleaseLoginAgain.Message);

                lock (_documentLockSync)
                {
                    return StaticManager.DocumentLock.FirstOrDefault(d =>
                        d.ObjectName == objectName && d.SanadCode == code && d.LockSerial == ConstManager.LoginInfo.LockSerial
                        ) ?? default!;
                }
            }
            public static void ClearLocks()
            {
                lock (_documentLockSync)
                {
                    StaticManager.DocumentLock.Clear();
                }
            }

            /// <summary>
            /// Called by JobSession for expired sessions; it removes every lock held by that
            /// session, regardless of LockSerial or object.
            /// </summary>
            public static void ClearLocks(string sessionId)
            {
                lock (_documentLockSync)
                {
                    DocumentLock.RemoveAll(d => d.SessionId == sessionId);
                }
            }
            public static List<DocumentLockModel> GetAllLockedDocument()
            {
                return StaticManager.DocumentLock;
            }
        }
    }
}
