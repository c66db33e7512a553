namespace I2.Loc
{
	/// <summary>
	/// Generated from the game's terms: one property a term the scripts read, and Get for any term.
	/// </summary>
	public static class ScriptLocalization
	{
		public static string Get(string Term)
		{
			return LocalizationManager.GetTermTranslation(Term);
		}

		public static string PW_BuyFor { get{ return Get("PW_BuyFor"); } }
	}
}
