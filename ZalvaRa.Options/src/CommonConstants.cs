namespace ZalvaRa.Options
{
	/// <summary>
	/// Values the options keep in the registry
	/// </summary>
	public static class CommonConstants
	{
		public const string REG_TRUE = "1";
		public const string REG_FALSE = "0";
	}
}
