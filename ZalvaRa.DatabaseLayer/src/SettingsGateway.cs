/*
 * Reads settings rows, one by id or all of them, returning open readers on Gateway's shared
 * connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class SettingsGateway
    {
		public static IDataReader Find(int settingID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "SELECT * FROM settings WHERE SettingID = @id";
				command.Parameters.AddWithValue("@id", settingID);
				return command.ExecuteReader();
			}
		}

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "SELECT * FROM settings";
				return command.ExecuteReader();
			}
		}
    }
}
