/*
 * Shows one owned character's details and routes the popup's buttons to party change, enchant or
 * sale. InitPopup must run first: it looks up the character and its design entry, closing at once
 * if either is missing. It then raises the GlobalTopInfo panel, derives level and grade, and fills
 * the labels through setButton and setCharacter, which in turn fill level, stats and skill. Every
 * exit goes through Close, which lowers GlobalTopInfo again, fades the popup out and reports the
 * chosen action to m_MakeCharacter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupCharacterInfo : MonoBehaviour
{
	/// <summary>
	/// Level and grade are derived in InitPopup from the character's exp and maxLevel. m_strGrade
	/// is the grade's part of the rank sprite name.
	/// </summary>
	short m_level = 0;
	byte m_grade = 0;
	string m_strGrade = string.Empty;
	/// <summary>
	/// The owned character and its design entry, filled by the InitPopup lookups. Every set method
	/// reads them, as do the sell and close paths.
	/// </summary>
	stInstanceUserCharacter m_userCharacter = new stInstanceUserCharacter();
	designData.stDesignCharacter m_designCharacter = new designData.stDesignCharacter();
	
	// Use this for initialization
	void Awake()
    {
		PopupManager.Instance.SetPopupMessage( this.gameObject, PopupMessage );
	}
	
	public void InitPopup( long _idx )
	{
		if( false == ManageScript.MyInformation.getUserCharacterFromCharIdx( _idx, out m_userCharacter ) )
		{
			Close();
			return;
		}

		// Design data is keyed by characterId, not by the owned-character idx used in the lookup
		// above.
		if( false == ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue( m_userCharacter.characterId, out m_designCharacter ) )
		{
			Close();
			return;
		}

		GameObject objGlobalTopInfo = GameObject.Find( "GlobalTopInfo" );
		UIPanel panel = objGlobalTopInfo.GetComponent<UIPanel>();
		// Adds this popup's panel depth to GlobalTopInfo's depth; Close subtracts the same amount.
		panel.depth = panel.depth + base.gameObject.GetComponent<UIPanel>().depth;

		m_level = ManageScript.MyInformation.getCharacterLevel( m_userCharacter.exp );
		m_grade = ManageScript.MyInformation.getCharacterGrade( m_userCharacter.maxLevel );
		// Grade 0 or 1 maps to n, then 2 to r, 3 to sr, 4 to ur and 5 to ex; grade 3, for example,
		// becomes sprite c_sr_grade. A grade above 5 leaves the string empty, giving c__grade.
		if( m_grade <= 1 )		m_strGrade = "n";
		else if( m_grade <= 2 )		m_strGrade = "r";
		else if( m_grade <= 3 )		m_strGrade = "sr";
		else if( m_grade <= 4 )		m_strGrade = "ur";
		else if( m_grade <= 5 )		m_strGrade = "ex";

		setButton();
		setCharacter();

		if( null != Tutorial._tutorial )	Tutorial._tutorial.Invoke("NextTutorial", 0.4f);
	}

	void setButton()
	{
		GameObject go = gameObject.transform.Find("buttonSet").gameObject;
		// Equip or UnEquip Button
		UILabel labelEquip	= go.transform.Find("change").Find("label").GetComponent<UILabel>();

		// The equip button's text id depends on whether the character is already in the party.
		if( ManageScript.MyInformation.isParty( m_userCharacter.idx ) )
		{
			ManageScript.setLabelfromTable( 5995, labelEquip );
		}
		else
		{
			ManageScript.setLabelfromTable( 5994, labelEquip );
		}
	}
	
	void setCharacter()
	{
		GameObject go = gameObject.transform.Find("characterSet").gameObject;
		UILabel labelName			= go.transform.Find("name").GetComponent<UILabel>();
		UILabel labelSay			= go.transform.Find("say").Find("label").GetComponent<UILabel>();
		UISprite spriteRank	= go.transform.Find("rank").GetComponent<UISprite>();
		UITexture textureBg	= go.transform.Find("image").GetComponent<UITexture>();

		// Name and description come from the language table via the design entry's ids. The
		// portrait texture is loaded as "c" plus characterId, and its effect is then attached.
		labelName.text	= ManageScript.MyInformation.design.m_dicDesignLanguage[ m_designCharacter.m_nNameLanguageId ].getString();
		labelSay.text	= ManageScript.MyInformation.design.m_dicDesignLanguage[ m_designCharacter.m_nDescriptionLanguageId ].getString();

		spriteRank.spriteName = "c_" + m_strGrade + "_grade";
		textureBg.mainTexture		= AssetBundleManager.Instance.GetAssetBundle( "characterList/", "c"+m_userCharacter.characterId ) as Texture2D;
		ApplyCharacterEffect.AttachEffect(textureBg, m_userCharacter);

		GameObject descriptionSet = go.transform.Find("description").gameObject;
		setDescription( descriptionSet );
	}
	void setDescription( GameObject _descriptionSet )
	{
		GameObject levelSet = _descriptionSet.transform.Find("levelSet").gameObject;
		GameObject statSet = _descriptionSet.transform.Find("statSet").gameObject;
		GameObject skillSet = _descriptionSet.transform.Find("skillSet").gameObject;

		setLevel( levelSet );
		setStat( statSet );
		setSkill( skillSet ) ;
	}
	
	void setLevel( GameObject _levelSet )
	{
		UILabel labelLevel = _levelSet.transform.Find("level").GetComponent<UILabel>();
		// The 6000 template is filled with the current level and maxLevel, and that finished text
		// is handed to setLabelfromTable along with the id. setStat and setSkill follow the same
		// pattern.
		labelLevel.text = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[ 6000 ].getString(), m_level, m_userCharacter.maxLevel );
		ManageScript.setLabelfromTable( 6000, labelLevel, labelLevel.text );

		UISprite spriteGraph = _levelSet.transform.Find("graph").Find("foreground").GetComponent<UISprite>();
		// The bar's fill amount comes from getExpPercent applied to the raw exp.
		spriteGraph.fillAmount = ManageScript.MyInformation.getExpPercent( m_userCharacter.exp );
	}
	
	void setStat( GameObject _statSet )
	{
		UILabel labelHp = _statSet.transform.Find("hp").Find("label").GetComponent<UILabel>();
		UILabel labelAtk = _statSet.transform.Find("atk").Find("label").GetComponent<UILabel>();
		UILabel labelDef = _statSet.transform.Find("def").Find("label").GetComponent<UILabel>();
		UISprite spriteAttribute = _statSet.transform.Find("attr").Find("icon").GetComponent<UISprite>();
		
		spriteAttribute.spriteName = ManageScript.MyInformation.getAttributeSpriteName(m_designCharacter.m_byAttribute);
	
		// HP is computed from characterId and exp, while attack and defence are looked up by the
		// owned idx.
		labelHp.text	= string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[ 5957 ].getString(), 
			BattleCalculation.getMaxHp( m_userCharacter.characterId, m_userCharacter.exp ) );

		labelAtk.text	= string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[ 5958 ].getString(), 
			BattleCalculation.getAttackStatValue( true, eStageType.normal, m_userCharacter.idx ) );

		labelDef.text	= string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[ 5959 ].getString(), 
			BattleCalculation.getDefendStatValue( true, eStageType.normal, m_userCharacter.idx ) );

		ManageScript.setLabelfromTable( 5957, labelHp, labelHp.text );
		ManageScript.setLabelfromTable( 5958, labelAtk, labelAtk.text );
		ManageScript.setLabelfromTable( 5959, labelDef, labelDef.text );
	}
	
	void setSkill( GameObject _skillSet )
	{
		UILabel labelLevel = _skillSet.transform.Find("level").GetComponent<UILabel>();
		UILabel labelName = _skillSet.transform.Find("name").GetComponent<UILabel>();
		UILabel labelDesc = _skillSet.transform.Find("desc").GetComponent<UILabel>();
		UISprite spriteIcon = _skillSet.transform.Find("icon").GetComponent<UISprite>();

		UILabel labelPvpOk = _skillSet.transform.Find("pvp").Find("label").GetComponent<UILabel>();
		UILabel labelPartyPos = _skillSet.transform.Find("party").Find("label").GetComponent<UILabel>();

		// skill Level can vary
		Dictionary<byte, designData.stDesignSkill> dicSkillLevel = new Dictionary<byte, designData.stDesignSkill>();
		// Skill data is a per-level dictionary for the design's first default skill. The
		// character's skillLevel picks the entry that every field below reads.
		ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue( m_designCharacter.m_tDefaultSkill1, out dicSkillLevel );

		labelLevel.text = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[ 5993 ].getString(),
			(byte)m_userCharacter.skillLevel );
		ManageScript.setLabelfromTable( 5993, labelLevel, labelLevel.text );

		labelName.text = ManageScript.MyInformation.design.m_dicDesignLanguage[ dicSkillLevel[ m_userCharacter.skillLevel ].m_nNameLanguageId ].getString();
		spriteIcon.spriteName = string.Format( dicSkillLevel[ m_userCharacter.skillLevel ].m_strImage );

		string description = ManageScript.MyInformation.design.m_dicDesignLanguage[ dicSkillLevel[ m_userCharacter.skillLevel ].m_nDescriptionLanguageId ].getString();
		float condition = 0.0f;
		float value = 0.0f;
		// Condition and value prefer the float fields when these are positive and fall back to the
		// integer fields. For example, m_fConditionPercent 0 with m_tCondition 3 fills the
		// description's {0} with 3.
		if( dicSkillLevel[ m_userCharacter.skillLevel ].m_fConditionPercent > 0.0f )
		{
			condition = dicSkillLevel[ m_userCharacter.skillLevel ].m_fConditionPercent;
		}
		else
		{
			condition = (float)dicSkillLevel[ m_userCharacter.skillLevel ].m_tCondition;
		}

		if( dicSkillLevel[ m_userCharacter.skillLevel ].m_fValue > 0.0f )
		{
			value = dicSkillLevel[ m_userCharacter.skillLevel ].m_fValue;
		}
		else
		{
			value = (float)dicSkillLevel[ m_userCharacter.skillLevel ].m_nValue;
		}
		labelDesc.text = string.Format( description, condition, value );

		// Text 9501 is used for skill type 9 or any type above 30 except 39; every other type gets
		// 9500. Type 35 gives 9501, while 39 and 20 give 9500.
		if( 39 != dicSkillLevel[ m_userCharacter.skillLevel ].m_bySkillType &&
		   ( 9 == dicSkillLevel[ m_userCharacter.skillLevel ].m_bySkillType ||
		   dicSkillLevel[ m_userCharacter.skillLevel ].m_bySkillType > 30 ) )
			ManageScript.setLabelfromTable( 9501, labelPvpOk );
		else
			ManageScript.setLabelfromTable( 9500, labelPvpOk );



		// A target value of 2 selects text 6415; any other value selects 6414.
		if( 2 == dicSkillLevel[ m_userCharacter.skillLevel ].m_byTarget )
			ManageScript.setLabelfromTable( 6415, labelPartyPos );
		else
			ManageScript.setLabelfromTable( 6414, labelPartyPos );
	}

	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		// The click sound plays for every button, before the name checks.
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);

		if( btn.gameObject.name.Equals( "Close" ) )
		{
			Close();
		}
		else if( btn.gameObject.name.Equals( "change" ) )
		{
			Close( MakeCharacter.actionState.party, m_userCharacter.idx );
		}
		else if( btn.gameObject.name.Equals( "enchant" ) )
		{
			if( null != Tutorial._tutorial )	Tutorial._tutorial.Invoke("NextTutorial", 0.4f);

			// A character at level 100 or above with skillLevel 10 gets message 6514 and the popup
			// stays open; otherwise it closes into the enchant flow.
			if( ManageScript.MyInformation.getCharacterLevel( m_userCharacter.exp ) >= 100 && m_userCharacter.skillLevel == 10 )
			{
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6514 );
			}
			else
			{
				Close( MakeCharacter.actionState.enchant, m_userCharacter.idx );
			}
		}
		else if( btn.gameObject.name.Equals( "sell" ) )
		{
			// Only characters outside the party reach the sell confirmation; party members get
			// message 9463.
			bool isParty = ManageScript.MyInformation.isParty(m_userCharacter.idx);

			// 권장의견 : 파티 미포함인 유닛을 판매합니다. 
			if(isParty == false)
			{
				var characterGrade = ManageScript.MyInformation.getCharacterDesignGrade(m_userCharacter.maxLevel);

				// The sale text shows the grade's m_nSalePrice. When a sell-gold boost is active,
				// an extra line shows price times boost / 10000; price 1000 with boost 5000 shows
				// 500.
				string text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9464].getString(), characterGrade.m_nSalePrice);
				
				if(ManageScript.MyInformation._eventManager._eventBoost._characterSellGoldUp > 0)
				{
					//판매가 상승 이벤트가 적용될 예정인 경우.
					text += "\n\n" + string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9351].getString(), characterGrade.m_nSalePrice * (ManageScript.MyInformation._eventManager._eventBoost._characterSellGoldUp / 10000.0f));
				}

				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_2, 9464, text, callBackSell);
			}
			else
			{
				//장착된 유닛은 판매할 수 없습니다. 
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 9463);
			}
		}
	}

	/// <summary>
	/// Sends the sell request only for the Yes button, but closes the message box and this popup
	/// for any button.
	/// </summary>
	void callBackSell(GameObject obj, UIButton btn)
	{
        if( btn.name.Equals( "Yes" ) )
		{
			networkMain.Instance.net.SendCharacterSell( m_userCharacter.idx );
		}

		MsgBox.Instance.Close( obj );
		this.Close();
	}

	/// <summary>
	/// The defaults give a plain close with action state none and idx 0.
	/// </summary>
	void Close( MakeCharacter.actionState _state = MakeCharacter.actionState.none, long _characterIdx = 0 )
	{
		GameObject objGlobalTopInfo = GameObject.Find( "GlobalTopInfo" );
		UIPanel panel = objGlobalTopInfo.GetComponent<UIPanel>();
		// Undoes the depth added to GlobalTopInfo in InitPopup.
		panel.depth = panel.depth - base.gameObject.GetComponent<UIPanel>().depth;

		if( _state == MakeCharacter.actionState.enchant )
		{
			PopupManager.Instance.CloseFade( this.gameObject, callBackCloseFadeEnchant );
		}
		else if( _state == MakeCharacter.actionState.party )
		{
			PopupManager.Instance.CloseFade( this.gameObject, callBackCloseFadeParty );
		}
		else
		{
			PopupManager.Instance.CloseFade( this.gameObject, null );
		}

		// Called right after CloseFade for every state, so m_MakeCharacter gets the state and idx
		// even on a plain close.
		ManageScene.m_Instance.m_MakeCharacter.setActionState( _state, _characterIdx );
	}

	/// <summary>
	/// Fade callback for enchant. Opens the Enchant popup without animation, attaches PopupEnchant
	/// for this character, and resets the inventory for the same idx.
	/// </summary>
	void callBackCloseFadeEnchant()
	{
		GameObject enchantPopup = PopupManager.Instance.Show( PopupManager.POPUPTYPE.Enchant, null, Define.POPUPANIMATION.Popup_None, false );
		ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant = enchantPopup.AddComponent<PopupEnchant>();
		ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant.InitPopup( m_userCharacter.idx );
		ManageScene.m_Instance.m_MakeCharacter.resetInventory( m_userCharacter.idx );
	}

	/// <summary>
	/// Fade callback for party change. Opens the party change popup, attaches PopupPartyChange,
	/// stores it on m_MakeCharacter and initialises it.
	/// </summary>
	void callBackCloseFadeParty()
	{
		GameObject partyPopup = PopupManager.Instance.Show( PopupManager.POPUPTYPE.PartyChange );
		ManageScene.m_Instance.m_MakeCharacter.m_partyChange = partyPopup.AddComponent<PopupPartyChange>();
		ManageScene.m_Instance.m_MakeCharacter.m_partyChange.InitPopup();
	}

}
