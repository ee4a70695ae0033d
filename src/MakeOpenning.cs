/*
 * Runs the startup sequence from launch to the title scene. Initialize sets the resolution, random
 * seed, frame rate, sleep mode and UI root. Make loads the language table, caches the patch
 * widgets and plays the logo animation; when it ends, EndLogo shows the patch UI, loads the
 * opening scene and requests environment settings. EndGetEnvironment either blocks the game with a
 * forced-update popup or starts the patch check via GetPatchInfo. From then on, callbackPatchState
 * drives the flow: it checks for patches, shows the download size, and on END schedules PatchEnd,
 * which switches to "title". Update redraws the download gauge while patching.
 */
using UnityEngine;

public class MakeOpenning : MonoBehaviour
{
	/// <summary>
	/// Version built into this client; it is compared against the server's CLIENT_FORCED_VERSION
	/// environment value.
	/// </summary>
	const int CLIENT_FORCED_VERSION = 1;

	//인터넷 상태 체크
	InternetChecker _internetChecker;

	// 패치 변수
	GameObject _patchObj;
	UILabel _patchState;
	UILabel _patchSize;
	UISlider _patchGauge;

	void Update()
	{
		if(AssetBundleManager.Instance.m_state == AssetBundleManager.PATCH_STATE.UPDATE_PATCH)
		{
			// Each patch counts as 100 units. For example, with 4 patches, 1 finished and the
			// current one at 50: b = 150 and a = 400, so f = 0.375 and the label shows 37.
			float a = AssetBundleManager.Instance.m_maxPatchCount * 100f;
			float b = AssetBundleManager.Instance.m_curPatchCount * 100f + AssetBundleManager.Instance.GetCurrentPatchProgress();
			float f = b/a;

			_patchGauge.value = f;
			_patchState.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[(int)designData.stDesignLanguage.NETWORK_CHECKDOWN].getString(), (int)(f*100));
		}		
	}

	public void Initialize()
	{
		MyScreen.orgwidth = Screen.width;
		MyScreen.orgheight = Screen.height;	

		Screen.SetResolution( 720, 1280, true);

		// Seeds Unity's random generator from the system tick count so each launch gets a
		// different sequence.
		Random.seed = System.Environment.TickCount;
		Application.targetFrameRate = 60;
		MyScreen.sleepTimeout = SleepTimeout.NeverSleep;

		FixedRoot.Instance.InitRoot(false, false);
	}

	public void Make()
	{
		// The language table is loaded first because every label set afterwards reads from it.
		ManageScript.MyInformation.design.xmlLoadDesignLanguage();

		GameObject root = FixedRoot.GetRoot();
		_patchObj = root.transform.FindChild("Patch").gameObject;
		_patchState = _patchObj.transform.FindChild("PatchState").GetComponent<UILabel>();
		_patchGauge = _patchObj.transform.FindChild("PatchGauge").GetComponent<UISlider>();
		_patchSize = _patchObj.transform.FindChild("PatchSize").GetComponent<UILabel>();

		GameObject logo = root.transform.FindChild("Logo").gameObject;
		AnimationSequence script = logo.AddComponent<AnimationSequence>();
		// EndLogo is called when the logo animation finishes, and it continues the startup chain.
		script.PlaySequence("Logo_ani", EndLogo);
	}

	//로고끝
	private void EndLogo()
	{
		_patchObj.SetActive(true);
		_patchGauge.gameObject.SetActive(false);
		_patchSize.gameObject.SetActive(false);

		GameObject scene = AssetBundleManager.Instance.GetAssetBundle("openning/", "Prefab_OpScene") as GameObject;
		FixedRoot.AddChild(scene);

		ManageScript.setLabelfromTable(designData.stDesignLanguage.CHECKDOWN, _patchState);

		// EndGetEnvironment runs once the environment values arrive, so the version and URL
		// lookups below depend on this request.
		ManageScript.MyInformation.design.GetEnvironment(EndGetEnvironment);

		_internetChecker = gameObject.AddComponent<InternetChecker>();
	}

	public void EndGetEnvironment()
	{
		int clientVersion;
		string ForcedVersion = ManageScript.MyInformation.design.getEnvironment("CLIENT_FORCED_VERSION");
		// An empty server value falls back to the built-in constant, which lets startup continue.
		// A non-numeric value makes Convert.ToInt32 throw.
		if(ForcedVersion.Length == 0)
			clientVersion = CLIENT_FORCED_VERSION;
		else
			clientVersion = System.Convert.ToInt32(ForcedVersion);

		// A server version higher than the client's stops startup here, and the patch check never
		// runs.
		if(CLIENT_FORCED_VERSION < clientVersion)
		{
			// 문구출력.
			if(ManageScript.instance.TopPopUpObject == null)
			{
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple popupScript = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				popupScript.setMainString(designData.stDesignLanguage.TOPPOPUP_INFO);
				popupScript.setDescriptionString(designData.stDesignLanguage.CLIENT_FORCED_UPDATE_MSG);
				popupScript.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
				popupScript.scriptToInvoke = this;
				popupScript.OKmethodToInvoke = "MoveDownLoadPage"; // 팝업창 닫을 때 다운로드 페이지로 이동
				// With the quit button disabled, the only way out of the popup is OK, which calls
				// MoveDownLoadPage.
				popupScript.setQuitButton(false); // 종료버튼 없음.
				popupScript.showTopPopUp();
			}
		}
		else
		{
			GetPatchInfo();
		}
	}

	public void MoveDownLoadPage()
	{
		// The download page is read from the Android entry, then the app quits after opening it.
		string url = ManageScript.MyInformation.design.getEnvironment("DOWNLOAD_PAGE_ANDROID");
		ManageScript.OpenURL(url);

		ManageScript.GameQuit();
	}

	//패치 체크
	public void GetPatchInfo()
	{
		MyDebug.Log("GetPatchInfo()");

		// The delegate is registered before the check starts, so the check's result reaches
		// callbackPatchState.
		AssetBundleManager.Instance.SetDelegate(callbackPatchState);
		AssetBundleManager.Instance.CheckPatchInfo();

		AssetBundleManager.m_localResourcesLoad =  true; // 캐슁값이 삭제될 수 있으므로 여기에서도 한번 초기화합니다.
	}

	//패치 정보 확인
	private void CheckEndPatchInfo()
	{
		MyDebug.Log("CheckEndPatchInfo() - 1");
		ManageScript.MyInformation.strValue = string.Format("UpdatePatch()");
		// When patches exist, the label starts at 0% and the download begins. Otherwise the
		// manager's state is set straight to END.
		if(AssetBundleManager.Instance.CheckExistPatch())
		{
			MyDebug.Log("CheckEndPatchInfo() - 2");
			ManageScript.setLabelfromTable(designData.stDesignLanguage.NETWORK_CHECKDOWN, _patchState);
			_patchState.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[(int)designData.stDesignLanguage.NETWORK_CHECKDOWN].getString(), 0);

			MyDebug.Log("CheckEndPatchInfo() - 3");

			MyDebug.Log("CheckEndPatchInfo() - 4");
			AssetBundleManager.Instance.UpdatePatch();
		}
		else
		{
			MyDebug.Log("CheckEndPatchInfo() - 5");

			AssetBundleManager.Instance.UpdatePatchState(AssetBundleManager.PATCH_STATE.END);

		}
		MyDebug.Log("CheckEndPatchInfo() - 6");

	}

	void PatchEnd()
	{
		// Overwrites the flag set to true in GetPatchInfo: only LOCAL_RESOURCE_USE equal to "1"
		// keeps local loading on.
		AssetBundleManager.m_localResourcesLoad = (ManageScript.MyInformation.design.getEnvironment("LOCAL_RESOURCE_USE") == "1") ? true : false;

		ManageScript.ChangeScene("title");


	}


	//패치 상태를 UI에 표시
	public void callbackPatchState(AssetBundleManager.PATCH_STATE state)
	{
		MyDebug.Log("callbackPatchState() - 1");

		switch(state)
		{
			case AssetBundleManager.PATCH_STATE.GET_PATCH_CHECK:
				MyDebug.Log("callbackPatchState() - 2");

				CheckEndPatchInfo();
				break;
			case AssetBundleManager.PATCH_STATE.UPDATE_PATCH:
				MyDebug.Log("callbackPatchState() - 3");

				_patchGauge.gameObject.SetActive(true);
				_patchSize.gameObject.SetActive(true);
				long downloadSize = AssetBundleManager.Instance._downloadSize;
				// Integer division picks the largest whole unit and truncates. For example,
				// 5,000,000 bytes gives 0 GB, so 4 MB is shown. Anything under 1 MB is shown in
				// KB.
				if (downloadSize / 1024 / 1024 / 1024 > 0)
				{
					downloadSize = downloadSize / 1024 / 1024 / 1024;
					ManageScript.setLabelfromTable(designData.stDesignLanguage.NETWORK_CHECKDOWN_TOTAL3, _patchSize, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[(int)designData.stDesignLanguage.NETWORK_CHECKDOWN_TOTAL3].getString(), downloadSize));
				}
				else if (downloadSize / 1024 / 1024 > 0)
				{
					downloadSize = downloadSize / 1024 / 1024;
					ManageScript.setLabelfromTable(designData.stDesignLanguage.NETWORK_CHECKDOWN_TOTAL2, _patchSize, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[(int)designData.stDesignLanguage.NETWORK_CHECKDOWN_TOTAL2].getString(), downloadSize));
				}
				else
				{
					downloadSize = downloadSize / 1024;
					ManageScript.setLabelfromTable(designData.stDesignLanguage.NETWORK_CHECKDOWN_TOTAL1, _patchSize, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[(int)designData.stDesignLanguage.NETWORK_CHECKDOWN_TOTAL1].getString(), downloadSize));
				}
				break;
			case AssetBundleManager.PATCH_STATE.END:
				MyDebug.Log("callbackPatchState() - 4");

				// Unity's Invoke calls PatchEnd by name after 1 second.
				Invoke("PatchEnd", 1.0f);

				break;
			default:
				MyDebug.Log("callbackPatchState() - 5");

				break;
		}
		MyDebug.Log("callbackPatchState() - 6");

	}

	/// <summary>
	/// Public handlers: OK restarts the download through UpdatePatch, and cancel quits the game.
	/// </summary>
	public void ContinueDownLoadOK()
	{
		MyDebug.Log("ContinueDownLoadOK()");
		AssetBundleManager.Instance.UpdatePatch();
	}

	public void ContinueDownLoadCancel()
	{
		ManageScript.GameQuit();
	}


}
