/*
 * Holds what a download needs: the source URL and the notebook name used for file and folder
 * names, plus a state and a progress value stored for callers.
 */
using UnityEngine;

public class ItemDescargableScript{

	private string url;
	private string cuaderno;
	private int estado;
	private float progreso;

	public string Url{
		get { return url; }
		set { url = value; }
	}

	public string Cuaderno{
		get { return cuaderno; }
		set { cuaderno = value; }
	}

	public int Estado{
		get { return estado; }
		set { estado = value; }
	}

	public float Progreso{
		get { return progreso; }
		set { progreso = value; }
	}


}
