/// <summary>
/// Row type for the Metronomo table; each property maps to the column of the same name.
/// </summary>
public class Metronomo
{
	public string nbsi { get; set; }
	public string buffer { get; set; }
	public string idDetail { get; set; }
}
