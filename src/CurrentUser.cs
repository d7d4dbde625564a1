/*
 * Row type for the CurrentUser table that DBManager reads and writes. ToString shows only name.
 */
using UnityEngine;
using SQLite4Unity3d;

public class CurrentUser
{
	[AutoIncrement, PrimaryKey]
    public string name {get; set;}
    public string version {get; set;}
    public string email {get; set;}
    public string pass{get;set;}

    public override string ToString ()
    {
        return string.Format ("[name={0}]", name);
    }
}
