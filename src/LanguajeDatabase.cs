/*
 * Row type mapping the Languaje table's single name column.
 */
using UnityEngine;
using SQLite4Unity3d;


public class LanguajeDatabase
{	

	[PrimaryKey]
	public string name {get; set;}
	public override string ToString ()
	{
		return string.Format ("[name={0}]", name);
	}
}
