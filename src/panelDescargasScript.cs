/*
 * Panel for the book picked on the selection screen, with ActiveUserAge giving its 1-based number.
 * OnEnable sets the buttons from login and purchase state. descargar opens, buys or downloads the
 * full book, and descargarDemo does the same for the "_DEMO" key; downloads are queued through
 * DownloadsManager. Update polls DownloadsManager every frame for the started item's progress and
 * errors. Once the database lists the key, it switches the buttons to open the book.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class panelDescargasScript : MonoBehaviour
{
    public Text descrpLogin;
    public Text loginBtn;
    public Text descrpComprar;
    public Text comprarBtn;
    public Text descrpDemo;
    public Text demoBtn;

    public Text title;
    public Text btnCancelar;
    public Text percentTxt;
    public Text panelNoIternetTxt;

    public Button demoBtnImg;
    public GameObject gameObjectLogin;
    public GameObject gameObjectDemo;
    public GameObject panelDescargando;
    public GameObject descarga;
    public GameObject panelNoIternet;

    public Sprite btnImgDescarga;
    public Sprite btnImgNormal;

    public RawImage imgLantatra;

    private DBManager dBManager;

    /// <summary>
    /// Null until a download starts; close and Update use it to find the running download.
    /// </summary>
    private ItemDescargableScript itemDescarga;
    /// <summary>
    /// Either empty or "_DEMO"; Update appends it to the key it checks, so it must match the
    /// download that was started.
    /// </summary>
    private string demo;

    /// <summary>
    /// Used only for its cover list, selectedImages.
    /// </summary>
    public AgeSelectorScript forImages;

    private void OnEnable()
    {
        Debug.Log("OnEnable panelDescargasScript");
        this.demo = string.Empty;
        this.panelDescargando.SetActive(false);
        // Both branches set the same title; only the title line belongs to the else, so the cancel
        // label is set in every case.
        if(GameState.Instance.ActiveUserLanguaje.Contains("ES"))
        this.title.text = "Lantatra " + GameState.Instance.ActiveUserAge;
        else
            this.title.text = "Lantatra " + GameState.Instance.ActiveUserAge;
            this.btnCancelar.text = Utilities.getLocalizedMessage("cancelar");
        this.dBManager = new DBManager();

        // ActiveUserAge must be between 1 and the list's count; age 2 uses index 1.
        imgLantatra.texture = this.forImages.selectedImages[GameState.Instance.ActiveUserAge - 1];

        if (this.dBManager.getCurrentUser() != null)
        {
            this.gameObjectLogin.SetActive(false);

            // ISBN index is also age - 1.
            bool isBought = this.dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[GameState.Instance.ActiveUserAge - 1]);

            if (isBought)
            {
                this.descrpComprar.text = Utilities.getLocalizedMessage("descargar");
                this.comprarBtn.text = Utilities.getLocalizedMessage("descargar");
                this.gameObjectDemo.SetActive(false);
            }
            else
            {
                this.gameObjectDemo.SetActive(true);
                this.descrpComprar.text = "Hay que comprar";
                this.comprarBtn.text = Utilities.getLocalizedMessage("comprarBtn");
                // The demo key adds "_DEMO" to the book key, e.g. "1_ES_ES_DEMO".
                if (dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO"))
                {
                    this.demoBtn.text = Utilities.getLocalizedMessage("ver_demo");
                    this.demoBtnImg.image.sprite = this.btnImgNormal;
                }
                else
                {
                    this.demoBtn.text = Utilities.getLocalizedMessage("descargar_demo");
                    this.demoBtnImg.image.sprite = this.btnImgDescarga;
                }
            }
        }
        else
        {
            this.loginBtn.text = Utilities.getLocalizedMessage("conectar");
            this.descrpLogin.text = Utilities.getLocalizedMessage("conectarDescr");
            this.gameObjectLogin.SetActive(true);

            this.descrpComprar.text = "Hay que comprar";
            this.comprarBtn.text = Utilities.getLocalizedMessage("comprarBtn");
            this.gameObjectDemo.SetActive(true);

            this.descrpDemo.text = Utilities.getLocalizedMessage("probar");

            if (dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO"))
            {
                this.demoBtn.text = Utilities.getLocalizedMessage("ver_demo");
                this.demoBtnImg.image.sprite = this.btnImgNormal;
            }
            else
            {
                this.demoBtn.text = Utilities.getLocalizedMessage("descargar_demo");
                this.demoBtnImg.image.sprite = this.btnImgDescarga;
            }
        }
        this.panelNoIternet.SetActive(false);
        this.panelNoIternetTxt.text = Utilities.getLocalizedMessage("no_internet");

        // Progress display starts hidden until Update sees a running download.
        this.descarga.SetActive(false);
        this.percentTxt.text = string.Empty;
    }

    /// <summary>
    /// Removes the running download for this item, if any, before hiding the panel.
    /// </summary>
    public void close()
    {
        if (this.itemDescarga != null)
        {
            DownloadsManager.Instance.RemoveItem(DownloadsManager.Instance.isDownloadingPack(this.itemDescarga));
        }
        base.gameObject.SetActive(false);
    }

    public void descargarDemo()
    {
        // With the demo on disk, "_DEMO" is appended to the version so the viewer loads the demo
        // key; AgeSelectorScript.Start strips it again from the stored version.
        if (dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO"))
        {
            GameState.Instance.ActiveUserLanguaje += "_DEMO";
            GameState.Instance.ActiveUserUnit = 0;
            GameState.Instance.CurrentPageBookSelected = 0;
            SceneManager.LoadScene("PrinvipalViewerScene");
        }
        else if (!GameState.Instance.HasInternet)
        {
            this.panelNoIternet.SetActive(true);
        }
        else
        {
            this.panelNoIternet.SetActive(false);
            this.panelDescargando.SetActive(true);
            ItemDescargableScript itemCuaderno = new ItemDescargableScript();
            itemCuaderno.Cuaderno = GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO";
            itemCuaderno.Estado = 0;
            itemCuaderno.Progreso = 0f;
            // The URL is the book key plus ".zip".
            itemCuaderno.Url = "https://storage.example/lantatra/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO" + ".zip";
            this.itemDescarga = itemCuaderno;
            // Makes Update watch the demo key rather than the full book.
            this.demo = "_DEMO";
            DownloadsManager.Instance.StartNewDownload(this.itemDescarga);
        }
    }

    public void descargar()
    {
        // Same test as goNivel: the full book opens only if it is downloaded and purchased.
        if ((this.dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje)) && this.dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[GameState.Instance.ActiveUserAge - 1]))
        {
            GameState.Instance.ActiveUserUnit = 0;
            GameState.Instance.CurrentPageBookSelected = 0;
            SceneManager.LoadScene("PrinvipalViewerScene");
        }
        else if (!GameState.Instance.HasInternet)
        {
            this.panelNoIternet.SetActive(true);
        }
        else
        {
            this.panelNoIternet.SetActive(false);
            // Not logged in or not purchased sends the user to a store page. The "ES" test comes
            // first, so any version containing ES, e.g. "ES_ES", gets the first page.
            if ((this.dBManager.getCurrentUser() == null) || !this.dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[GameState.Instance.ActiveUserAge - 1]))
            {
                if (GameState.Instance.ActiveUserLanguaje.Contains("ES"))
                {
                    Application.OpenURL("https://shop.example/cv/2668-lantatra");
                }
                else if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    Application.OpenURL("https://shop.example/cv/4609-lantatra");
                }
                else
                {
                    Application.OpenURL("https://shop.example/es/3291-lantatra");
                }
            }
            else
            {
                this.panelDescargando.SetActive(true);
                ItemDescargableScript itemCuaderno = new ItemDescargableScript();
                itemCuaderno.Cuaderno = (GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje);
                itemCuaderno.Estado = 0;
                itemCuaderno.Progreso = 0f;
                itemCuaderno.Url = "https://storage.example/lantatra/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + ".zip";
                this.itemDescarga = itemCuaderno;
                // Clears any earlier demo suffix so Update watches the full book key.
                this.demo = string.Empty;
                Debug.Log("URL: "+ this.itemDescarga.Url);
                DownloadsManager.Instance.StartNewDownload(this.itemDescarga);
                Debug.Log("URL 2: " + this.itemDescarga.Url);
            }
        }
    }

    /// <summary>
    /// A running download whose progress floors to 0 or more and has no error shows its percent,
    /// e.g. 0.437 becomes floor(43.7) = 43, shown as "43 %". Losing reachability mid-download shows
    /// the error panel instead.
    /// </summary>
    private void Update()
    {
        Download download = null;
        if (this.itemDescarga != null)
        {
            download = DownloadsManager.Instance.isDownloadingPack(this.itemDescarga);
        }
        if (download != null)
        {
            if ((download.pack.Cuaderno == this.itemDescarga.Cuaderno) && (Mathf.Floor(download.DownloadProgress) >= 0) && !download.downloadError)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    this.descarga.SetActive(false);
                    this.panelNoIternet.SetActive(true);
                    this.panelNoIternetTxt.text = Utilities.getLocalizedMessage("err_descarga");
                    this.percentTxt.text = "Error";
                    this.panelDescargando.SetActive(false);
                }
                else
                {
                    this.panelNoIternet.SetActive(false);
                    this.descarga.SetActive(true);
                    this.percentTxt.text = Mathf.Floor((download.DownloadProgress * 100)) + " %";
                    this.percentTxt.gameObject.SetActive(true);
                    panelDescargando.SetActive(true);
                }
            }
            else if ((download.DownloadProgress == -1) || download.downloadError)
            {
                this.descarga.SetActive(false);
                this.panelNoIternet.SetActive(true);
                this.panelNoIternetTxt.text = Utilities.getLocalizedMessage("err_descarga");
                this.percentTxt.text = "Error";
                this.panelDescargando.SetActive(false);
            }
            else
            {
                this.descarga.SetActive(false);
            }
        }
        else if (dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + this.demo))
        {
            this.descarga.SetActive(false);
            this.panelDescargando.SetActive(false);
            this.percentTxt.gameObject.SetActive(false);
            // A finished, purchased full book relabels the buy button; a finished demo relabels
            // the demo button.
            if (this.demo.Equals(string.Empty) && this.dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[GameState.Instance.ActiveUserAge - 1]))
            {
                this.comprarBtn.text = Utilities.getLocalizedMessage("ir");
            }
            else
            {
                this.demoBtn.text = Utilities.getLocalizedMessage("ver_demo");
                this.demoBtnImg.image.sprite = this.btnImgNormal;
            }
        }
    }
}
