using UnityEngine;
using System.Collections.Generic;

public class MakeHome : MonoBehaviour
{
	private GameObject _sceneObj;

#if UNITY_EDITOR
	public float TimeScaleValue = 1f;
#endif

	private List<int> _charPos = new List<int>();
    private List<stInstanceUserCharacter> _charList = new List<stInstanceUserCharacter>();
	private Banner _banner;

	private bool _isTouch;
	private Vector3 _touchBegan;
	private Vector3 _touchMove;
	private float _rotateDeltaSensibilityWidth;

#region UnityEngine
	private void Awake()
	{
		_rotateDeltaSensibilityWidth = Screen.width * 0.2f;

		FixedRoot.Instance.InitRoot();
		InitScene();
	}

	// Update is called once per frame
	void Update () 
	{
        UpdateInput();

		#if UNITY_EDITOR
			if( TimeScaleValue != Time.timeScale )
			{
				if( TimeScaleValue < 0f )
					TimeScaleValue = 0f;
				
				if( TimeScaleValue > 10f )
					TimeScaleValue = 10f;
				
				Time.timeScale = TimeScaleValue;
			}
		#endif
	}
#endregion

#region Inisialize
	public void InitScene()
	{
		GameObject asset = AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_HomeScene") as GameObject;
		_sceneObj = FixedRoot.AddChild(asset);
		_sceneObj.name = "Home";
				
        UpdateCharacter();
		UpdateCharacterInfo(0);
		UpdateMyInfo();

		_banner = _sceneObj.AddComponent<Banner>();
		_sceneObj.AddComponent<BannerDownLoad>();
		
		if(ManageScript.MyInformation.checkHome2Tutorial)
		{
			ManageScript.MyInformation.checkHome2Tutorial = false;
			
			Tutorial.StartTutorial(designData.stDesignTutorial.TutorialGroup.Home2, Home2TutorialState);
		}
		else if(!Tutorial.CheckTutorial(designData.stDesignTutorial.TutorialGroup.Home))
		{
			Tutorial.StartTutorial(designData.stDesignTutorial.TutorialGroup.Home, HomeTutorialState);
		}
		else if(!Tutorial.CheckTutorial(designData.stDesignTutorial.TutorialGroup.Gacha))
		{
			PopupManager.Instance.Show(PopupManager.POPUPTYPE.Lock, Define.POPUPANIMATION.Popup_None);
			
			Invoke("SendGetGachaListForTutorial", 1f);
		}			
		else if(!Tutorial.CheckTutorial(designData.stDesignTutorial.TutorialGroup.HomeWebView))
		{
			ManageScript.MyInformation.checkHomeTutorialWebView = true;
			int tutorial_begin = ManageScript.getBitToInt(1010);

			ManageScript.MyInformation.isTutorial |= tutorial_begin;
			networkMain.Instance.net.SendMyTutorial(ManageScript.MyInformation.isTutorial);
		}

		if(ManageScript.MyInformation.checkHomeTutorialWebView)
		{
			GameObject prefabPopupWebView = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None);
			PopupWebView scriptPopupWebView = prefabPopupWebView.AddComponent<PopupWebView>();
			scriptPopupWebView.InitPopup(ManageScript.MyInformation.design.getEnvironment("TUTORIAL_END_URL"));
		}
		// 탑팝업이 없다면
		else if (null == Tutorial._tutorial)
		{
			banner();
		}

		// 부스트 이벤트 
		eventBoost();
		
		Invoke("SendFriendRequestInfo", 0.2f);
	}
	
	void SendGetGachaListForTutorial()
	{
		PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.Lock, true);
		
		ManageScript.ChangeScene("gacha");
	}
#endregion

	void eventBoost()
	{
		GameObject objBoost		= _sceneObj.transform.Find("EventBoost").gameObject;
		GameObject boostSetObj	= objBoost.transform.Find("BoostSet").gameObject;
		GameObject descObj		= objBoost.transform.Find("BoostDesc").gameObject;

		GameObject boostObj = null;

		List<GameObject>	boostList	= new List<GameObject>();

		float offset_x = 0;
		float plus_x = 0;

		for( EventBoost.BoostGroup i = EventBoost.BoostGroup.Exp;i < EventBoost.BoostGroup.Max; i++ )
		{
			if( !ManageScript.MyInformation._eventManager._eventBoost.isRunGroup( i ) )
			{
				continue;
			}

			if( null == boostObj )
			{
				boostObj	= boostSetObj.transform.Find("BoostBtn").gameObject;
				boostObj.SetActive( true );
				offset_x	= boostObj.transform.localPosition.x;
			}
			else
			{
				boostObj = NGUITools.AddChild( boostSetObj,boostObj );
			}

			boostObj.name = i.ToString();

			boostList.Add( boostObj );

			UISprite		boostSprite = boostObj.GetComponent<UISprite>();
			UILabel			boostLabel	= boostObj.transform.FindChild( "label" ).GetComponent<UILabel>();

			boostLabel.SetDimensions( 200 , boostLabel.height );

			if( EventBoost.BoostGroup.Exp == i )
			{
				ManageScript.setLabelfromTable( 9301 , boostLabel , ManageScript.MyInformation.design.m_dicDesignLanguage[9301].getString() );
			}
			else if( EventBoost.BoostGroup.Gold == i )
			{
				ManageScript.setLabelfromTable( 9302 , boostLabel , ManageScript.MyInformation.design.m_dicDesignLanguage[9302].getString() );
			}
			else if( EventBoost.BoostGroup.Upgrade == i )
			{
				ManageScript.setLabelfromTable( 9303 , boostLabel , ManageScript.MyInformation.design.m_dicDesignLanguage[9303].getString() );
			}
			else if( EventBoost.BoostGroup.Drop == i )
			{
				ManageScript.setLabelfromTable( 9304 , boostLabel , ManageScript.MyInformation.design.m_dicDesignLanguage[9304].getString() );
			}
			else if( EventBoost.BoostGroup.Gacha == i )
			{
				ManageScript.setLabelfromTable( 9305 , boostLabel , ManageScript.MyInformation.design.m_dicDesignLanguage[9305].getString() );
			}

			int widthSize	= (int)(60 + boostLabel.printedSize.x);
			int labelSize	= (int)boostLabel.printedSize.x;

			boostSprite.SetDimensions( widthSize , boostSprite.height );
			boostLabel.SetDimensions( labelSize , boostLabel.height );

			Boost boost = boostObj.gameObject.GetComponent<Boost>();
			if( null == boost )
				boost = boostObj.gameObject.AddComponent<Boost>();
			boost._boostDesc	= descObj;
			boost._boostGroup	= i;

			boostObj.transform.localPosition = new Vector3( offset_x + plus_x , boostObj.transform.localPosition.y , boostObj.transform.localPosition.z );

			plus_x += widthSize;
		}
	}
	
	public void banner()
	{
		bool		bAlreadyShowPopup = false;
		
		if( ManageScript.instance.scriptMakePopUpDayEvent.dailyEventRewardId != 0 )
		{
			if (null == ManageScript.instance.TopPopUpObject) 
			{
				if (ManageScript.MyInformation.design.m_dicDesignReward.ContainsKey(
					ManageScript.instance.scriptMakePopUpDayEvent.dailyEventRewardId))
				{
					designData.stDesignReward design = new designData.stDesignReward();
					if( ManageScript.MyInformation.design.m_dicDesignReward.TryGetValue(
						ManageScript.instance.scriptMakePopUpDayEvent.dailyEventRewardId, out design))
					{
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpSimple scriptTopPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
						scriptTopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view;
						scriptTopPopUp.scriptToInvoke = this;
						string szFolder = ManageScript.getItemSpriteAtlasFolder((eItemType)design.m_tSRewardType);
						string szAtlas = ManageScript.getItemSpriteAtlas((eItemType)design.m_tSRewardType);
						string szSprite = ManageScript.getItemSpriteName((eItemType)design.m_tSRewardType);
						string szName = ManageScript.getItemString((eItemType)design.m_tSRewardType);
						int count = design.m_nSRewardCount;
						
						object[] parameter = new object[3] { szSprite, szFolder, szAtlas };
						scriptTopPopUp.popup_parameter = parameter;
						scriptTopPopUp.OKmethodToInvoke = "OnDailyEventReward";
						scriptTopPopUp.OK2methodToInvoke = "OnDailyEventReward";
						
						scriptTopPopUp.setMainString(6280);		// 보상 받기
						scriptTopPopUp.setDescriptionString(9708); // 로그인 보상입니다.\n%s%d 가 추가됩니다.
						scriptTopPopUp.setDescriptionString(string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9708].getString(), szName, count) );
						scriptTopPopUp.setOkString(6001);		// OK
						scriptTopPopUp.showTopPopUp();
						
						bAlreadyShowPopup = true;
					}
					else
					{
						ManageScript.instance.PopUpDayEvent(true);
					}
				}
				else
				{
					ManageScript.instance.PopUpDayEvent(true);
				}
			}
			else
			{
				ManageScript.instance.PopUpDayEvent(true);
			}
		}
		else
		{
			ManageScript.instance.PopUpDayEvent(true);
		}
		
		if (!bAlreadyShowPopup)
		{
			bAlreadyShowPopup = (0 == ManageScript.instance.scriptMakePopUpDayEvent.additionDailyEventRewardId) ? false : true;
		}
		
		if (!bAlreadyShowPopup)
		{
			// 싱글 플레이 데이터가 있다면...이어서 하시겠습니까?
			if( ManageScript.MyInformation.isExistsSingleData() )
			{
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple scriptTopPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				scriptTopPopUp.setMainString(9456);			//이어서 하시겠습니까?
				scriptTopPopUp.setDescriptionString(9457);	// 플레이하던 데이터가 남아 있습니다. 이어서 플레이 하시겠습니까?
				scriptTopPopUp.setOkString(6139);		// 예
				scriptTopPopUp.setCancelString(6140);	// 아니오
				scriptTopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
				scriptTopPopUp.scriptToInvoke = this;
				scriptTopPopUp.OKmethodToInvoke = "OnSingleContinue";
				scriptTopPopUp.CancelmethodToInvoke = "OnSingleNotContinue";
				
				scriptTopPopUp.showTopPopUp();
			}
		}
	}
	
	public void UpdateBanner()
	{
		_banner.UpdateList();
	}

	// 보상 받기 버튼을 선택한 경우
	public void OnDailyEventReward()
	{
		ManageScript.instance.scriptMakePopUpDayEvent.dailyEventRewardId = 0;
		ManageScript.instance.scriptMakePopUpDayEvent.dailyEventRewardRemainData = 0;
		ManageScript.instance.scriptMakePopUpDayEvent.dailyEventRewardEventTime = 0;
		ManageScript.instance.PopUpDayEvent(true);
		
		
		if( ManageScript.instance.scriptMakePopUpDayEvent.additionDailyEventRewardId == 0 )
		{
			// 싱글 플레이 데이터가 있다면...이어서 하시겠습니까?
			if( ManageScript.MyInformation.isExistsSingleData() )
			{
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple scriptTopPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				scriptTopPopUp.setMainString(9456);			//이어서 하시겠습니까?
				scriptTopPopUp.setDescriptionString(9457);	// 플레이하던 데이터가 남아 있습니다. 이어서 플레이 하시겠습니까?
				scriptTopPopUp.setOkString(6139);		// 예
				scriptTopPopUp.setCancelString(6140);	// 아니오
				scriptTopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
				scriptTopPopUp.scriptToInvoke = this;
				scriptTopPopUp.OKmethodToInvoke = "OnSingleContinue";
				scriptTopPopUp.CancelmethodToInvoke = "OnSingleNotContinue";
				
				scriptTopPopUp.showTopPopUp();
			}
		}
	}
	
	public void OnSingleContinue()
	{
		ManageScript.MyInformation.typeStage = eStageType.normal;
		
		if (("worldMap" == Application.loadedLevelName) || ("home" == Application.loadedLevelName))
			ManageScript.GameStart();
	}
	
	public void OnSingleNotContinue()
	{
		ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
		TopPopUpSimple scriptTopPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
		scriptTopPopUp.setMainString(6280);			//보상 받기
		scriptTopPopUp.setDescriptionString(9458);	// 플레이하던 데이터를 삭제하고 시작하시겠습니까?
		scriptTopPopUp.setOkString(6139);		// 예
		scriptTopPopUp.setCancelString(6140);	// 아니오
		scriptTopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
		scriptTopPopUp.scriptToInvoke = this;
		scriptTopPopUp.OKmethodToInvoke = "OnSingleNotContinueYes";
		scriptTopPopUp.CancelmethodToInvoke = "OnSingleNotContinueNo";
		
		scriptTopPopUp.showTopPopUp();
	}
	
	public void OnSingleNotContinueYes()
	{
		ManageScript.MyInformation.DeleteSingleData();
	}
	
	public void OnSingleNotContinueNo()
	{
		ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
		TopPopUpSimple scriptTopPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
		scriptTopPopUp.setMainString(9456);			//이어서 하시겠습니까?
		scriptTopPopUp.setDescriptionString(9457);	// 플레이하던 데이터가 남아 있습니다. 이어서 플레이 하시겠습니까?
		scriptTopPopUp.setOkString(6139);		// 예
		scriptTopPopUp.setCancelString(6140);	// 아니오
		scriptTopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
		scriptTopPopUp.scriptToInvoke = this;
		scriptTopPopUp.OKmethodToInvoke = "OnSingleContinue";
		scriptTopPopUp.CancelmethodToInvoke = "OnSingleNotContinue";
		
		scriptTopPopUp.showTopPopUp();
	}

#region UI
    private void UpdateCharacter()
    {
        Transform characterObj = _sceneObj.transform.FindChild("Character");

        UITexture charTex = characterObj.FindChild("Char1").GetComponent<UITexture>();
        if (ManageScript.MyInformation.CurrentCharacterSlot1 > 0)
        {
            charTex.gameObject.SetActive(true);
			charTex.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1)) as Texture2D;
        }
        else
            charTex.gameObject.SetActive(false);

        charTex = characterObj.FindChild("Char2").GetComponent<UITexture>();
        if (ManageScript.MyInformation.CurrentCharacterSlot2 > 0)
        {
            charTex.gameObject.SetActive(true);
			charTex.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2)) as Texture2D;
        }
        else
            charTex.gameObject.SetActive(false);

        charTex = characterObj.FindChild("Char3").GetComponent<UITexture>();
        if (ManageScript.MyInformation.CurrentCharacterSlot3 > 0)
        {
            charTex.gameObject.SetActive(true);
			charTex.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3)) as Texture2D;
        }
        else
            charTex.gameObject.SetActive(false);

        _charPos.Add(1);
        _charPos.Add(2);
        _charPos.Add(3);

        stInstanceUserCharacter charInfo;
        ManageScript.MyInformation.m_dicCharacter.TryGetValue(ManageScript.MyInformation.CurrentCharacterSlot1, out charInfo);
        _charList.Add(charInfo);
        ManageScript.MyInformation.m_dicCharacter.TryGetValue(ManageScript.MyInformation.CurrentCharacterSlot2, out charInfo);
        _charList.Add(charInfo);
        ManageScript.MyInformation.m_dicCharacter.TryGetValue(ManageScript.MyInformation.CurrentCharacterSlot3, out charInfo);
        _charList.Add(charInfo);

		Invoke( "UpdateCharacterEffect" , 0.2f );
    }

    private void UpdateCharacterInfo(int slot)
    {
        stInstanceUserCharacter charInfo = _charList[slot];

        designData.stDesignCharacter stTable;
        ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(charInfo.characterId, out stTable);

        UISprite bg = _sceneObj.transform.Find("CharacterInfo").GetComponent<UISprite>();
        UISprite rank = _sceneObj.transform.Find("CharacterInfo").Find("Rank").GetComponent<UISprite>();
        UISprite attribute = _sceneObj.transform.Find("CharacterInfo").Find("Attr").GetComponent<UISprite>();
        UILabel name = _sceneObj.transform.Find("CharacterInfo").Find("Name").GetComponent<UILabel>();
        UILabel level = _sceneObj.transform.Find("CharacterInfo").Find("Level").GetComponent<UILabel>();

        rank.spriteName = ManageScript.MyInformation.getRankSpriteName(charInfo.maxLevel);
        attribute.spriteName = ManageScript.MyInformation.getAttributeSpriteName(stTable.m_byAttribute);
        name.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5917].getString(), ManageScript.MyInformation.design.m_dicDesignLanguage[stTable.m_nNameLanguageId].getString());
        level.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5915].getString(), ManageScript.MyInformation.getCharacterLevel(charInfo.exp));

		name.SetDimensions( 500 , name.height );

		ManageScript.setLabelfromTable( 5915 , level , level.text );
		ManageScript.setLabelfromTable( 5917 , name , name.text );

		int widthSize	= (int)(300 + name.printedSize.x );
		int labelSize	= (int)name.printedSize.x;

		bg.SetDimensions( widthSize , bg.height );
		name.SetDimensions( labelSize , name.height );

		bg.transform.localPosition = new Vector3( -(widthSize / 2f) , bg.transform.localPosition.y , bg.transform.localPosition.z );
    }

    public void UpdateMyInfo()
    {
        Transform parent = _sceneObj.transform.FindChild("UserLv");

        short userLevel = ManageScript.MyInformation.getLevel(ManageScript.MyInformation.Exp);
        designData.stDesignUserLevel currUserLevel = ManageScript.MyInformation.design.getUserLevel(userLevel);
        designData.stDesignUserLevel nextUserLevel = ManageScript.MyInformation.design.getUserLevel((short)(userLevel + 1));

        UILabel label = parent.FindChild("Level").GetComponent<UILabel>();
        ManageScript.setLabelfromTable(5911, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5911].getString(), userLevel.ToString()));

        label = parent.FindChild("Name").GetComponent<UILabel>();
        ManageScript.setLabelfromTable(5912, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5912].getString(), ManageScript.MyInformation.myInfo._m_User.m_strUserName));

        UISlider slider = parent.FindChild("LevelGauge").GetComponent<UISlider>();
        if (userLevel == ManageScript.MyInformation.design.m_lastDesignLevel)
            slider.value = 1f;
        else
            slider.value = (float)((int)ManageScript.MyInformation.Exp - (int)currUserLevel.m_llAccumExp) / (float)(nextUserLevel.m_llAccumExp - currUserLevel.m_llAccumExp);

        UILabel expLabel = parent.FindChild("Exp").GetComponent<UILabel>();
        expLabel.text = (string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5913].getString(), (int)ManageScript.MyInformation.Exp - (int)currUserLevel.m_llAccumExp, nextUserLevel.m_llAccumExp - currUserLevel.m_llAccumExp));

        if (userLevel == ManageScript.MyInformation.design.m_lastDesignLevel)
            ManageScript.setLabelfromTable(5914, expLabel);
        else
            ManageScript.setLabelfromTable(5913, expLabel, expLabel.text);
    }
#endregion

#region UIButton
	void OnMedalShop()
	{
		GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
		PopupShop script = popup.AddComponent<PopupShop>();
		script.InitPopup(PopupShop.eShopType.shop_medal);
		
		MyDebug.Log("OnMedalShop()");
	}
	
	void OnGoldShop()
	{
	}

	void OnApShop()
	{
		GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
		PopupShop script = popup.AddComponent<PopupShop>();
		script.InitPopup(PopupShop.eShopType.shop_ap);
		
		MyDebug.Log("OnApShop()");
	}
#endregion

	/// <summary>
	/// 기사 뽑기 결과 등장 연출.
	/// </summary>
	/// <param name="tGachaItem">기사 아이템 정보.</param>
    public void SFXCharacterGacha(eItemType tGachaItem)
    {   // 히로인 뽑기 결과 ParticleEffect 생성.
        if (ManageScript.MyInformation.m_NGachaData.Count == 1)
        {
			ApplyGachaEffect.AttachGachaEffect( tGachaItem , _sceneObj );
        }
        else
        {
			GameObject popup			= PopupManager.Instance.Show(PopupManager.POPUPTYPE.GachaList_New, Define.POPUPANIMATION.Popup_None);
			PopupGachaList_New script	= popup.AddComponent<PopupGachaList_New>();
			script.InitPopup();
		}
    }

	#region Input System
	/// <summary>
	/// Updates the input.
	/// </summary>
	private void UpdateInput()
	{
		if( _banner.IsDragging() )
		{
			_touchBegan		= Vector3.zero;
			_touchMove		= Vector3.zero;

			return;
		}

		if( true == PopupManager.Instance.CheckOpenPopup() )
		{
			return;
		}

		if( true == ManageScript.instance.scriptMakePopUpStorage.IsActive() )
		{
			return;
		}

		if( 0 < Input.touchCount )
		{
			if( UnityEngine.TouchPhase.Began == Input.GetTouch(0).phase )
			{
				_touchBegan		= Input.GetTouch(0).position;
				_touchMove		= Vector3.zero;
				_isTouch		= false;
			}
		}

		if( 0 < Input.touchCount )
		{
			if( UnityEngine.TouchPhase.Moved == Input.GetTouch(0).phase )
			{
				if( _isTouch )
				{
					return;
				}
				
				_touchMove	= Input.GetTouch(0).position;

				Vector3 deltaPos	= _touchMove - _touchBegan;

				if( deltaPos.x < -_rotateDeltaSensibilityWidth )
				{
					RotateCharacter( true );
					return;
				}
				else if( deltaPos.x > _rotateDeltaSensibilityWidth )
				{
					RotateCharacter( false );
					return;
				}
			}
		}

		if( 0 < Input.touchCount )
		{
			if( UnityEngine.TouchPhase.Canceled == Input.GetTouch(0).phase )
			{
				_touchBegan		= Vector3.zero;
				_touchMove		= Vector3.zero;
				_isTouch		= false;
			}
		}
	}

	/// <summary>
	/// 기사를 회전 시킴.
	/// </summary>
	/// <param name="isLeft">Is left.</param>
	private void RotateCharacter( bool isLeft )
	{
        _isTouch = true;
		Transform characterObj	= _sceneObj.transform.FindChild("Character");
        
		GameObject cobj = null;
		Animation anim = null;
		UITexture ctex = null;

		int pos;

		for (int i = 0; i < 3; i++)
		{
            cobj = characterObj.FindChild("Char" + (i + 1)).gameObject;
			ctex = cobj.GetComponent<UITexture>();
			pos = _charPos[i];

			if (isLeft) //left 회전
			{
				if (_charPos[i] + 1 > 3)
				{
					_charPos[i] = 1;
				}
				else
				{
					_charPos[i]++;
				}
			}
			else
			{
				if (_charPos[i] - 1 <= 0)
				{
					_charPos[i] = 3;
				}
				else
				{
					_charPos[i]--;
				}
			}

			if (_charPos[i] == 1)
			{
    			ctex.depth = 10;
	    		ctex.color = Color.white;
                UpdateCharacterInfo(i);
			}
			else
			{
                ctex.depth = 9;
				ctex.color = new Color(0.5882353f, 0.4313726f, 0.3921569f);
			}
					
            anim = cobj.GetComponent<Animation>();
            anim.Play("HomeCharMove_" + pos + "_" + _charPos[i]);
            ApplyCharacterEffect.DetachEffect(ctex);
		}

        Invoke("UpdateCharacterEffect", 0.2f);
	}

    private void UpdateCharacterEffect()
    {
        Transform charObj = _sceneObj.transform.FindChild("Character");
        GameObject cobj = null;
        UITexture ctex = null;

        for (int i = 0; i < 3; i++)
        {
            if (_charPos[i] == 1)
            {
                cobj = charObj.FindChild("Char" + (i + 1)).gameObject;
                ctex = cobj.GetComponent<UITexture>();
                ApplyCharacterEffect.AttachEffect(ctex, _charList[i]);
                break;
            }
        }
    }
	#endregion

	void HomeTutorialState( Tutorial.Tutorial_State state , int step )
	{
		if( state == Tutorial.Tutorial_State.Start )
		{
			switch( step )
			{
			case 1:
				{
					int cash = ManageScript.MyInformation.cash;
					ManageScript.MyInformation.cash = 0;
					FixedRoot.Instance.UpdateTopInfo();
					ManageScript.MyInformation.cash = cash;
					Tutorial._tutorial.HideSkip();
					Tutorial._tutorial.SetPanelDepth(9);
				}
				break;
			case 3:
				{
					GameObject medalObj = GameObject.Find("MedalTutorial");
					UILabel count = medalObj.transform.FindChild("Count").GetComponent<UILabel>();

					ManageScript.setLabelfromTable( 6309 , count , string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6309].getString(), 0));
				}
				break;
			case 4:
				{
					GameObject goldObj	= GameObject.Find("GoldTutorial");
					UILabel count		= goldObj.transform.FindChild("Count").GetComponent<UILabel>();

					ManageScript.setLabelfromTable( 6310 , count , string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6310].getString(), ManageScript.MyInformation.money));
				}
				break;
			case 5:
			case 6:
			case 7:
				{
					GameObject slotStamina = Tutorial._tutorial._prefabImage.transform.Find("StaminaTutorial").gameObject;
					UILabel staminaCount = slotStamina.transform.FindChild("Count").GetComponent<UILabel>();
					UILabel staminaTime = slotStamina.transform.FindChild("Time").GetComponent<UILabel>();

					staminaCount.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6311].getString(), ManageScript.MyInformation.apSingle, ManageScript.MyInformation.apMax);
					staminaTime.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6691].getString(), "Max");
				}
				break;
			case 20:
				{
					Tutorial._tutorial.SetTouchLock(true);

					GameObject originalObject = GameObject.Find("gacha");
		
					GameObject cloneObject = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, originalObject);
					cloneObject.name = "gacha";
					cloneObject.transform.localPosition = originalObject.transform.parent.localPosition + originalObject.transform.localPosition;
				}
				break;
			}
		}
		else if (state == Tutorial.Tutorial_State.End)
		{
		}
	}

	void Home2TutorialState( Tutorial.Tutorial_State state , int step )
	{
		if( state == Tutorial.Tutorial_State.Start )
		{
			switch( step )
			{
			case 1:
				{
					Tutorial._tutorial.HideSkip();
				}
				break;
			case 3:
				{
					Tutorial._tutorial.SetTouchLock(true);

					GameObject originalObject = GameObject.Find("character");
					
					GameObject cloneObject = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, originalObject);
					cloneObject.name = "character";
					cloneObject.transform.localPosition = originalObject.transform.parent.localPosition + originalObject.transform.localPosition;
				}
				break;
			}
		}
		else if (state == Tutorial.Tutorial_State.End)
		{
		}
	}
	
    #region NetworkToClient
	private void SendFriendRequestInfo()
	{
		if( ManageScript.isAbnormalLoadScene )
		{
			ManageScript.isAbnormalLoadScene = false;
			
			if( ManageScript.isAbnormalLoadScene_connectServer == nsNetwork.Connector.ConnectServer.connect_rankServer )
			{
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1 , 9430 , networkMain.Instance.rank_net.OnReconnectFailed );
			}
			else
			{
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1 , 9430 , networkMain.Instance.net.OnReconnectFailed );
			}
			
			return;
		}
		
		if( ManageScript.MyInformation._lastFriendRequestSendTime == 0 )
		{
			ManageScript.MyInformation._lastFriendRequestSendTime = ManageScript.gettimeof64bit();
		}
		
		networkMain.Instance.net.SendFriendRequestInfo(ManageScript.MyInformation._lastFriendRequestSendTime);
	}
	
	public void UpdateFriendRequestInfo()
	{
		FixedRoot.Instance.UpdateFriendRequestNewIcon();
	}
	#endregion
}
