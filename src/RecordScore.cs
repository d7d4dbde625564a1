/// <summary>
/// One sheet's result as DBManager reads and stores it: player, workbook, sheet, stars and age level.
/// </summary>
public class RecordScore
{
	public int UserID { get; set; }
	public string Workbook { get; set; }
	public string Sheet { get; set; }
	public int Stars { get; set; }
	public int Level { get; set; }
}
