using System;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.CommonUI
{
    /// <summary>
    /// Checks an application login against the users table (written from WelcomeForm's call).
    /// </summary>
    internal static class UserChecker
    {
        /// <summary>
        /// True when a user with this login (any case) has this password MD5 (hex, any case).
        /// </summary>
        public static bool CheckUserInBase(string login, string passwordMd5)
        {
            using (IDataReader reader = UsersGateway.GetAll())
            {
                while (reader.Read())
                {
                    if (string.Compare(Convert.ToString(reader["Login"]), login, true) == 0)
                        return string.Compare(Convert.ToString(reader["Password"]), passwordMd5, true) == 0;
                }
            }
            return false;
        }
    }
}
