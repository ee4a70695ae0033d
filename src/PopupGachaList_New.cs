/*
 * Shows a grid of the characters from the last multi-character gacha draw. Each one is revealed in
 * turn with a grade effect, which is then replaced by a clickable character card. InitPopup finds
 * the purchased gacha entry and plays the opening animation; its callback enables skipping and
 * starts a chain of AddShowEffect calls spaced by Invoke. Each effect animation ends in
 * EndShowEffect, which builds the card and counts completions until EndEffect shows the buy-again
 * or confirm menu. A touch during the reveal runs SkipEffect instead, which clears every slot,
 * builds all cards at once and calls EndEffect.
 */
using UnityEngine;

public class PopupGachaList_New : MonoBehaviour {

	GameObject _prefabItem;

	GameObject _prefabEffectGrade1;
	GameObject _prefabEffectGrade2;
	GameObject _prefabEffectGrade3;

	/// <summary>
	/// Entry from the gacha list whose index equals the last bought gacha id; its price and sale
	/// type drive the Buy menu and any repeat purchase.
	/// </summary>
	stGachaCharacter _lastBuyGacha;
	/// <summary>
	/// Position in the result list of the next effect to spawn; it also selects the slot, e.g.
	/// index 4 maps to row List2, slot Attach2.
	/// </summary>
	int _curAddEffectIndex;
	/// <summary>
	/// Number of effect animations that have finished; reaching the result count ends the reveal.
	/// </summary>
	int _endEffectCount;

	Transform _listObj;

	/// <summary>
	/// Set once the opening animation ends, so a touch before that cannot skip.
	/// </summary>
	bool _canSkip;
	/// <summary>
	/// Set by EndEffect; it stops both skipping and any AddShowEffect call still queued through
	/// Invoke.
	/// </summary>
	bool _isEndEffect;

	void Awake()
	{
		_prefabItem = AssetBundleManager.Instance.GetAssetBundle("popup/Item/", "Prefab_GachaCharacterItem") as GameObject;

		_prefabEffectGrade1 = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_gatch_10_grade_1") as GameObject;
		_prefabEffectGrade2 = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_gatch_10_grade_2") as GameObject;
		_prefabEffectGrade3 = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_gatch_10_grade_3") as GameObject;

		// Routes button presses on this popup to PopupMessage.
		PopupManager.Instance.SetPopupMessage(gameObject, new PopupManager.PopupMessage(PopupMessage));
	}

	void Update()
	{
		if(!_canSkip)
		{
			return;
		}

        if ( _isEndEffect )
        {
            return;
        }

		// Only the first touch is checked, and only at the moment it is lifted.
		if( Input.touchCount > 0)
		{
			if( Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				SkipEffect();
			}
		}
	}
	/// <summary>
	/// Inits the popup.
	/// </summary>
	public void InitPopup()
	{
		// If no entry matches, _lastBuyGacha stays unset.
		foreach(stGachaCharacter item in ManageScene.m_Instance.m_MakeGacha._gachaList)
		{
			if(ManageScript.MyInformation._lastBuyGachaid == item.m_idx)
			{
				_lastBuyGacha = item;
				break;
			}
		}

		_curAddEffectIndex = 0;

		// The list root is cached here and used by every slot lookup, so InitPopup must run before
		// any effect or skip.
		_listObj = transform.FindChild("Background_List");

		Animation anim = gameObject.GetComponent<Animation>();
		anim.Stop();

		AnimationSequence anis = gameObject.AddComponent<AnimationSequence>();
		// EndStartAnimation runs when this sequence finishes, and that is what starts the reveal.
		anis.PlaySequence("Popup_GatchaList_New", new EventDelegate.Callback(EndStartAnimation));
	}

	/// <summary>
	/// Ends the start animation.
	/// </summary>
	void EndStartAnimation()
	{
		_canSkip = true;
		Invoke("AddShowEffect", 0.01f);
	}

	/// <summary>
	/// Adds the show effect.
	/// </summary>
	void AddShowEffect()
	{
        if ( _isEndEffect )
        {
            return;
        }

		// Reads the result at the current index; the chain stops scheduling itself once the index
		// reaches the result count.
		stInstanceUserCharacter userCharacter = ManageScript.MyInformation.m_NGachaData[_curAddEffectIndex];

		// Three slots per row: integer division picks the row and the remainder picks the slot,
		// e.g. index 7 gives List3 and Attach2.
		Transform itemList = _listObj.transform.FindChild("List" + (_curAddEffectIndex / 3 + 1));
		GameObject attach = itemList.FindChild("Effect").FindChild("Attach" + ((_curAddEffectIndex % 3) + 1)).gameObject;

		byte grade = ManageScript.MyInformation.getCharacterGrade(userCharacter.maxLevel);
		byte upgrade = 1;
		// The roll and the grade decide which effect tier to show. Grades 1 and 2 always show tier
		// 1, and grade 3 shows tier 1 for a roll up to 70 and tier 2 above. Grade 4 splits at 40,
		// and grade 5 gives tier 1 up to 5, tier 2 up to 15 and tier 3 above. Grades above 5 keep
		// tier 1.
		int invRandom = NGUITools.RandomRange(0, 99);
		if(grade <= 1)
		{
			upgrade = 1;
		}
		else if(grade <= 2)
		{
			upgrade = 1;
		}
		else if(grade <= 3)
		{
			if(invRandom <= 70)
			{
				upgrade = 1;
			}
			else
			{
				upgrade = 2;
			}
		}
		else if(grade <= 4)
		{
			if(invRandom <= 40)
			{
				upgrade = 1;
			}
			else
			{
				upgrade = 2;
			}
		}
		else if(grade <= 5)
		{
			if(invRandom <= 5)
			{
				upgrade = 1;
			}
			else if(invRandom <= 15)
			{
				upgrade = 2;
			}
			else
			{
				upgrade = 3;
			}
		}

		GameObject EffectObj;
		if(upgrade == 1)
		{
			EffectObj = NGUITools.AddChild(attach, _prefabEffectGrade1);
		}
		else if(upgrade == 2)
		{
			EffectObj = NGUITools.AddChild(attach, _prefabEffectGrade2);
		}
		else
		{
			EffectObj = NGUITools.AddChild(attach, _prefabEffectGrade3);
		}

		// The spawned prefab holds a child named after the tier, and the animation runs on that
		// child. Its name is set to the result index so EndShowEffect can find the slot and data
		// again.
		EffectObj = EffectObj.transform.FindChild("grade_" + upgrade).gameObject;
		EffectObj.name = _curAddEffectIndex.ToString();

		AnimationSequence anis = EffectObj.AddComponent<AnimationSequence>();
		anis.PlaySequenceObjCallBack("ani_gatcha_10_grade_" + upgrade, new AnimationSequence.AnimationSequenceDelegate(EndShowEffect));


		_curAddEffectIndex++;

		// Each call schedules the next one 0.15 seconds later, so the effects appear in sequence
		// rather than all at once.
		if(_curAddEffectIndex < ManageScript.MyInformation.m_NGachaData.Count)
		{
			Invoke("AddShowEffect", 0.15f);
		}
	}

	/// <summary>
	/// Called when an effect animation finishes. It destroys the prefab root, which is the parent
	/// of the animated child, and puts a character card into the same slot. Once every result has
	/// finished, it ends the reveal.
	/// </summary>
	void EndShowEffect(GameObject obj)
	{
		int index = System.Convert.ToInt32(obj.name);
		GameObject.Destroy(obj.transform.parent.gameObject);

		Transform itemList = _listObj.transform.FindChild("List" + (index / 3 + 1));
		GameObject attach = itemList.FindChild("Effect").FindChild("Attach" + ((index % 3) + 1)).gameObject;

		stInstanceUserCharacter userCharacter = ManageScript.MyInformation.m_NGachaData[index];

		// The prefab's own scale is reapplied to the new child after AddChild.
		var prefabScale = _prefabItem.transform.localScale;
		GameObject item = NGUITools.AddChild(attach, _prefabItem);
		item.transform.localScale = prefabScale;	
		item.name = index.ToString();

		UIButton btn = item.GetComponent<UIButton>();
		btn.onClick.Clear();
		// The card itself is passed as the click parameter; its name carries the result index that
		// OnClickGachaCharacter reads back.
		EventDelegate del = new EventDelegate();
		del.Set(this, "OnClickGachaCharacter");
		del.parameters[0] = SolsaVan.WeldeLix.MakeParameter(item, typeof(GameObject));
		btn.onClick.Add(del);

		// The button's sprite is "i" followed by the character id.
		btn.normalSprite = "i" + userCharacter.characterId;

		UISprite sp = item.transform.FindChild("rank").GetComponent<UISprite>();

		// Grade maps to the rank badge: 1 or lower is n, 2 r, 3 sr, 4 ur and 5 ex; above 5 the
		// sprite keeps whatever the prefab has.
		byte grade = ManageScript.MyInformation.getCharacterGrade(userCharacter.maxLevel);
		if(grade <= 1)
		{
			sp.spriteName = "small_n_grade";
		}
		else if(grade <= 2)
		{
			sp.spriteName = "small_r_grade";
		}
		else if(grade <= 3)
		{
			sp.spriteName = "small_sr_grade";
		}
		else if(grade <= 4)
		{
			sp.spriteName = "small_ur_grade";
		}
		else if(grade <= 5)
		{
			sp.spriteName = "small_ex_grade";
		}

		UILabel txt = item.transform.FindChild("level").gameObject.GetComponentInChildren<UILabel>();
		// Text 6711 is formatted with the level computed from experience and with the maximum
		// level.
		ManageScript.setLabelfromTable(6711, txt, string.Format(ManageScript.getLanguageString(6711), ManageScript.MyInformation.getCharacterLevel(userCharacter.exp), userCharacter.maxLevel));
		txt.enabled = false;
		txt.enabled = true;

		sp = item.transform.FindChild("attribute").GetComponent<UISprite>();
		// The attribute icon comes from the design table entry for this character id.
		sp.spriteName = ManageScript.MyInformation.getAttributeSpriteName(ManageScript.MyInformation.design.m_dicDesignCharacter[userCharacter.characterId].m_byAttribute);

		_endEffectCount++;

		if(_endEffectCount >= ManageScript.MyInformation.m_NGachaData.Count)
		{
			EndEffect();
		}
	}

	/// <summary>
	/// Ends the effect.
	/// </summary>
	void EndEffect()
	{
        _isEndEffect = true;

		// Runs both after the last effect and after a skip. The inventory-full notice follows the
		// gift storage flag.
		GameObject storageMenu = transform.FindChild("InventoryFull").gameObject;
		storageMenu.SetActive( ManageScript.MyInformation._gachaGiftStorage );

		// In the gacha scene Menu1 (buy again) is shown; in other scenes Menu2 is shown instead.
		bool isGacha = ManageScript.MyInformation.typeScene == eSceneType.gacha ? true : false;

		GameObject buyMenu = transform.FindChild("Menu1").gameObject;
		buyMenu.SetActive(isGacha);

		UILabel buyPrice = buyMenu.transform.FindChild("Buy").gameObject.GetComponentInChildren<UILabel>();
		// Price text 6705 is filled with the last gacha's price, and the icon matches its sale
		// type; any other sale type gets no icon.
		ManageScript.setLabelfromTable(6705, buyPrice, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6705].getString(), _lastBuyGacha.m_nPrice));

		UISprite sp = buyMenu.transform.FindChild("Buy").FindChild("Icon").GetComponent<UISprite>();

		if(_lastBuyGacha.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Gold))
		{
			sp.spriteName = "gold_icon";
		}
		else if(_lastBuyGacha.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Medal))
		{
			sp.spriteName = "medal_icon";
		}
		else
		{
			sp.spriteName = string.Empty;
		}

		GameObject confirmMenu = transform.FindChild("Menu2").gameObject;
		confirmMenu.SetActive(!isGacha);
	}
	/// <summary>
	/// Clears all twelve slots (four rows of three), including effects still playing. It then
	/// builds a card for every result directly and finishes with EndEffect.
	/// </summary>
	void SkipEffect()
	{
		Transform itemList = null;
		Transform attach = null;
		for(int i = 0; i < 12; ++i)
		{
			itemList = _listObj.transform.FindChild("List" + (i / 3 + 1));
			attach = itemList.FindChild("Effect").FindChild("Attach" + ((i % 3) + 1));
			SolsaVan.WeldeLix.RemoveChild(attach, true);
		}

		// Uses the same row and slot mapping and the same card setup as EndShowEffect.
		for(int i = 0; i < ManageScript.MyInformation.m_NGachaData.Count; ++i)
		{
			itemList = _listObj.transform.FindChild("List" + (i / 3 + 1));
			attach = itemList.FindChild("Effect").FindChild("Attach" + ((i % 3) + 1));
            stInstanceUserCharacter userCharacter = ManageScript.MyInformation.m_NGachaData[i];

			var prefabScale = _prefabItem.transform.localScale;
			GameObject item = NGUITools.AddChild(attach.gameObject, _prefabItem);
			item.transform.localScale = prefabScale;	
			item.name = i.ToString();

			UIButton btn = item.GetComponent<UIButton>();
			btn.onClick.Clear();
			EventDelegate del = new EventDelegate();
			del.Set(this, "OnClickGachaCharacter");
			del.parameters[0] = SolsaVan.WeldeLix.MakeParameter(item, typeof(GameObject));
			btn.onClick.Add(del);

			btn.normalSprite = "i" + userCharacter.characterId;

			UISprite sp = item.transform.FindChild("rank").GetComponent<UISprite>();

			byte grade = ManageScript.MyInformation.getCharacterGrade(userCharacter.maxLevel);
			if(grade <= 1)
			{
				sp.spriteName = "small_n_grade";
			}
			else if(grade <= 2)
			{
				sp.spriteName = "small_r_grade";
			}
			else if(grade <= 3)
			{
				sp.spriteName = "small_sr_grade";
			}
			else if(grade <= 4)
			{
				sp.spriteName = "small_ur_grade";
			}
			else if(grade <= 5)
			{
				sp.spriteName = "small_ex_grade";
			}

			UILabel txt = item.transform.FindChild("level").gameObject.GetComponentInChildren<UILabel>();
			ManageScript.setLabelfromTable(6711, txt, string.Format(ManageScript.getLanguageString(6711), ManageScript.MyInformation.getCharacterLevel(userCharacter.exp), userCharacter.maxLevel));

			txt.enabled = false;
			txt.enabled = true;

			sp = item.transform.FindChild("attribute").GetComponent<UISprite>();
			sp.spriteName = ManageScript.MyInformation.getAttributeSpriteName(ManageScript.MyInformation.design.m_dicDesignCharacter[userCharacter.characterId].m_byAttribute);
		}

        // EndEffect sets _isEndEffect, so queued AddShowEffect calls return early and Update stops
        // watching for skips.
        EndEffect();
	}

	public void OnClickGachaCharacter(GameObject obj)
	{
		// The card's name is the result index given to it when it was built.
		int index = System.Convert.ToInt32(obj.name);
		var result = ManageScript.MyInformation.m_NGachaData[index];

		// Opens the result popup in Confirm mode for the tapped character.
		GameObject gachaResultObj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.GachaResult, Define.POPUPANIMATION.Popup_Fade);
		PopupGachaResult gachaResult = gachaResultObj.AddComponent<PopupGachaResult>();

		gachaResult.InitPopup(PopupGachaResult.Result_Type.Confirm, result);
	}	

	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		// Close and TouchClose behave the same: they resume background music, reshow the storage
		// popup if one exists, and close this popup.
		if(btn.gameObject.name.Equals("Close"))
		{
			ManageScript.instance.PlayBackgroundMusic();
			if(null != ManageScript.instance.scriptMakePopUpStorage)
			{
				ManageScript.instance.scriptMakePopUpStorage.Show();
			}
			PopupManager.Instance.Close(popupObj);
		}
		else if(btn.gameObject.name.Equals("TouchClose"))
		{
			ManageScript.instance.PlayBackgroundMusic();
			if(null != ManageScript.instance.scriptMakePopUpStorage)
			{
				ManageScript.instance.scriptMakePopUpStorage.Show();
			}
			PopupManager.Instance.Close(popupObj);
		}
		else if(btn.gameObject.name.Equals("Buy"))
		{
			// Buy closes this popup first, then checks funds: gold sales compare money with the
			// price, and medal sales compare cash. On a shortfall it opens one top popup, only if
			// none is already open, and returns without sending a request.
			PopupManager.Instance.Close(popupObj);

			ManageScript.instance.PlayBackgroundMusic();
			// 돈 체크
			if(_lastBuyGacha.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Gold))
			{
				if(ManageScript.MyInformation.money < _lastBuyGacha.m_nPrice)
				{
					if(null == ManageScript.instance.TopPopUpObject)
					{
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpGachaCharacter topPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpGachaCharacter>();
						topPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok;
						
						if(ManageScript.MyInformation.typeScene == eSceneType.gacha)
						{
							// The top popup's target script depends on the current scene; in other
							// scenes it is left unset.
							topPopUp.scriptToInvoke = ManageScene.m_Instance.m_MakeGacha;
						}
						else if(ManageScript.MyInformation.typeScene == eSceneType.home)
						{
							topPopUp.scriptToInvoke = ManageScene.m_Instance.m_MakeHome;
						}
						topPopUp.step = TopPopUpGachaCharacter.stepType.step2_require_gold;
						topPopUp.showTopPopUp();
					}
					return;
				}
			}
			else if(_lastBuyGacha.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Medal))
			{
				if(ManageScript.MyInformation.cash < _lastBuyGacha.m_nPrice)
				{
					if(null == ManageScript.instance.TopPopUpObject)
					{
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpGachaCharacter topPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpGachaCharacter>();
						topPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok;
						
						if(ManageScript.MyInformation.typeScene == eSceneType.gacha)
						{
							topPopUp.scriptToInvoke = ManageScene.m_Instance.m_MakeGacha;
						}
						else if(ManageScript.MyInformation.typeScene == eSceneType.home)
						{
							topPopUp.scriptToInvoke = ManageScene.m_Instance.m_MakeHome;
						}
						// For medal sales the OK button calls OnMedalShop and the quit button is
						// hidden.
						topPopUp.OKmethodToInvoke = "OnMedalShop";
						topPopUp.setQuitButton(false);
						topPopUp.step = TopPopUpGachaCharacter.stepType.step2_require_cash;
						topPopUp.showTopPopUp();
					}
					return;
				}
			}

			// Any sale type other than medal is sent as a gold gacha.
			MakeCharacter.character_gacha_type buyType = MakeCharacter.character_gacha_type.gacha_gold;
			if(_lastBuyGacha.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Medal))
			{
				buyType = MakeCharacter.character_gacha_type.gacha_cash;
			}

			// The gacha type is stored before the request is sent, and the request reuses the
			// count and id of the last purchase.
			ManageScript.MyInformation.m_tGachaType = (short)buyType;
            networkMain.Instance.net.SendNGachaCharacter(buyType, _lastBuyGacha.m_tGachaCount, 0, _lastBuyGacha.m_idx);
		}
	}
}
