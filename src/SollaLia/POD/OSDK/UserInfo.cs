/*
 * User fields turned into JSON by OperationSupportInfo. api_version, "V1" by default, also forms
 * part of the log URL.
 */
namespace SollaLia.POD.OSDK
{
	internal class UserInfo
	{
		public string api_version = "V1";
		public int member_guid;
		public string member_account = string.Empty;
		public int game;
		public string game_server = string.Empty;
		public string game_account = string.Empty;
		public int char_level;
		public string char_id = string.Empty;
		public string device_id = string.Empty;
	}
}
