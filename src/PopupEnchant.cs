/*
 * Drives the enchant popup, where up to five owned characters are chosen as materials for one
 * owner character. InitPopup loads the owner's records, raises the GlobalTopInfo panel depth, and
 * draws the owner, five material slots and the cost. addMaterial, called from outside, validates
 * and appends a material. The buttons material1 to material5 remove one. The enchant button checks
 * money and count, asks for confirmation when any material is grade 4 or higher, then closes and
 * sends the request. Close lowers the depth again and, after the fade, resets MakeCharacter.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupEnchant : MonoBehaviour
{
	/// <summary>
	/// Equals the per-material compose price for the owner's level times the material count.
	/// setCost recomputes it on each list change, and it is compared with money both for the label
	/// color and before sending.
	/// </summary>
	int m_nCost = 0;
	/// <summary>
	/// Holds character idx values in slot order, so index 0 is slot 1. Its order and its count (at
	/// most five) drive both the slot display and the list sent to the server.
	/// </summary>
	List<long> m_list_mateiral = new List<long>();

	stInstanceUserCharacter m_userCharacter = new stInstanceUserCharacter();
	designData.stDesignCharacter m_designCharacter = new designData.stDesignCharacter();

	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}

	public void InitPopup( long _idx)
	{
		if( !ManageScript.MyInformation.getUserCharacterFromCharIdx(_idx, out m_userCharacter) )
		{
			Close( MakeCharacter.actionState.none );
		}

		if( !ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(m_userCharacter.characterId, out m_designCharacter) )
        {
            Close( MakeCharacter.actionState.none );
        }

        GameObject _globalTopInfo = GameObject.Find("GlobalTopInfo");
        UIPanel topInfoPanel = _globalTopInfo.GetComponent<UIPanel>();
        // Added here and subtracted in Close, so each InitPopup must be matched by exactly one
        // Close or the top info panel stays raised.
        topInfoPanel.depth += gameObject.GetComponent<UIPanel>().depth;

		setOwner();
		changeMatieralSet();
		setCost();
	}

	public bool isMaterial( long _idx )
	{
		return m_list_mateiral.Contains(_idx);
	}
	
	void setOwner()
	{
		Transform iconSet = transform.Find("owner").Find("iconSet");
		UISprite cicon = iconSet.Find("icon").GetComponent<UISprite>();
		UISprite crank = iconSet.Find("rank").GetComponent<UISprite>();
		UISprite cattribute = iconSet.Find("attribute").GetComponent<UISprite>();
		UILabel clevel = iconSet.Find("level").Find("label").GetComponent<UILabel>();
		
		// Grade comes from maxLevel and level from exp. _nMaxExp is the total exp requirement
		// looked up from the current exp, shown as the second number on the exp line.
		byte _byCharacterGrade = ManageScript.MyInformation.getCharacterGrade(m_userCharacter.maxLevel);
		short _nCharacterLevel = ManageScript.MyInformation.getCharacterLevel(m_userCharacter.exp);
		int _nMaxExp = ManageScript.MyInformation.getRequirementTotalExp(m_userCharacter.exp);
		
		cicon.spriteName = string.Format("i" + m_userCharacter.characterId);
		cattribute.spriteName = ManageScript.MyInformation.getAttributeSpriteName(m_designCharacter.m_byAttribute);
		clevel.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5992].getString(), _nCharacterLevel, m_userCharacter.maxLevel);
		ManageScript.setLabelfromTable(5992, clevel, clevel.text);
		
		// Grades map to rank sprites: 1 to n, 2 to r, 3 to sr, 4 to ur, 5 to ex. Grade 0 also
		// gives n, and a grade above 5 leaves the sprite unchanged.
		if (_byCharacterGrade <= 1)
		{
			crank.spriteName = "small_n_grade";
		}
		else if (_byCharacterGrade <= 2)
		{
			crank.spriteName = "small_r_grade";
		}
		else if (_byCharacterGrade <= 3)
		{
			crank.spriteName = "small_sr_grade";
		}
		else if (_byCharacterGrade <= 4)
		{
			crank.spriteName = "small_ur_grade";
		}
		else if (_byCharacterGrade <= 5)
		{
			crank.spriteName = "small_ex_grade";
		}

		Transform _description = transform.Find("owner").Find("description");
		UILabel ctxt_maxLevel = _description.Find("maxLevel").Find("label").GetComponent<UILabel>();
		UILabel ctxt_level = _description.Find("level").Find("label").GetComponent<UILabel>();
		UILabel ctxt_exp = _description.Find("exp").Find("label").GetComponent<UILabel>();
		UILabel ctxt_skillLevel = _description.Find("skillLevel").Find("label").GetComponent<UILabel>();

		ManageScript.setLabelfromTable(6508, ctxt_maxLevel,  string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6508].getString(), m_userCharacter.maxLevel));
		ManageScript.setLabelfromTable(6509, ctxt_level,  string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6509].getString(), _nCharacterLevel));
		ManageScript.setLabelfromTable(6510, ctxt_exp,  string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6510].getString(), m_userCharacter.exp, _nMaxExp));
		ManageScript.setLabelfromTable(6511, ctxt_skillLevel,  string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6511].getString(), m_userCharacter.skillLevel));
	}

	/// <summary>
	/// Checks run in this order, and the first failure shows its message: a full list of five, the
	/// owner itself, a party member, then a duplicate. A sixth material is refused with 9465 before
	/// any other check.
	/// </summary>
	bool validateMaterial( long _idx )
	{
		int count = m_list_mateiral.Count;
		if( count >= 5 )
		{
			MyDebug.Log("over count");
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9465);
			return false;
		}

		if( _idx == m_userCharacter.idx )
		{
			MyDebug.Log("it's me");
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9466);
			return false;
		}

		if( ManageScript.MyInformation.isParty(_idx) )
		{
			MyDebug.Log("is party member");
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9467);
			return false;
		}

		if(m_list_mateiral.Contains(_idx))
		{
			MyDebug.Log("already material idx");
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9468);
			return false;
		}

		return true;
	}

	public void addMaterial( long _idx)
	{
		if( !validateMaterial(_idx) )
		{
			return;
		}

		// The count taken before Add is the new item's slot minus one. With two materials, the new
		// one goes to slot 3.
		int count = m_list_mateiral.Count;
		m_list_mateiral.Add( _idx );

		changeMaterial( (byte)(count+1), _idx);
		setCost();
		changeMatieralSet();

        ManageScene.m_Instance.m_MakeCharacter.setMaterialResources( _idx, null, false);
	}

	void delMaterial( byte _slot )
	{
        // Removal is ignored while a tutorial is running.
        if( Tutorial._tutorial != null ) 
            return;

        int count = m_list_mateiral.Count;
		// Slots are 1-based. With three materials, slot 4 or 5 only logs, while slot 2 removes
		// index 1.
		if( count < _slot )
		{
			MyDebug.Log("under count");
			return;
		}
		int slot = _slot;

		long _idx = m_list_mateiral[slot-1];
		// Remove deletes the first equal value. Because validateMaterial refuses duplicates, this
		// is the pressed slot, and later materials shift down one slot, which changeMatieralSet
		// then redraws.
		m_list_mateiral.Remove(_idx);

		changeMatieralSet();
		setCost();

        ManageScene.m_Instance.m_MakeCharacter.setMaterialResources( _idx, null, false);
	}

	void changeMatieralSet()
	{
		// Redraws all five slots. Slots up to Count show their material and the rest hide their
		// icon set, so with two materials, slots 1–2 are shown and 3–5 hidden.
		for( byte i=1; i <=5 ; ++i )
		{
			long _idx = 0;
			if( m_list_mateiral.Count < i )
			{
				changeMaterial( i, _idx, false );
			}
			else
			{
				_idx = m_list_mateiral[i-1];
				changeMaterial( i, _idx, true );
			}
		}
	}

	void setCost()
	{
		Transform _cost = transform.Find("cost");
		UILabel clabel = _cost.Find("label").GetComponent<UILabel>();
		
		short _nCharacterLevel 	= ManageScript.MyInformation.getCharacterLevel(m_userCharacter.exp);
		// The per-material price comes from the design level table, keyed by the owner's current
		// level. With a price of 100 and three materials, the cost is 300.
		designData.stDesignCharacterLevel _characterLevel = ManageScript.MyInformation.design.m_dicDesignCharacterLevel[_nCharacterLevel];

		m_nCost = _characterLevel.m_nComposePrice * m_list_mateiral.Count;

		clabel.text = string.Format( "" + m_nCost);
        // The label turns red when money cannot cover the cost and white otherwise. The enchant
        // button applies the same test.
        if (m_nCost > ManageScript.MyInformation.money)
            clabel.color = Color.red;
        else
            clabel.color = Color.white;
        ManageScript.setLabelfromTable(6500, clabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6500].getString(), clabel.text));
	}
	
	/// <summary>
	/// Draws one slot, found as the child named "material" followed by the slot number. Any failed
	/// character or design lookup closes the whole popup.
	/// </summary>
	void changeMaterial( byte _slot, long _idx, bool isActive = true )
	{
		string slot = string.Format("material" + _slot);
		Transform _matreial = transform.Find("material");
        Transform iconSet = _matreial.Find(slot).Find("iconSet");
		UISprite cicon = iconSet.Find("icon").GetComponent<UISprite>();
		UISprite crank = iconSet.Find("rank").GetComponent<UISprite>();
		UISprite cattribute = iconSet.Find("attribute").GetComponent<UISprite>();
		UILabel clevel = iconSet.Find("level").Find("label").GetComponent<UILabel>();
		if (!isActive)
		{
			iconSet.gameObject.SetActive(false);
		}
		else
		{
			stInstanceUserCharacter _userCharacter;
			if ( !ManageScript.MyInformation.getUserCharacterFromCharIdx(_idx, out _userCharacter) )
			{
				Close( MakeCharacter.actionState.none );
				return;
			}

			designData.stDesignCharacter _designCharacter;
            if (!ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(_userCharacter.characterId, out _designCharacter))
			{
				Close( MakeCharacter.actionState.none );
				return;
			}
			
			iconSet.gameObject.SetActive(true);
			cicon.spriteName = string.Format("i" + _userCharacter.characterId);
			cattribute.spriteName = ManageScript.MyInformation.getAttributeSpriteName(_designCharacter.m_byAttribute);
			clevel.text = string.Format(ManageScript.MyInformation.getCharacterLevel(_userCharacter.exp) + "/" + _userCharacter.maxLevel);
			
			byte _byCharacterGrade = ManageScript.MyInformation.getCharacterGrade( _userCharacter.maxLevel );
            if          (_byCharacterGrade <= 1)         crank.spriteName = "small_n_grade";
            else if     (_byCharacterGrade <= 2)         crank.spriteName = "small_r_grade";
            else if     (_byCharacterGrade <= 3)         crank.spriteName = "small_sr_grade";
            else if     (_byCharacterGrade <= 4)         crank.spriteName = "small_ur_grade";
            else if     (_byCharacterGrade <= 5)         crank.spriteName = "small_ex_grade";
			
			GameObject skillLvUp = iconSet.Find("isSkillLevelUp").gameObject;
			GameObject maxLvUp = iconSet.Find("isMaxLevelUp").gameObject;
			
			bool b_isSkillLvUp = false;
			bool b_isMaxLvUp = false;
			
			skillLvUp.SetActive(false);
			maxLvUp.SetActive(false);
			
			// A material with the owner's characterId flags a max-level-up, and one with the same
			// first default skill flags a skill-level-up.
			if(m_userCharacter.characterId == _userCharacter.characterId)
			{
				b_isMaxLvUp = true;
			}
			
			if(m_designCharacter.m_tDefaultSkill1 == _designCharacter.m_tDefaultSkill1)
			{
				b_isSkillLvUp = true;
			}

			// Any earlier ObjectAutoChange on this icon set is destroyed first, so redrawing a
			// slot never stacks toggling components.
			ObjectAutoChange chanageObject = iconSet.gameObject.GetComponent<ObjectAutoChange>();
			if( null != chanageObject )
			{
				Destroy( chanageObject );
			}
			// With both flags, a new ObjectAutoChange alternates the two badges. With one flag,
			// only that badge shows; with neither, both stay hidden.
			if (b_isSkillLvUp && b_isMaxLvUp)
			{
				iconSet.gameObject.AddComponent<ObjectAutoChange>().init(ObjectAutoChange.eChangeType.type_inventory, true, 2000L, false, 0.2f, skillLvUp, maxLvUp);
			}
			else if(b_isSkillLvUp)
			{
				skillLvUp.SetActive(true);
			}
			else if( b_isMaxLvUp )
			{
				maxLvUp.SetActive(true);
			}
		}
	}

	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
        ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);

		if (btn.gameObject.name.Equals("Close"))
		{
            // During a tutorial, Close works only at the Make_Character step, which also schedules
            // NextTutorial after 0.4 seconds. At any other step the press is ignored.
            if (Tutorial._tutorial != null) 
            {
                if( Tutorial._tutorial.CheckStep( TutorialStep.eStep.Make_Character ) )
                {
                    Tutorial._tutorial.Invoke( "NextTutorial" , 0.4f );
                }
                else
                {
                    return;
                }
            }

            Close(MakeCharacter.actionState.none);
		}
		else if (btn.gameObject.name.Equals("enchant"))
		{
			// With no materials the cost is 0, so this check passes and the count check below
			// shows 9469 instead.
			if(m_nCost > ManageScript.MyInformation.money)
			{
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6516);
				return;
			}

			if(m_list_mateiral.Count < 1)
			{
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9469);
				return;
			}

            // If any material is grade 4 or higher, a confirmation box is shown, and the request
            // is sent later from callBackEnchant on Yes.
            if( getMaterialRarity() )
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 6515, callBackEnchant);
            }
            else
            {
                if( Tutorial._tutorial != null )
                {
                    // On the tutorial path, the ENCHANT bit is set in isTutorial and the updated
                    // flags are sent before the enchant request.
                    int _n = ManageScript.getBitToInt( (int)ManageScript.BIT_TUTORIAL.ENCHANT );
                    ManageScript.MyInformation.isTutorial = ManageScript.MyInformation.isTutorial | _n;
                    networkMain.Instance.net.SendMyTutorial( ManageScript.MyInformation.isTutorial );
                    Tutorial._tutorial.HideSkip();
                    Tutorial._tutorial.RemoveTutorialObject();
                }

                // Close runs before the send but does not modify m_list_mateiral itself.
                Close(MakeCharacter.actionState.none);
				networkMain.Instance.net.SendEnchantCharacter(m_userCharacter.idx, m_list_mateiral);
            }
		}
		else if (btn.gameObject.name.Equals("material1"))
		{
			delMaterial(1);
		}
		else if (btn.gameObject.name.Equals("material2"))
		{
			delMaterial(2);
		}
		else if (btn.gameObject.name.Equals("material3"))
		{
			delMaterial(3);
		}
		else if (btn.gameObject.name.Equals("material4"))
		{
			delMaterial(4);
		}
		else if (btn.gameObject.name.Equals("material5"))
		{
			delMaterial(5);
		}
	}

    bool getMaterialRarity()
    {
        bool _b = false;

        stInstanceUserCharacter userCharacter;

        // Returns true at the first material of grade 4 or higher, and false if there is none.
        foreach( long idx in m_list_mateiral )
        {
            userCharacter = new stInstanceUserCharacter();
            ManageScript.MyInformation.m_dicCharacter.TryGetValue(idx, out userCharacter);

            byte _byCharacterGrade = ManageScript.MyInformation.getCharacterGrade( userCharacter.maxLevel );
            if( _byCharacterGrade >= 4 )
            {
                _b = true;
                break;
            }
        }

        return _b;
    }

    void callBackEnchant(GameObject obj, UIButton btn)
    {
        // Only Yes sends the request, while any button closes the message box.
        if ( btn.name.Equals("Yes") )
        {
            if (Tutorial._tutorial != null) 
            {
                Tutorial._tutorial.RemoveTutorialObject();
            }

            Close(MakeCharacter.actionState.none);
            networkMain.Instance.net.SendEnchantCharacter(m_userCharacter.idx, m_list_mateiral);
        }

        MsgBox.Instance.Close(obj);
    }

	/// <summary>
	/// Undoes the depth raise from InitPopup, then fades out. CloseFade runs as the callback,
	/// clearing MakeCharacter's material resources and action state and resetting its inventory.
	/// </summary>
	void Close( MakeCharacter.actionState _state = MakeCharacter.actionState.none , long _characterIdx = 0 )
	{
        GameObject _globalTopInfo = GameObject.Find("GlobalTopInfo");
        UIPanel topInfoPanel = _globalTopInfo.GetComponent<UIPanel>();
        topInfoPanel.depth -= gameObject.GetComponent<UIPanel>().depth;

        PopupManager.Instance.CloseFade(gameObject, CloseFade);
	}

    void CloseFade()
    {
        ManageScene.m_Instance.m_MakeCharacter.setMaterialResources(0, null, true);
        ManageScene.m_Instance.m_MakeCharacter.setActionState(MakeCharacter.actionState.none, 0);
        ManageScene.m_Instance.m_MakeCharacter.resetInventory();
    }


	/// <summary>
	/// These accessors return the owner records loaded by InitPopup.
	/// </summary>
	public long getOwnerCharIdx()
	{
		return m_userCharacter.idx;
	}

	public stInstanceUserCharacter getOwner()
	{
		return m_userCharacter;
	}

	public designData.stDesignCharacter getDesignOwner()
	{
		return m_designCharacter;
	}
}
