/*
 * SQLite row class for a user: name, identifier and cara; ToString prints only the name.
 */
using SQLite4Unity3d;

public class ActiveUser
{

    public ActiveUser() { }

    [PrimaryKey, AutoIncrement]
    public string name { get; set; }

    public int identifier { get; set; }

    public int cara { get; set; }

    public override string ToString()
    {
        return string.Format("[name={0}]", name);
    }
}
