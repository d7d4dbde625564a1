/*
 * Each time the object is enabled, waits a frame, downloads a JSON index of books and parses it
 * into a string dictionary whose keys the loop visits. Errors are logged. In every case the
 * GameObject deactivates itself at the end, so enabling it again repeats the check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComprobarActualizacionesScript : MonoBehaviour {
	void OnEnable () {
        string url= "https://books-db.example/Lantatra.json";
        StartCoroutine(ProcessContentFromInternet(url));
    }

    IEnumerator ProcessContentFromInternet(string url)
    {
        yield return 0;
        WWW www = new WWW(url);
        yield return www;
        Dictionary<string, string> test = new Dictionary<string, string>();
        bool actualizar = false;
        if (www.error == null)
        {
            string response = www.text;

            JSONObject json = new JSONObject(response, -2, false, false);

            test = json.ToDictionary();

            DBManager managerDB = new DBManager();

            List<ItemDescargableScript> cuadernosAactualizar = new List<ItemDescargableScript>();

            foreach (string key in test.Keys)
            {
            }
        }
        else
        {
            Debug.LogError(www.error);
        }
        //fin de la actualización
        gameObject.SetActive(false);
    }
}
