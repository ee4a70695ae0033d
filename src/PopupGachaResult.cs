/*
 * Shows the details of one drawn character: portrait, name, level, grade, attribute, default
 * skill, stats and description. InitPopup fills everything in one pass. In GachaResult mode inside
 * the gacha scene it also finds the last bought gacha, whose presence decides whether the
 * buy-again menu or the plain menu appears. Confirm mode, used when a card is tapped in the list,
 * shows the background and star and never offers a purchase. Closing with a fade ends in
 * callBackCloseFade, which advances any tutorial, detaches effects and unloads resources.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGachaResult : MonoBehaviour {

	/// <summary>
	/// GachaResult is used right after a draw; Confirm re-shows a character that was already drawn.
	/// </summary>
	public enum Result_Type
	{
		GachaResult,
		Confirm
	}

	/// <summary>
	/// Set only in GachaResult mode within the gacha scene and null otherwise; null hides Menu1 and
	/// the inventory notice.
	/// </summary>
	stGachaCharacter _lastBuyGacha;
	Result_Type _resultType;

	/// <summary>
	/// Replaced by TryGetValue in InitPopup; when the id is missing it becomes the type's default
	/// value.
	/// </summary>
	designData.stDesignCharacter _designCharacter = new designData.stDesignCharacter();

	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(gameObject, new PopupManager.PopupMessage(PopupMessage));
	}

	/// <summary>
	/// Inits the popup.
	/// </summary>
	public void InitPopup(Result_Type type, stInstanceUserCharacter result)
	{
		_resultType = type;

		if(_resultType == Result_Type.GachaResult)
		{
			// Outside the gacha scene the entry is not looked up, so the menus behave as in
			// Confirm mode.
			if(ManageScript.MyInformation.typeScene == eSceneType.gacha)
			{
				foreach(stGachaCharacter item in ManageScene.m_Instance.m_MakeGacha._gachaList)
				{
					if(ManageScript.MyInformation._lastBuyGachaid == item.m_idx)
					{
						_lastBuyGacha = item;
						break;
					}
				}
			}
		}

		ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(result.characterId, out _designCharacter);

		if(_resultType == Result_Type.Confirm)
		{
			GameObject bg = transform.FindChild("Background").gameObject;
			bg.SetActive(true);

			GameObject star = transform.FindChild("star").gameObject;
			star.SetActive(true);
		}

		// The portrait texture is loaded by "c" plus the character id, and character effects are
		// then attached to it.
		UITexture capture = transform.FindChild("Character").GetComponent<UITexture>();
		capture.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + result.characterId) as Texture2D;
		ApplyCharacterEffect.AttachEffect(capture, result);

		GameObject info = transform.FindChild("Info").gameObject;
		UILabel name = info.transform.FindChild("Name").GetComponent<UILabel>();
		name.text = ManageScript.MyInformation.design.m_dicDesignLanguage[_designCharacter.m_nNameLanguageId].getString();

		int level = ManageScript.MyInformation.getCharacterLevel(result.exp);
		UILabel levelObj = info.transform.FindChild("Level").GetComponent<UILabel>();
		// Text 6000 takes the level derived from experience and the maximum level.
		levelObj.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6000].getString(), level, result.maxLevel);
		ManageScript.setLabelfromTable(6000, levelObj, levelObj.text);

		UISprite sp = info.transform.FindChild("Grade").GetComponent<UISprite>();

		// Grade chooses the large badge, checked from highest down: 5 or more is ex, 4 ur, 3 sr, 2
		// r and 1 n. Below 1 the sprite is not changed.
		byte grade = ManageScript.MyInformation.getCharacterGrade(result.maxLevel);

		if(grade >= 5)
		{
			sp.spriteName = "c_ex_grade";
		}
		else if(grade >= 4)
		{
			sp.spriteName = "c_ur_grade";
		}
		else if(grade >= 3)
		{
			sp.spriteName = "c_sr_grade";
		}
		else if(grade >= 2)
		{
			sp.spriteName = "c_r_grade";
		}
		else if(grade >= 1)
		{
			sp.spriteName = "c_n_grade";
		}

		sp = info.transform.FindChild("Attribute").GetComponent<UISprite>();
		sp.spriteName = ManageScript.MyInformation.getAttributeSpriteName(_designCharacter.m_byAttribute);

		GameObject skillSet = info.transform.FindChild("SkillSet").gameObject;
		// The skill table maps a skill id to a dictionary keyed by skill level, so each lookup
		// below indexes by the result's skill level.
		Dictionary<byte, designData.stDesignSkill> skill = new Dictionary<byte, designData.stDesignSkill>();
		ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(_designCharacter.m_tDefaultSkill1, out skill);

		UILabel iconName = skillSet.transform.FindChild("SkillName").GetComponent<UILabel>();
		iconName.text = ManageScript.MyInformation.design.m_dicDesignLanguage[skill[result.skillLevel].m_nNameLanguageId].getString();

		UILabel iconDesc = skillSet.transform.FindChild("SkillDesc").GetComponent<UILabel>();
		string labelText = ManageScript.MyInformation.design.m_dicDesignLanguage[skill[result.skillLevel].m_nDescriptionLanguageId].getString();
		// Each of the two values uses the float field when it is positive and the integer field
		// otherwise; e.g. a condition percent of 0 with a condition of 3 gives 3.
		float fConditionValue = 0f;
		float fStateValue = 0f;

		if(skill[result.skillLevel].m_fConditionPercent > 0)
		{
			fConditionValue = skill[result.skillLevel].m_fConditionPercent;
		}
		else
		{
			fConditionValue = skill[result.skillLevel].m_tCondition;
		}

		if(skill[result.skillLevel].m_fValue > 0)
		{
			fStateValue = skill[result.skillLevel].m_fValue;
		}
		else
		{
			fStateValue = skill[result.skillLevel].m_nValue;
		}

		iconDesc.text = string.Format(labelText, fConditionValue, fStateValue);
		sp = skillSet.transform.FindChild("SkillIcon").GetComponent<UISprite>();
		sp.spriteName = string.Format(skill[result.skillLevel].m_strImage);

		UILabel skillLabel = skillSet.transform.FindChild("SkillLevel").GetComponent<UILabel>();
		ManageScript.setLabelfromTable(5993, skillLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5993].getString(), result.skillLevel));

		//Type
		UILabel skillTypeLabel = skillSet.transform.Find("pvp").Find("label").GetComponent<UILabel>();
		// Label 9501 is used when the skill type is 9 or above 30, except 39. For example, 35 and
		// 9 give 9501, while 39 and 20 give 9500.
		if( skill[result.skillLevel].m_bySkillType != 39 &&
			( skill[result.skillLevel].m_bySkillType == 9 ||
			skill[result.skillLevel].m_bySkillType > 30 ) )	//PVE
		{
			ManageScript.setLabelfromTable(9501, skillTypeLabel);
		}
		else
		{
			ManageScript.setLabelfromTable(9500, skillTypeLabel);
		}

		//target
		UILabel skillTargetLabel = skillSet.transform.Find("party").Find("label").GetComponent<UILabel>();
		// Target 2 selects label 6415; every other target uses 6414.
		if( skill[result.skillLevel].m_byTarget == 2 ) //allParty
		{
			ManageScript.setLabelfromTable(6415, skillTargetLabel);
		}
		else
		{
			ManageScript.setLabelfromTable(6414, skillTargetLabel);
		}

		GameObject statSet = info.transform.FindChild("statSet").gameObject;

		UILabel hp = statSet.transform.Find("hp").Find("label").GetComponent<UILabel>();
		UILabel atk = statSet.transform.Find("atk").Find("label").GetComponent<UILabel>();
		UILabel def = statSet.transform.Find("def").Find("label").GetComponent<UILabel>();
		// Stats are computed for the normal stage type; each label text is formatted first and
		// then passed with its table id.
		hp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5957].getString(), BattleCalculation.getMaxHp(result.characterId, result.exp));

		atk.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5958].getString(), BattleCalculation.getAttackStatValue(eStageType.normal, result));
		def.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5959].getString(), BattleCalculation.getDefendStatValue(eStageType.normal, result));

		ManageScript.setLabelfromTable(5957, hp, hp.text);
		ManageScript.setLabelfromTable(5958, atk, atk.text);
		ManageScript.setLabelfromTable(5959, def, def.text);

		// Menu1 (buy again, with price and currency icon) appears only when there is a last gacha;
		// Menu2 appears otherwise.
		GameObject menu = transform.FindChild("Menu1").gameObject;
		menu.SetActive(_lastBuyGacha != null);

		if(_lastBuyGacha != null)
		{
			UILabel buyPrice = menu.transform.FindChild("Buy").gameObject.GetComponentInChildren<UILabel>();
			ManageScript.setLabelfromTable(6705, buyPrice, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6705].getString(), _lastBuyGacha.m_nPrice));

			sp = menu.transform.FindChild("Buy").FindChild("Icon").GetComponent<UISprite>();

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
		}

		menu = transform.FindChild("Menu2").gameObject;
		menu.SetActive(_lastBuyGacha == null);

		menu = transform.FindChild("InventoryFull").gameObject;

		// The inventory-full notice follows the gift storage flag only when a purchase can be
		// repeated.
		if(_lastBuyGacha != null)
		{
			menu.SetActive(ManageScript.MyInformation._gachaGiftStorage);
		}
		else
		{
			menu.SetActive(false);
		}

		GameObject say = transform.FindChild("Say").gameObject;
		UILabel sayLabel = say.transform.FindChild("SayLabel").GetComponent<UILabel>();
		sayLabel.text = ManageScript.MyInformation.design.m_dicDesignLanguage[_designCharacter.m_nDescriptionLanguageId].getString();

		// Advances a running tutorial once the popup is filled.
		if(Tutorial._tutorial != null)
		{
			Tutorial._tutorial.NextTutorial();
		}

		// Resources are unloaded after the portrait and sprites have been assigned.
		AssetBundleManager.Instance.UnLoadAllResource();
		Resources.UnloadUnusedAssets();
	}

	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		// In GachaResult mode both close buttons resume music and reshow the storage popup, while
		// Confirm mode only fades out. Both paths end in callBackCloseFade.
		if(btn.gameObject.name.Equals("TouchClose"))
		{
			if(_resultType == Result_Type.GachaResult)
			{
				ManageScript.instance.PlayBackgroundMusic();
				if(null != ManageScript.instance.scriptMakePopUpStorage)
				{
					ManageScript.instance.scriptMakePopUpStorage.Show();
				}
			}

			PopupManager.Instance.CloseFade(popupObj, callBackCloseFade);
		}
		else if(btn.gameObject.name.Equals("Close"))
		{
			if(_resultType == Result_Type.GachaResult)
			{
				ManageScript.instance.PlayBackgroundMusic();
				if(null != ManageScript.instance.scriptMakePopUpStorage)
				{
					ManageScript.instance.scriptMakePopUpStorage.Show();
				}
			}
			PopupManager.Instance.CloseFade(popupObj, callBackCloseFade);
		}
		else if(btn.gameObject.name.Equals("Buy"))
		{
			// The Buy button sits under Menu1, which is shown only when _lastBuyGacha is set. It
			// closes the popup and detaches effects before checking funds.
			ManageScript.instance.PlayBackgroundMusic();
            PopupManager.Instance.Close( popupObj, true );

			ApplyGachaEffect.DetachEffect();

			// 돈 체크
			if(_lastBuyGacha.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Gold))
			{
				// A gold shortfall shows the require-gold top popup, setting no target script or
				// OK method, then returns.
				if(ManageScript.MyInformation.money < _lastBuyGacha.m_nPrice)
				{
					if(null == ManageScript.instance.TopPopUpObject)
					{
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpGachaCharacter topPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpGachaCharacter>();
						topPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok;
						topPopUp.step = TopPopUpGachaCharacter.stepType.step2_require_gold;
						topPopUp.showTopPopUp();
					}
					return;
				}
			}
			else if(_lastBuyGacha.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Medal))
			{
				// A medal shortfall opens a top popup whose OK button calls OnMedalShop on the
				// scene's script, with the quit button hidden.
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
						topPopUp.OKmethodToInvoke = "OnMedalShop";
						topPopUp.setQuitButton(false);
						topPopUp.step = TopPopUpGachaCharacter.stepType.step2_require_cash;
						topPopUp.showTopPopUp();
					}
					return;
				}
			}

			// With enough funds, medal sales are sent as cash gachas and all others as gold,
			// repeating the last gacha's count and id.
			MakeCharacter.character_gacha_type buyType = MakeCharacter.character_gacha_type.gacha_gold;
			if(_lastBuyGacha.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Medal))
			{
				buyType = MakeCharacter.character_gacha_type.gacha_cash;
			}

			ManageScript.MyInformation.m_tGachaType = (short)buyType;
            networkMain.Instance.net.SendNGachaCharacter(buyType, _lastBuyGacha.m_tGachaCount, 0, _lastBuyGacha.m_idx);

		}
	}

	/// <summary>
	/// Runs after the fade-out of either close button finishes.
	/// </summary>
	void callBackCloseFade()
	{
		if(Tutorial._tutorial != null)
		{
			Tutorial._tutorial.NextTutorial();
		}
		ApplyGachaEffect.DetachEffect();
		AssetBundleManager.Instance.UnLoadAllResource();
		Resources.UnloadUnusedAssets();
	}
}
