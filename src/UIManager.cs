/*
 * Drives screen flow as a singleton kept across scene loads: it toggles the menu, loading, ready,
 * gameplay, game-over and settings panels, loads the play scene, fades music and calls the ads and
 * purchase managers. Gameplay code reports health, score and game over through SharedInstance. A
 * round runs OnPlayGamePressed, LoadGameScene, OnReadyGameOKPressed, ShowGameOverScreen, then
 * OnGameOverTapped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    #region Variables

    private static UIManager _instance;

    [SerializeField]
    private GameObject mainMenuScene;

    [SerializeField]
    private GameObject loadingScene;

    [SerializeField]
    private GameObject gamePlayScene;

    [SerializeField]
    private GameObject gameOverScene;

    [SerializeField]
    private GameObject settingsScene;

    [SerializeField]
    private GameObject readyGameScene;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Image healthbar;

    [SerializeField]
    private Text finalScoreText;

    private GameObject[] m_controllers;

    [SerializeField]
    private AudioSource musicSrc;

    #endregion

    #region Getters

    public static UIManager SharedInstance { get { return _instance; } }

    #endregion

    #region Mono Methods

    /// <summary>
    /// Keeps the first instance across scene loads and destroys any later copy at once, so
    /// SharedInstance refers to one object and its serialized panels.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        var products = new System.Collections.Generic.List<string> { "com.alratix.tank.recon.noads" };

        IAPManager.SharedInstance.InitIAP(products, products,
           "YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        AdsManager.SharedInstance.ShowBanner(true);
        AdsManager.SharedInstance.HideBanner(false);
    }

    void Update()
    {
        // While the game-over panel is showing, any key or button press returns to the main menu.
        if(Input.anyKeyDown && gameOverScene.activeSelf)
        {
            OnGameOverTapped();
        }
    }

    #endregion

    #region Button Actions

    public void OnRateUsPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.alratix.tank.recon");
    }

    public void OnSettingsPressed()
    {
        settingsScene.SetActive(true);
    }

    public void OnMoreGamesPressed()
    {
        AdsManager.SharedInstance.ShowMoreGames();
    }

    public void OnNoAdsPressed()
    {
        // A successful purchase stores the noads flag in PlayerPrefs and destroys both banners; a
        // failed result changes nothing.
        IAPManager.SharedInstance.OnProductPurchased += (string productID, bool result, string error, bool isConsumable) =>
        {
            if (result)
            {
                PlayerPrefs.SetInt("noads", 1);

                AdsManager.SharedInstance.DestoryBanner(true);
                AdsManager.SharedInstance.DestoryBanner(false);
            }
        };

        IAPManager.SharedInstance.PurchaseNonConsumableItem("com.alratix.tank.recon.noads");
    }

    public void OnPlayGamePressed()
    {
        mainMenuScene.SetActive(false);
        loadingScene.SetActive(true);

        StartCoroutine(LoadGameScene());

        ShowFullScreenAds();
    }

    public void OnCloseSettingsPressed()
    {
        settingsScene.SetActive(false);

        ShowFullScreenAds();
    }

    public void OnGameOverTapped()
    {
		// The scene load is started but not awaited, so the panels switch immediately.
		SceneManager.LoadSceneAsync("MainMenu");
        
        gameOverScene.SetActive(false);
        mainMenuScene.SetActive(true);
    }

    public void OnRestorePressed()
    {
        IAPManager.SharedInstance.OnProductRestored += (productID) =>
        {
			PlayerPrefs.SetInt("noads", 1);

			AdsManager.SharedInstance.DestoryBanner(true);
			AdsManager.SharedInstance.DestoryBanner(false);
        };

        IAPManager.SharedInstance.RestoreNonConsumableItem();
    }
    
    public void OnReadyGameOKPressed()
    {
        readyGameScene.SetActive(false);
        gamePlayScene.SetActive(true);

        // Needs an EnemySpawnerEndlessMode in the loaded scene; FindObjectOfType returns null
        // otherwise and this call throws.
        FindObjectOfType<EnemySpawnerEndlessMode>().StartGeneratingEnemies();
    }

    #endregion

    IEnumerator LoadGameScene()
    {     
		// Waits for the play scene to finish loading before swapping the loading panel for the
		// ready panel.
		yield return SceneManager.LoadSceneAsync("Base_01");
		
        readyGameScene.SetActive(true);
        loadingScene.SetActive(false);

        StartCoroutine(PauseMusic());

        AdsManager.SharedInstance.ShowBanner(false);
		AdsManager.SharedInstance.HideBanner(true);
    }

    public void UpdatePlayerHealthbar(float hp, float maxHp)
    {
        // Fill is the health fraction, for example 30 of 100 gives 0.3.
        healthbar.fillAmount = hp / maxHp;
    }

    public void UpdateScore(int score)
    {
        scoreText.text = "Score: " + score;
    }

    public void ShowGameOverScreen(int finalScore)
    {
        finalScoreText.text = "Score: " + finalScore;

        HideGameControllers();

        gamePlayScene.SetActive(false);
        gameOverScene.SetActive(true);

        StartCoroutine(PlayMusic());
		
        // Enables the first child of the object tagged DeathCam; a scene without that tag makes
        // this throw.
        GameObject.FindGameObjectWithTag("DeathCam").transform.GetChild(0).gameObject.SetActive(true);
        scoreText.text ="Score: 0";
        healthbar.fillAmount = 1f;

        ShowFullScreenAds();

        AdsManager.SharedInstance.ShowBanner(true);
 		AdsManager.SharedInstance.HideBanner(false);
    }

    void HideGameControllers()
    {
        // Looks up every active object tagged GameController at each call and deactivates it.
        m_controllers = GameObject.FindGameObjectsWithTag("GameController");

       	for(int i = 0;i < m_controllers.Length;i++)
        {
            m_controllers[i].SetActive(false);
        }
    }

    #region Audio

    IEnumerator PauseMusic()
    {
        // Volume drops by the frame time each frame, so a volume of 1 fades to silence in about
        // one second before the source pauses.
        while(musicSrc.volume > 0)
        {
            musicSrc.volume -= Time.deltaTime;   

            yield return null;
        }

        musicSrc.Pause();
    }

    IEnumerator PlayMusic()
    {
        musicSrc.Play();

        // Fades up at the same rate until reaching the stored _sfx level, defaulting to 1 when
        // unset.
        while (musicSrc.volume < PlayerPrefs.GetFloat("_sfx", 1))
        {
            musicSrc.volume += Time.deltaTime;

            yield return null;
        }
    }

    void ShowFullScreenAds()
    {
        // Random.Range with integers excludes the upper bound, so it yields 0, 1 or 2 and a video
        // interstitial is chosen one time in three.
        if (Random.Range(0, 3) == 1)
        {
            AdsManager.SharedInstance.ShowVideoInterstitialAds();
        }
        else
        {
            AdsManager.SharedInstance.ShowInterstitialAds();
        }
    }

    #endregion
}
