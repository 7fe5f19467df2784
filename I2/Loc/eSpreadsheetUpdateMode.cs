/*
 * Spreadsheet update modes, numbered in order: None is 0, Replace, Merge, AddNewTerms.
 */
namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
    {
        None,
		Replace,        
		Merge,
		AddNewTerms       
    }
}
