namespace I2.Loc
{
	// mirror of the enum in SpreadsheetData.cs, but here to make it 
    public enum eSpreadsheetUpdateMode
	{
		/// <summary>
		/// None is 0, the default when no update mode is chosen.
		/// </summary>
		None,
		Replace,
		Merge,
		AddNewTerms,
	};
}
