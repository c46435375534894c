// Stand-in for Combu, the account service. No account server is here, so it is not initialised
// unless a test's own call sets isInitialized; Update keeps the data and answers success.
using System;
using System.Collections.Generic;

namespace Combu
{
    public enum UserState { Offline, Playing }

    public class User
    {
        public UserState state;
        public readonly Dictionary<string, object> appCustomData = new Dictionary<string, object>();
        public void Update(Action<bool, string> callback) => callback(true, null);
    }

    public static class CombuManager
    {
        public static bool isInitialized;
        public static User localUser = new User();
    }
}
