/*
 * SQLite row describing a downloaded book: key, language, version and age; ToString prints the
 * key.
 */
using SQLite4Unity3d;

public class CuadernoDescargado
{

    public CuadernoDescargado() { }

    [PrimaryKey, AutoIncrement]
    public string cuaderno { get; set; }

    public string languaje { get; set; }
    public int version { get; set; }
    public int edad { get; set; }

    public override string ToString()
    {
        return string.Format("[name={0}]", cuaderno);
    }
}
