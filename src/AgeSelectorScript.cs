/*
 * Drives the book-selection screen and the user's session with the shop server. Start reads the
 * stored version from DBManager, localizes the labels and, if a user is saved and the device is
 * online, logs in again through metodo4 with the stored email and password; with no saved user and
 * a connection it only runs checkUpdates. metodo4 hashes the credentials, fetches and AES-decrypts
 * the user's purchases, saves those this device may hold and registers the device, then runs
 * checkUpdates and saves the user. goUser logs out through closeSession, and goNivel either opens
 * a book or shows the download panel. Shared state lives in GameState.Instance and the local
 * database.
 */
using SQLite4Unity3d;
using System;
using System.Collections;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class AgeSelectorScript : MonoBehaviour
{
    /// <summary>
    /// Created in Start; every other method reads it, so a call that arrives before Start would
    /// find it null.
    /// </summary>
    private DBManager dBManager;
    public Text eligeVer;
    public Text userTxt;
    public Text idiomTxt2;
    public Text idiomTxt;
    public Text btnCancelar;
    public Text tituloLogin;
    public Text textoIniciarSesion;
    public Text textPanelState;
    public Text txtSalir;
    public Text txtversion;
    public GameObject spinner;
    public GameObject userPanel;
    public GameObject downloadPanel;
    public GameObject userPanelState;
    public GameObject spinnerPanelState;
    public GameObject btnElegirVersion;
    public GameObject inhabilito2;
    public InputField mail;
    public InputField password;
    /// <summary>
    /// panelDescargasScript reads this list at index ActiveUserAge - 1, so entry 0 is the cover for
    /// book 1.
    /// </summary>
    public List<Texture> selectedImages;
    /// <summary>
    /// Index i matches ISBN index i in Update; for versions containing ES_ES, index 1 is hidden.
    /// </summary>
    public List<GameObject> btnsDemo;
    public RawImage marca;
    /// <summary>
    /// Counts calls to delete; the sixth and later calls wipe persistentDataPath.
    /// </summary>
    private int deleteNum;
    /// <summary>
    /// Prefixed to every string hashed into a password hash or request token in this class.
    /// </summary>
    private string salt = "YOUR_SALT";

	private void Start()
    {
        this.dBManager = new DBManager();
        // Strips the demo suffix so the session works with the base version, e.g. "ES_ES_DEMO"
        // becomes "ES_ES".
        GameState.Instance.ActiveUserLanguaje = this.dBManager.getLanguaje().Replace("_DEMO", string.Empty);
        UnityEngine.Debug.Log("verison languaje: " + GameState.Instance.ActiveUserLanguaje);
        this.spinner.SetActive(false);
        // Clears the unit and tempo selections so nothing from an earlier scene carries over.
        GameState.Instance.ActiveUserUnit = -1;
        GameState.Instance.CurrentBPM = -1;
        GameState.Instance.FromPopUp = false;
        // The raw stored value "undefined" means no version has been chosen yet. LoadScene does
        // not end this method, so the ES_ES check at the bottom still runs.
        if (this.dBManager.getLanguaje().Equals("undefined"))
        {
            SceneManager.LoadScene("VersionesScene2");
        }
        else
        {
            this.eligeVer.text = Utilities.getLocalizedMessage("Titulo_Escoje_Idioma");
            this.userTxt.text = Utilities.getLocalizedMessage("usuario");
            // The chained assignment gives both labels the same localized text.
            this.textoIniciarSesion.text = (this.tituloLogin.text = Utilities.getLocalizedMessage("conectar"));
            this.txtSalir.text = Utilities.getLocalizedMessage("salir");
            this.idiomTxt2.text = (this.idiomTxt.text = Utilities.getLocalizedMessage("idioma"));
            this.btnCancelar.text = Utilities.getLocalizedMessage("cancelar");

            // With a saved user, log in again silently to refresh purchases; metodo4 also runs
            // checkUpdates when it finishes.
            if (this.dBManager.getCurrentUser() != null)
            {
                this.userTxt.text = this.dBManager.getCurrentUser().name;
                if (GameState.Instance.HasInternet)
                {
                    base.StartCoroutine(this.metodo4(this.dBManager.getCurrentUser().email, this.dBManager.getCurrentUser().pass));
                }
            }
            else
            {
                if (GameState.Instance.HasInternet)
                {
                    base.StartCoroutine(this.checkUpdates());
                }

                this.userTxt.text = Utilities.getLocalizedMessage("conectar");
            }
        }

        // ES_ES versions hide the demo button of book 2 and show the inhabilito2 overlay; Update
        // repeats this every frame.
        if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES")) {
            inhabilito2.SetActive(true);
            btnsDemo[1].SetActive(false);
        }
    }

   
	/// <summary>
	/// Acts as a toggle: a logged-in user is logged out, otherwise the login panel opens and the
	/// download panel closes.
	/// </summary>
	public void goUser()
    {
        if (dBManager.getCurrentUser() != null)
        {
            // The user is removed before closeSession runs, but products are deleted only after
            // its server calls finish, so closeSession can still read them.
            dBManager.quitUser();
            this.userTxt.text = Utilities.getLocalizedMessage("conectar");
            base.StartCoroutine(this.closeSession());
        }                 
        else
        {
            this.downloadPanel.SetActive(false);
            this.userPanel.SetActive(true);
        }
    }

    /// <summary>
    /// For each stored product, posts a delDevice request and waits for it before the next one.
    /// Responses are not read, so the local products are deleted whatever the server answers.
    /// </summary>
    private IEnumerator closeSession()
    {
        this.textPanelState.text = string.Empty;
        this.spinnerPanelState.SetActive(true);
        foreach (Metronomo aux in dBManager.getProducts())
        {
            // Token input is salt + order detail id + this device's identifier.
            string ent = salt + aux.idDetail + SystemInfo.deviceUniqueIdentifier;
            byte[] stringBytesDeviceDel = System.Text.Encoding.ASCII.GetBytes(ent);
            byte[] hashedBytesNoSaltDeviceDel = new MD5CryptoServiceProvider().ComputeHash(stringBytesDeviceDel);
            // BitConverter gives dash-separated uppercase hex; removing dashes and lowercasing
            // gives plain lowercase hex, e.g. bytes 0xAB, 0x01 give "AB-01" and then "ab01".
            string hashedTokenAddDevide = BitConverter.ToString(hashedBytesNoSaltDeviceDel).Replace("-", string.Empty).ToLower();

            WWWForm formAddDevice = new WWWForm();
            formAddDevice.AddField("id_order_detail", aux.idDetail);
            formAddDevice.AddField("function", "delDevice");
            formAddDevice.AddField("device", SystemInfo.deviceUniqueIdentifier);
            formAddDevice.AddField("token", hashedTokenAddDevide);

            WWW wwwAddDevice = new WWW("https://shop.example/garbenor/", formAddDevice);
            yield return wwwAddDevice;
        }
        this.dBManager.deleteAllProducts();
        this.spinnerPanelState.SetActive(false);

        yield return 0;
    }

	public void closeUser()
    {
        this.userPanel.SetActive(false);
    }

	public void goInfo()
    {
    }

    public void goPutCalle()
    {
        Application.Quit();
    }

    public void goVersiones()
    {
        SceneManager.LoadScene("VersionesScene2");
    }

    /// <summary>
    /// number is the 1-based book number: book 2 with version "ES_ES" checks key "2_ES_ES" and ISBN
    /// index 1. The book opens only when it is both downloaded and purchased; otherwise
    /// ActiveUserAge is stored first because the download panel's OnEnable reads it.
    /// </summary>
    public void goNivel(int number)
	{
        if (this.dBManager.isDownloadedCuaderno(number + "_" + GameState.Instance.ActiveUserLanguaje) && dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[number-1]))
        {
            GameState.Instance.ActiveUserAge = number;
            GameState.Instance.ActiveUserUnit = 0;
            GameState.Instance.CurrentPageBookSelected = 0;
            this.spinner.SetActive(true);
            SceneManager.LoadScene("PrinvipalViewerScene");
        }
        else
        {
            GameState.Instance.ActiveUserAge = number;
            downloadPanel.SetActive(true);
        }
    }   

    private IEnumerator closeLecturaAviso()
    {
        yield return new WaitForSeconds(0.45f);
        yield break;
    }

    /// <summary>
    /// Waits 5.45 s and then starts closeLecturaAviso, which only waits a further 0.45 s.
    /// </summary>
    private IEnumerator timerCloseLecturaAviso()
    {
        yield return new WaitForSeconds(5.45f);
        base.StartCoroutine(this.closeLecturaAviso());
        yield break;
    }

    /// <summary>
    /// Reports true to the callback when the request finishes without an error, false otherwise.
    /// </summary>
    private IEnumerator checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("https://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
        yield break;
    }     

    public IEnumerator metodo4(string userm4, string pass)
    {
        // Waits one frame before touching the panel.
        yield return 0;
        bool todoOk = false;
        this.userPanelState.SetActive(true);
        this.textPanelState.text = string.Empty;
        this.spinnerPanelState.SetActive(true);

        // Turns 180 degrees every 300 seconds, about 0.6 degrees per second, looping linearly
        // until the object is deactivated.
        iTween.RotateBy(this.spinnerPanelState, iTween.Hash(new object[]
        {
                "z",
                -180f,
                "time",
                300f,
                "easetype",
                "linear",
                "looptype",
                iTween.LoopType.loop
        }));

        string passwordString = pass;

        string userString = userm4;

        // The password is sent only as lowercase hex MD5 of salt + password.
        string token1 = salt + passwordString;

        byte[] stringBytes = Encoding.ASCII.GetBytes(token1);

        byte[] hashedBytesNoSalt = new MD5CryptoServiceProvider().ComputeHash(stringBytes);

        string hashedString = BitConverter.ToString(hashedBytesNoSalt).Replace("-", string.Empty).ToLower();

        // Request token: MD5 hex of salt + user + the password hash computed above.
        string token2 = salt + userString + hashedString;

        stringBytes = Encoding.ASCII.GetBytes(token2);

        hashedBytesNoSalt = new MD5CryptoServiceProvider().ComputeHash(stringBytes);

        string hashedToken = BitConverter.ToString(hashedBytesNoSalt).Replace("-", string.Empty).ToLower();

        UnityEngine.Debug.Log("---MEtodo 4--");

        WWWForm form = new WWWForm();
        form.AddField("user", userString);
        form.AddField("passwd", hashedString);
        form.AddField("function", "getUser");
        form.AddField("token", hashedToken);

        WWW www = new WWW("https://shop.example/garbenor/", form);
        yield return www;
        if (www.error != null)
        {
            this.textPanelState.text = www.error;
        }
        else
        {
            // The reply body is AES-decrypted and read as ASCII JSON.
            string response1 = Encoding.ASCII.GetString(this.AES_Decrypt(www.bytes));

            // Replacing brackets with spaces keeps the length, so this is really a length test:
            // "[]" has length 2, below 5, and counts as an unknown user.
            if (response1.Replace('[', ' ').Replace(']', ' ').Length < 5)
            {
                this.spinnerPanelState.SetActive(false);
                this.textPanelState.text = Utilities.getLocalizedMessage("noExisteUsuario");
            }
            else
            {
                // Blanking the brackets turns a one-element JSON array into a bare object, which
                // JsonUtility can parse; it cannot parse a top-level array.
                userIdClass user = JsonUtility.FromJson<userIdClass>(response1.Replace('[', ' ').Replace(']', ' '));

                //Devuelve los detalles de las compras del usuario
                token1 = salt + user.id_customer;
                stringBytes = Encoding.ASCII.GetBytes(token1);

                hashedBytesNoSalt = new MD5CryptoServiceProvider().ComputeHash(stringBytes);

                string hashedTokenCustomer = BitConverter.ToString(hashedBytesNoSalt).Replace("-", string.Empty).ToLower();

                WWWForm form2 = new WWWForm();
                form2.AddField("id_customer", user.id_customer);
                form2.AddField("function", "getBooksBought");
                form2.AddField("token", hashedTokenCustomer);

                www = new WWW("https://shop.example/garbenor/", form2);
                yield return www;
                if (www.error != null)
                {
                    UnityEngine.Debug.Log(www.error);
                    this.spinnerPanelState.SetActive(false);
                    this.textPanelState.text = www.error;
                }
                else
                {
                    response1 = Encoding.ASCII.GetString(this.AES_Decrypt(www.bytes));

                    // The decrypted array is wrapped in an object with an items field because
                    // JsonUtility cannot parse a top-level array.
                    ProductsData loadedData = JsonUtility.FromJson<ProductsData>("{\"items\":" + response1 + "}");
                    UnityEngine.Debug.Log("{\"items\":" + response1 + "}");

                    if (loadedData.items.Length < 1)
                    {
                        this.textPanelState.text = Utilities.getLocalizedMessage("noCOmprasUsuario");
                    }
                    else
                    {
                        bool maxDevices = false;
                        string titulos = string.Empty;
                        // A purchase is accepted when this device is already in its list or the
                        // list has fewer than 4 devices. With 4 other devices it is rejected.
                        foreach (ProductItem aux in loadedData.items)
                        {
                            bool deviceSaved = false;
                            foreach (string auxId in aux.devices)
                            {
                                if (auxId.Equals(SystemInfo.deviceUniqueIdentifier))
                                {
                                    deviceSaved = true;
                                }
                            }
                            if (aux.devices.Length < 4 || deviceSaved)
                            {
                                // Only ISBNs this app knows about are saved locally and registered
                                // for this device.
                                foreach (string isbn in IdentificadoresAppScript.getIsbns())
                                {
                                    if (isbn.Equals(aux.isbn))
                                    {
                                        dBManager.saveLibroComprado(aux.isbn, aux.expiration, aux.id_order_detail);

                                        // The setDevice token hashes salt + order detail id,
                                        // without the device id that closeSession's delDevice
                                        // token includes.
                                        string ent = salt + aux.id_order_detail;
                                        byte[] stringBytesDevice = System.Text.Encoding.ASCII.GetBytes(ent);

                                        byte[] hashedBytesNoSaltDevice = new MD5CryptoServiceProvider().ComputeHash(stringBytesDevice);
                                        string hashedTokenAddDevide = BitConverter.ToString(hashedBytesNoSaltDevice).Replace("-", string.Empty).ToLower();

                                        WWWForm formAddDevice = new WWWForm();
                                        formAddDevice.AddField("id_order_detail", aux.id_order_detail);
                                        formAddDevice.AddField("function", "setDevice");
                                        formAddDevice.AddField("device", SystemInfo.deviceUniqueIdentifier);
                                        formAddDevice.AddField("token", hashedTokenAddDevide);

                                        www = new WWW("https://shop.example/garbenor/", formAddDevice);                             
                                        // Each registration is awaited in turn, but its response
                                        // is not read.
                                        yield return www;
                                    }
                                }
                            }
                            else
                            {
                                // Over the device limit, the book's title is added to the message
                                // and any local copy of the purchase is removed.
                                foreach (string isbn in IdentificadoresAppScript.getIsbns())
                                {
                                    if (isbn.Equals(aux.isbn))
                                    {
                                        UnityEngine.Debug.Log("aux.book: " + aux.ToString()+", aux.isbn: "+aux.isbn);
                                        titulos = titulos + "\n" + aux.book;
                                        maxDevices = true;
                                        dBManager.deleteProduct(isbn);
                                    }
                                }
                            }
                        }
                        this.spinnerPanelState.SetActive(false);
                        if (maxDevices)
                        {
                            // The font size set here is never reset, so later messages on this
                            // label keep size 45.
                            this.textPanelState.text = "Número máximo de activaciones superado: \n"+titulos;
                            this.textPanelState.fontSize = 45;
                        }
                        else
                        {
                            this.textPanelState.text = Utilities.getLocalizedMessage("siComprasUser");
                        }
                    }
                    todoOk = true;
                }
            }
        }
        // The status message shows for 2 s, checkUpdates runs to completion, and 2 s later the
        // panel hides.
        yield return new WaitForSeconds(2.0f);
        yield return StartCoroutine(this.checkUpdates());
        yield return new WaitForSeconds(2.0f);

        this.userPanelState.SetActive(false);
        if (todoOk)
        {
            // The raw email and password are stored so Start can repeat this login; the name is
            // the part before '@', so "user@host" gives "user".
            CurrentUser usr = new CurrentUser();
            usr.name = userString.Split('@')[0];
            usr.email = userString;
            usr.pass = passwordString;
            usr.version = GameState.Instance.ActiveUserLanguaje;

            this.dBManager.saveUser(usr);

            this.userTxt.text = usr.name;
            this.userPanel.SetActive(false);
        }
    }

    /// <summary>
    /// For books 1 and 2 downloaded in the current version, fetches a remote Book{i}.json whose
    /// body is read as an integer version. When shouldUpdateCuaderno says so, the book's folder is
    /// deleted.
    /// </summary>
    private IEnumerator checkUpdates()
    {
        UnityEngine.Debug.Log("Version: " + GameState.Instance.ActiveUserLanguaje);
        for (int i = 1; i <= 2; i++)
        {
            if (dBManager.isDownloadedCuaderno(i + "_" + GameState.Instance.ActiveUserLanguaje))
            {
                this.textPanelState.text = Utilities.getLocalizedMessage("ActualizacionTxt");
                string response = string.Empty;

                WWW wwwVersion = new WWW("https://books-db.example/Lantatra/" + GameState.Instance.ActiveUserLanguaje + "/" + "Book" + i + ".json");
                yield return wwwVersion;

                DBManager dbaux = new DBManager();

                if (wwwVersion.error == null)
                {
                    response = wwwVersion.text;
                }
                else
                {
                    // A failed request is treated as version 0.
                    response = "0";
                }
                // A body that is not a plain integer counts as version 0, as a failed request does.
                int version;
                int.TryParse(response, out version);
                if (dbaux.shouldUpdateCuaderno(i + "_" + GameState.Instance.ActiveUserLanguaje, version))
                {
                    UnityEngine.Debug.Log("Tenemos que borrar el libro: " + Application.persistentDataPath + "/" + i + "_" + GameState.Instance.ActiveUserLanguaje);
                    // Recursive delete; Directory.Delete throws if the folder is missing, which
                    // would end this coroutine.
                    System.IO.Directory.Delete(Application.persistentDataPath + "/" + i + "_" + GameState.Instance.ActiveUserLanguaje, true);
                }
            }
        }

        yield return 0;
    }

    /// <summary>
    /// Logs in with whatever the two input fields currently hold.
    /// </summary>
    public void login()
    {
        StartCoroutine(this.metodo4(this.mail.text, this.password.text));
    }

    public void salir()
    {
        Application.Quit();
    }

    /// <summary>
    /// Runs every frame. HasInternet only tells whether a network path exists, not whether the
    /// server answers.
    /// </summary>
    private void Update()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameState.Instance.HasInternet = false;
        }
        else
        {
            GameState.Instance.HasInternet = true;
        }

        // Assumes at least two ISBNs and two demo buttons. For an unpurchased book in an ES_ES
        // version, button i is not reactivated; only button 1 is hidden and the overlay shown.
        for (int i = 0; i < 2; i++)
        {
            if(dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[i]))
            {
                btnsDemo[i].SetActive(false);
            }
            else if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES"))
            {
                inhabilito2.SetActive(true);
                btnsDemo[1].SetActive(false);
            }
            else
            {
                btnsDemo[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hidden reset: the first five calls only count. The sixth deletes persistentDataPath
    /// recursively and quits; if the folder is absent, the path is shown instead.
    /// </summary>
    public void delete()
    {
        this.deleteNum++;
        if (this.deleteNum > 5)
        {
            if (Directory.Exists(Application.persistentDataPath))
            {
                this.txtversion.text = "Borrado, cerrar y abrir";
                Directory.Delete(Application.persistentDataPath, true);
                Application.Quit();
            }
            else
            {
                this.txtversion.text = "Error, borrar a mano: " + Application.persistentDataPath;
            }
        }
    }

    /// <summary>
    /// Converts the string to ASCII bytes, so any character outside ASCII becomes '?' before
    /// decryption.
    /// </summary>
    public string DecryptFile(string textToDecript)
    {
        byte[] fromEncrypt = UnicodeEncoding.ASCII.GetBytes(textToDecript);

        return UnicodeEncoding.ASCII.GetString(AES_Decrypt(fromEncrypt));
    }

    /// <summary>
    /// AES (128-bit block) in CBC mode with a fixed key and IV; RijndaelManaged uses PKCS7 padding
    /// by default. Assigning Key resets KeySize to that array's length, and IV must be 16 bytes to
    /// fit the block.
    /// </summary>
    public byte[] AES_Decrypt(byte[] bytesToBeDecrypted)
    {
        byte[] decryptedBytes = null;
       
        using (MemoryStream ms = new MemoryStream())
        {
            using (RijndaelManaged AES = new RijndaelManaged())
            {
                AES.KeySize = 256;
                AES.BlockSize = 128;
                AES.Key = UnicodeEncoding.ASCII.GetBytes("YOUR_AES_KEY_16B");
                AES.IV = UnicodeEncoding.ASCII.GetBytes("YOUR_AES_IV_16BY");
                AES.Mode = CipherMode.CBC;

                // The decryptor writes plaintext into ms. Close flushes the final block and strips
                // padding, so ms.ToArray must come after it; bad padding or a wrong key throws
                // there.
                using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                    cs.Close();
                }
                decryptedBytes = ms.ToArray();
            }
        }

        return decryptedBytes;
    }

}
