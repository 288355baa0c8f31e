using Assets.Scripts.Util;
using LitJson;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class IntroLoading : MonoBehaviour
{
    public GameObject introUIGroup;
    public GameObject initLoadingUIGroup;
    public UILabel loadingLabel;
    public UILabel versionLabel;
    public UILabel loadingLabelDesc;
    public GameObject camera;
    public GameObject guiCamera;
    public System.Collections.Generic.List<string> playMovies;
    public int nowPlayMoiveIndex;

    // 애플 개인 정보 설정 관련 Text
    public GameObject applyTextDialog;
    
    // 아이폰X Resolution 문제때문에 추가
    public UIRoot uiRoot;
    public UIAnchor topRightAnchor;
    public GameObject BG;
    public GDPRController gdprController;

    bool isTopEnable;
    bool isBottomEnable;
    public GameObject topSelected;
    public GameObject bottomSelected;

    void Awake()
    {
        PlatformToolsManager.Instance.Initialize();

        playMovies = new System.Collections.Generic.List<string>();
        FacebookManager.Instance.Initialize();

        if (PlatformToolsManager.Instance.isiPhoneXDevice)
        {
            uiRoot.fitWidth = true;
            uiRoot.fitHeight = false;
            topRightAnchor.pixelOffset = new Vector2(0, -100.0f);
            BG.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        else
        {
            uiRoot.fitWidth = false;
            uiRoot.fitHeight = true;
        }

        Common.GetGDPRCountryCode();

        introUIGroup.SetActive(false);
        initLoadingUIGroup.SetActive(false);

#if !UNITY_EDITOR
		// Java API 18~19 버전은 해상도가 16:9 원본보다 높을 경우 GC 시스템에서 문제가 있어서 강제로 16:9로 고정
        if ((float)Screen.height / Screen.width > (16.0f / 9.0f))
        {
            Screen.SetResolution(Screen.height / 16 * 9, Screen.height, true);
        }

		// 특정 안드로이드 기기에서 FPS 이상현상 조치 코드
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 35;


#endif

        Debug.Log(PlatformToolsManager.Instance.clientVersion + " " + PlatformToolsManager.Instance.clientVersionCode);
        versionLabel.text = "VER." + PlatformToolsManager.Instance.clientVersion + " " + PlatformToolsManager.Instance.clientVersionCode;
    }

    // Use this for initialization
    public void Start()
    {
        Prefs.Initialize();
        LoginManager.Instance.Initialize();

        LocalStringDatabase.Initialize(Common.GetSystemLanguage());

        SocialManager.Instance.Initialize();
        ShowSplash();
    }

    // 애플 개인 정보 설정 관련 Text 동의 처리
    public void OnApplyPrivateTop()
    {

        isTopEnable = !isTopEnable;
        topSelected.SetActive(isTopEnable);

        if (isBottomEnable && isTopEnable)
            Prefs.SetBoolean(PrefsKeys.ApplyPrivate, true);
    }

    public void OnApplyPrivateBottom()
    {
        isBottomEnable = !isBottomEnable;
        bottomSelected.SetActive(isBottomEnable);

        if (isBottomEnable && isTopEnable)
            Prefs.SetBoolean(PrefsKeys.ApplyPrivate, true);
    }

    public void OnCheckGDPR()
    {
        if(Prefs.GetBoolean(PrefsKeys.is_GDPR_EU_Country, true))
        {
            StartCoroutine(gdprController.Initialize(OnAgreeGDPR, true));
        }
        else
        {
            Common.isGDPRCountry = false;
            OnAgreeGDPR();
        }
    }

    public void OnAgreeGDPR()
    {
        StartCoroutine(LoadingText());
        StartCoroutine(GameLoadingStart());
    }

    public IEnumerator StartLoading()
    {
        // 시작 splash 일정시간 보여주고 start 시키기.
        introUIGroup.SetActive(true);
        yield return new WaitForSeconds(2.0f);

        introUIGroup.SetActive(false);
        initLoadingUIGroup.SetActive(true);


        // 한국 이면서 개인정보 ~ 설정 버튼 누르지 않은 경우
        if (Common.GetDeviceLangByAds() == "kr" && Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false)==false)
        {
            // 활성화 시켜주고
            applyTextDialog.SetActive(true);

            // 동의 버튼 누를 때 까지
            while (Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false) == false)
                yield return null;
        }

        // 개인정보 설정 동의를 했거나 한국 단말기가 아니므로, 
        // GDPR 체크 후 로딩

        applyTextDialog.SetActive(false);
        OnCheckGDPR();

        yield return null;

    }

    public void EndLoginCheck()
    {
    }

    private IEnumerator CheckCrossPromotion()
    {
        Debug.Log("Banner URL : " + GameDataBase.GetInstance().crossPromotionURL);
        WWW HTTPRequest = new WWW(GameDataBase.GetInstance().crossPromotionURL);
        yield return HTTPRequest;

        if (string.IsNullOrEmpty(HTTPRequest.error))
        {
            var responseArray = JsonMapper.ToObject(HTTPRequest.text);
            if (FMUtil.JsonDataContainsKey(responseArray, "notilistcnt") && (int)responseArray["notilistcnt"] > 0)
            {
                for (var i = 0; i < responseArray["notilist"].Count; i++)
                {
                    var packageName = (string)responseArray["notilist"][i]["id"];
                    GameManager.Instance.crossPromotionBannerImage_url = (string)responseArray["notilist"][i]["url"] + ".png";
                    GameManager.Instance.crossPromotionBannerLink_url = "market://details?id=" + packageName;
                }
            }
        }

        HTTPRequest.Dispose();

        Debug.Log("Banner URL : " + GameManager.Instance.crossPromotionBannerImage_url);
        if (GameManager.Instance.crossPromotionBannerImage_url != "")
        {
            GameManager.Instance.crossPromotionBannerShowed = false;

            HTTPRequest = new WWW(GameManager.Instance.crossPromotionBannerImage_url);
            yield return HTTPRequest;
            if (string.IsNullOrEmpty(HTTPRequest.error) && HTTPRequest.texture != null)
            {
                GameManager.Instance.crossPromotionBannerImage = HTTPRequest.texture;
            }
            HTTPRequest.Dispose();
            HTTPRequest = null;
        }
        else
        {
            GameManager.Instance.crossPromotionBannerShowed = true;
        }

        yield return null;
    }

    IEnumerator GameLoadingStart()
    {
        if (!SoundManager.Instance.IsPlayBGM())
        {
            SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);
        }
        SoundManager.Instance.PlaySFX("std_shotready");

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading2");

        SoundManager.Instance.InitializeBGM();
        SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);
        GameDataBase.GetInstance().LoadData();

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading3");

        MoveOpenMenuManager.Instance.Initialize();

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading4");

        yield return StartCoroutine(MoreGameManager.Instance.Initialize());
        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading5");
        Common.mainUserInfo = new UserInfo();
        Common.mainUserInfo.LoadData();
        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading6");
        Common.GetCountryCode();
        
        yield return new WaitForSeconds(0.5f);

        Common.mainUserInfo.countryCode = Common.userCountryCode;

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading7");
        for (int i = 0; i < 5; ++i)
            Common.ResourceLoad("Prefabs/BulletHole/default_bullethole_" + i.ToString());
        Common.ResourceLoad("Prefabs/Effect/BulletHit_Brick");

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading8");
        SoundManager.Instance.PreloadSFX("voice_missshot");
        for (int i = 1; i <= 9; ++i)
            SoundManager.Instance.PreloadSFX("voice_" + i);
        for (int i = 0; i <= 5; ++i)
            SoundManager.Instance.PreloadSFX("voice_high_" + i);
        SoundManager.Instance.PreloadSFX("voice_headshot");
        SoundManager.Instance.PreloadSFX("voice_man_breath");

        SoundManager.Instance.PreloadSFX("std_target_default");

        Common.ResourceLoad("Prefabs/Effect/ReadyEffect");

        AdMobMediationManager.Instance.Initialize();
        MultiAIManager.Instance.Initialize();

        FacebookManager.Instance.LogAppEvent("Load_OK", "Complete Loading", "", true);

        AsyncOperation asyncSceneOper = SceneManager.LoadSceneAsync("1_Lobby");
        asyncSceneOper.allowSceneActivation = false;
        while (!asyncSceneOper.isDone)
        {
            loadingLabelDesc.text = string.Format(LocalStringDatabase.GetString("Intro_Loading9"), asyncSceneOper.progress.ToString("#.#%"));
            if (asyncSceneOper.progress == 0.9f)
            {
                loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading10");
                asyncSceneOper.allowSceneActivation = true;
            }
            yield return null;
        }
    }

    IEnumerator LoadingText()
    {
        float currentLoadingTime = 0;

        while (true)
        {
            loadingLabel.text = LocalStringDatabase.GetString("Intro_Loading1");
            for (int i = 0; i < (currentLoadingTime % 3.0f); ++i)
            {
                loadingLabel.text += ".";
            }
            yield return null;
            currentLoadingTime += Time.deltaTime * 2.0f;
        }
    }

    public void ShowSplash()
    {
        if (!PlayNextMovie())
        {
            StartCoroutine(StartLoading());
        }
    }

    bool PlayNextMovie()
    {
        if (playMovies.Count <= nowPlayMoiveIndex)
        {
            camera.SetActive(false);
            guiCamera.SetActive(true);
            return false;
        }

        camera.SetActive(true);
        guiCamera.SetActive(false);

        return true;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && applyTextDialog.activeInHierarchy == true)
        {
            PopupDialogController popupDialogController = FindObjectOfType<PopupDialogController>();

            if (popupDialogController != null)
            {
                popupDialogController.AndroidBackKey();
            }
            else
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0.0f, false);
               
                PopupDialogController.Create(LocalStringDatabase.GetString("SYSTEM_MSG_ApplicationQuitTitle"),
                    LocalStringDatabase.GetString("SYSTEM_MSG_ApplicationQuitMsg"), PopupType.MB_OKCancle, this.gameObject, "OnConfirmApplicationQuit",
                    "", LocalStringDatabase.GetString("SYSTEM_MSG_Confirm"), false, LocalStringDatabase.GetString("SYSTEM_MSG_Cancel"));
            }
        }
    }

    // 앱종료 확인
    private void OnConfirmApplicationQuit()
    {

        ProcessThreadCollection currentThreads = Process.GetCurrentProcess().Threads;
        if (currentThreads != null)
        {
            foreach (ProcessThread thread in currentThreads)
            {
                if (thread != null)
                    thread.Dispose();
            }

            if (Process.GetCurrentProcess() != null)
                Process.GetCurrentProcess().Kill();
        }
    }
}
