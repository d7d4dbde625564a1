/// <summary>
/// Row type for the Marcadores table: one sheet's stars for a player, workbook, level, unit and language.
/// </summary>
public class Marcadores
{
	public int usuario { get; set; }
	public string cuaderno { get; set; }
	public string ficha { get; set; }
	public int puntuacion { get; set; }
	public int level { get; set; }
	public int unit { get; set; }
	public string idioma { get; set; }
}
