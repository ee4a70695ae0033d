/*
 * Runs the in-game shop popup with a medal tab and a stamina (AP) tab, each a scroll list built
 * from the design shop table. InitPopup needs a stored birth date; without one it hands off to the
 * birth-date popup, and with one it caches each tab's scroll view and grid, fills both lists
 * through setShopList and selects a tab. Tapping a row reaches invokeShopAction, which stores the
 * row's item index in m_prevBuyItemIdx. Cash items then pass age-based monthly limits before the
 * Android in-app purchase; other items open a confirmation box whose callback rereads that index
 * and sends the buy request. Close resumes the network ping paused for purchases and may reopen a
 * retry prompt in the game scene.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;

public class PopupShop : MonoBehaviour 
{
	/// <summary>
	/// shop_size is the count of tab values and sizes the per-tab arrays below, which the other
	/// values index.
	/// </summary>
	public enum eShopType : int
	{
		shop_none = 0,
		shop_medal,
		shop_gold,
		shop_ap,
		shop_size,
	};
	
	/// <summary>
	/// Set true when the network ping is paused for an in-app purchase, and cleared in Close when
	/// the ping resumes.
	/// </summary>
	public bool isPingBlockFlag = false;
	/// <summary>
	/// Indexed by casting eShopType; InitPopup fills only the medal and AP slots, and setShopList
	/// reads them.
	/// </summary>
	UIScrollView[] _scroll = new UIScrollView[(int)eShopType.shop_size];
	UIGrid[] _grid = new UIGrid[(int)eShopType.shop_size];
	eShopType m_shopType = eShopType.shop_medal;
	/// <summary>
	/// Item index of the last tapped row; the confirmation callback reads it back, and every tab
	/// switch resets it to 0.
	/// </summary>
	short m_prevBuyItemIdx = 0;
	
	void Awake()
	{
		// Registers PopupMessage as the button handler for this popup object.
		PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}
	
	public void InitPopup(eShopType _type)
	{
		// 생년월일을 서버로 부터 발급 여부에 따라 코인샵 선택
		if(ManageScript.MyInformation.BirthDate == 0)
		{
			// A BirthDate of 0 means none is stored, so the birth-date popup takes over with the
			// requested tab and this shop closes without building its lists.
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.BirthDate);
			
			PopupBirthDate popup = obj.AddComponent<PopupBirthDate>();
			
			popup.InitPopup(_type);
			PopupManager.Instance.Close(gameObject);
		}
		else
		{
			// The scroll views and grids must be cached before setShopList runs, because it adds
			// rows to _grid and resizes _scroll by tab index.
			_scroll[(int)eShopType.shop_medal]	= transform.Find("medalShop").Find("Manager").GetComponent<UIScrollView>();
			_grid[(int)eShopType.shop_medal] 	= _scroll[(int)eShopType.shop_medal].gameObject.GetComponentInChildren<UIGrid>();
			_scroll[(int)eShopType.shop_ap] 	= transform.Find("apShop"	).Find("Manager").GetComponent<UIScrollView>();
			_grid[(int)eShopType.shop_ap] 		= _scroll[(int)eShopType.shop_ap].gameObject.GetComponentInChildren<UIGrid>();
			
			setShopList(eShopType.shop_medal);
			setShopList(eShopType.shop_ap);
			
			m_prevBuyItemIdx = 0;
			
			// Runs after both lists exist and only toggles which one is visible.
			setShopType(_type);
		}
	}
	
	/// <summary>
	/// Builds one row per design shop entry of the tab's type under that tab's grid, then shrinks
	/// and centers a short list.
	/// </summary>
	void setShopList(eShopType _type)
	{
		GameObject prefab = AssetBundleManager.Instance.GetAssetBundle("popup/Item/", "Prefab_ShopItem" ) as GameObject;
		GameObject obj = null;
		// Starts empty, so a tab type with no matching branch produces no rows.
		Dictionary<int, designData.stDesignShop> dicMedal = new Dictionary<int, designData.stDesignShop>();
		
		if(_type == eShopType.shop_medal)
		{
			// 상점 리스트 로드
			dicMedal = designData.getShop(designData.stDesignShop.eShopType.medal_shop);
		}
		else if(_type == eShopType.shop_gold)
		{
			dicMedal = designData.getShop(designData.stDesignShop.eShopType.gold_shop);
		}
		
		if(_type == eShopType.shop_ap)
		{
			dicMedal = designData.getShop(designData.stDesignShop.eShopType.stamina_shop);
		}
		
		// Counts from 1 for row striping; after the loop it is decremented to equal the row count.
		int _shopItemidx = 1;
		
		foreach(KeyValuePair<int, designData.stDesignShop> item in dicMedal)
		{
			obj = NGUITools.AddChild(_grid[(int)_type].gameObject, prefab ) as GameObject;
			// invokeShopAction parses this name back with Convert.ToInt16 as the item index, so it
			// must stay numeric.
			obj.name = string.Format("{0}", item.Value.m_nIdx);
			
			UISprite costType = obj.transform.FindChild("buttonItemIcon").GetComponent<UISprite>();
			
			// Sell type 1 shows the gold icon, 2 the medal icon, and any other value clears the
			// icon.
			if(item.Value.m_bySellType == 1)
			{
				costType.spriteName = "gold_icon";
			}
			else if(item.Value.m_bySellType == 2)
			{
				costType.spriteName = "medal_icon";
			}
			else
			{
				costType.spriteName = string.Empty;
			}
			
			UISprite box = obj.transform.FindChild("itemNumberBox").GetComponent<UISprite>();
			// Alternates slot backgrounds: rows 1, 3, 5 get slot_01 and rows 2, 4 get slot_02.
			if(_shopItemidx % 2 == 0)
			{
				box.spriteName = "pop_main_2_slot_02";
			}
			else
			{
				box.spriteName = "pop_main_2_slot_01";
			}
						
			// 보상 설명
			UISprite itemSprite = obj.transform.FindChild("itemIcon").GetComponent<UISprite>();
			if(_type == eShopType.shop_medal)
			{
				itemSprite.spriteName = "medal_icon";
			}
			else if(_type == eShopType.shop_gold)
			{
				itemSprite.spriteName = "gold_icon";
			}
			else if(_type == eShopType.shop_ap)
			{
				itemSprite.spriteName = "ap_icon";
			}
			
			UILabel lblTItle = obj.transform.FindChild("itemLabel").GetComponent<UILabel>();
			UILabel lblComment = obj.transform.FindChild("UserAction").Find("label").GetComponent<UILabel>();
			ManageScript.setLabelfromTable(item.Value.m_nDescLangId, lblTItle);
			
			// Registers invokeShopAction as the click handler on the tab's scroll view object.
			ManageScript.MyInformation.setEventButton(_scroll[(int)_type].gameObject, "invokeShopAction", this);
			
			if(_type == eShopType.shop_medal)
			{
				// The medal tab fills the cost label from language entry 6113 and the AP tab from
				// 6232, each formatted with m_nCost; other tabs leave the label untouched.
				ManageScript.setLabelfromTable(6113, lblComment, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6113].getString(), item.Value.m_nCost));
			}
			else if(_type == eShopType.shop_ap)
			{
				ManageScript.setLabelfromTable(6232, lblComment, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6232].getString(), item.Value.m_nCost));
			}
			
			// 할인
			if( item.Value.m_nSaleLanguage > 0 )
			{
				if( !string.IsNullOrEmpty(item.Value.m_strSaleImage) )
				{
					Transform saleObjTransform = obj.transform.FindChild("sale");
					saleObjTransform.gameObject.SetActive(true);
					
					UISprite saleImage	= saleObjTransform.GetComponent<UISprite>();
					saleImage.spriteName = item.Value.m_strSaleImage;
					
					UILabel saleLabel = saleObjTransform.FindChild("label").GetComponent<UILabel>();
					ManageScript.setLabelfromTable(item.Value.m_nSaleLanguage, saleLabel);
				}
			}
			
			_shopItemidx++;
		}
		
		_shopItemidx--;
		
		// Example: a collider 100 high and 3 rows give itemHeight (100 + 1) * 3 = 303. Zero rows
		// give a clip height of 0.
		if(_shopItemidx < 5)
		{
			// list 항목이 5개 미만이면 그만큼 크기를 줄여준다.
			float itemHeight = ((prefab.GetComponent<BoxCollider>().size.y + 1.0f/*space*/) * _shopItemidx );
			// tmpY is the height removed from the clip region; with a height of 500 and 303 kept
			// it is 197, and the scroll view moves up by half of it, 98.5, so the list stays
			// centered.
			float tmpY = _scroll[(int)_type].panel.baseClipRegion.w - itemHeight;
			_scroll[(int)_type].panel.baseClipRegion = new Vector4(_scroll[(int)_type].panel.baseClipRegion.x, _scroll[(int)_type].panel.baseClipRegion.y, _scroll[(int)_type].panel.baseClipRegion.z, itemHeight);
			// 중앙 정렬
			_scroll[(int)_type].transform.localPosition = _scroll[(int)_type].transform.localPosition + new Vector3(0.0f, (tmpY / 2), 0.0f );
			// tempY / 2 만큼 줄어 들었으니 인셋을 제거해준다.
			_scroll[(int)_type].panel.clipSoftness = new Vector2(_scroll[(int)_type].panel.clipSoftness.x, 0);
		}
		
		// 만들은 상품리스트를 재정렬해준다.
		_grid[(int)_type].Reposition();
		
		// 상점리스트 목록을 첫번째로 옮긴다.
		_scroll[(int)_type].ResetPosition();
	}
	
	/// <summary>
	/// Shows only the chosen tab's list and scroll bar and swaps the two tab background sprites;
	/// any type other than shop_medal shows the AP tab.
	/// </summary>
	void setShopType(eShopType _type)
	{
		m_prevBuyItemIdx = 0;
		m_shopType = _type;
		
		Transform typeMedal			= transform.Find("medalShop").Find("Manager");
		Transform typeMedalScroll	= transform.Find("medalShop").Find("ScrollBar");
		Transform typeAP			= transform.Find("apShop"	).Find("Manager");
		Transform typeAPScroll		= transform.Find("apShop"	).Find("ScrollBar");
		
		if(_type == eShopType.shop_medal)
		{
			typeMedal.gameObject.SetActive(true);
			typeMedal.parent.Find("background").GetComponent<UISprite>().spriteName = "button_06_3";
			typeAP	 .gameObject.SetActive(false);
			typeAP	 .parent.Find("background").GetComponent<UISprite>().spriteName = "button_06_3_toggle";
			
			typeMedalScroll.gameObject.SetActive(true);
			typeAPScroll.gameObject.SetActive(false);
		}
		else
		{
			typeMedal.gameObject.SetActive(false);
			typeMedal.parent.Find("background").GetComponent<UISprite>().spriteName = "button_06_3_toggle";
			typeAP	 .gameObject.SetActive(true);
			typeAP	 .parent.Find("background").GetComponent<UISprite>().spriteName = "button_06_3";
			
			typeMedalScroll.gameObject.SetActive(false);
			typeAPScroll.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Dispatches by button object name. Nothing happens, not even the click sound, while
	/// MyInformation.isCashBuyLock is set, and unknown names only play the sound.
	/// </summary>
	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		if(ManageScript.MyInformation.isCashBuyLock)
		{
			return;
		}
		
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);

		if(btn.gameObject.name.Equals("quitButton"))
		{			
			Close();
		}
		else if(btn.gameObject.name.Equals("medalShop"))
		{
			setShopType(eShopType.shop_medal);
		}
		else if(btn.gameObject.name.Equals("apShop"))
		{
			setShopType(eShopType.shop_ap);
		}
		else if(btn.gameObject.name.Equals("CashPayment")) // 전자상거래 결제 고지
		{
			// Both policy buttons open the same Policy popup on top of the shop, which stays open;
			// only the PolicyType passed differs.
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Policy);
			
			PopupPolicy popup = obj.AddComponent<PopupPolicy>();
			
			popup.InitPopup(PopupPolicy.PolicyType.CashPayment);
		}
		else if(btn.gameObject.name.Equals("TradeLaw")) // 전자상거래 청약 철회 고지
		{
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Policy);
			
			PopupPolicy popup = obj.AddComponent<PopupPolicy>();
				
			popup.InitPopup(PopupPolicy.PolicyType.TradeLaw);
		}
	}
	
	/// <summary>
	/// Resumes the ping paused by invokeShopAction before closing. In the game scene, a shop opened
	/// from the retry prompt clears isRetryPopUp and rebuilds that prompt, unless a top popup
	/// already exists or the puzzle is missing or cleared; in that case it deletes the single-play
	/// data instead. A pending tower retry is restarted instead.
	/// </summary>
	void Close()
	{
		if(networkMain.Instance != null)
		{
			isPingBlockFlag = false;
			networkMain.Instance.pingResume();
		}
		
		PopupManager.Instance.Close(gameObject);
		
		if(ManageScene.m_Instance.m_MakeGame != null)
		{
			if(ManageScene.m_Instance.m_MakeGame.isRetryPopUp)
			{
				// 구매 팝업이 출력된 이유가 리트라이 팝업에서 출발 한거면 종료시 리트라이 팝업을 다시 띄워준다.
				ManageScene.m_Instance.m_MakeGame.isRetryPopUp = false;
				
				MakePuzzle mkPuzzle = MakePuzzle.instance;
				if(null != mkPuzzle)
				{
					// (주의) 게임컨트롤에서 재도전을 실행하는 도중에 뒤로가기키로 재도전을 취소하는 과정에서 이 코루틴이 리셋되지 않고 계속 진행되어 실제 재구매했다고 오판할 수 있기 때문에 방지역할
					mkPuzzle.isCrashEnd = true;
				}
				
				if(ManageScript.instance.TopPopUpObject == null && null != mkPuzzle && !mkPuzzle.isClear())
				{
					if( null != ManageScene.m_Instance.m_MakeGame )
					{
						ManageScene.m_Instance.m_MakeGame.appearResource();
					}
						
					// The new object is stored on ManageScript, and the null check above skips
					// rebuilding while it is set. Its three buttons call back into MakeGame by
					// method name, and while it shows, the timer, arrow and trail are stopped.
					ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
					TopPopUpSingleRetry topPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSingleRetry>();
					topPopUp.popupType		= MakeTopPopUp.ePopUpType.popup_ok_cancle_view_item;
					topPopUp.scriptToInvoke	= ManageScene.m_Instance.m_MakeGame;
					topPopUp.itemSpriteName	= "Resurrection_icon";
					topPopUp.OKmethodToInvoke= "OnOKSingleRetry";
					topPopUp.OK2methodToInvoke = "OnCancleSingleRetry";
					topPopUp.OK3methodToInvoke = "OnHintSingleRetry";
					topPopUp.step = TopPopUpSingleRetry.stepType.step1_try;
					topPopUp.showTopPopUp();
					
					ManageScene.m_Instance.m_MakeGame.isTimerStart = false;
					ManageScene.m_Instance.m_MakeGame.showArrow(false);
					ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);
				}
				else
				{
					ManageScript.MyInformation.DeleteSingleData();
				}
			}
			else if(ManageScene.m_Instance.m_MakeGame.isTowerRetry)
			{
				// Clears single-play data and the flag, then restarts the tower through
				// towerRetry.
				ManageScript.MyInformation.DeleteSingleData();
				ManageScene.m_Instance.m_MakeGame.isTowerRetry = false;
				ManageScene.m_Instance.m_MakeGame.towerRetry();
			}
		}
	}
	
	/// <summary>
	/// Fills four fixed rows named "1" to "4" under a tab's Manager object from shop entries 1 to 4
	/// of the matching type. m_tShopType 1 uses language entry 6113 for the cost label, and any
	/// other type uses 6232.
	/// </summary>
	void setShopItem(eShopType _type)
	{
		designData.stDesignShop.eShopType eType = designData.stDesignShop.eShopType.type_none;
		designData.stDesignShop shopItem;
		Transform parent = null;
		
		if(_type == eShopType.shop_medal)
		{
			parent = transform.Find("medalShop").Find("Manager");
			eType = designData.stDesignShop.eShopType.medal_shop;
		}
		else if(_type == eShopType.shop_gold)
		{
			eType = designData.stDesignShop.eShopType.gold_shop;
		}
		
		if(_type == eShopType.shop_ap)
		{
			parent = transform.Find("apShop"	).Find("Manager");
			eType = designData.stDesignShop.eShopType.stamina_shop;
		}
		
		for(int i=1; i<=4; i++)
		{
			UILabel lblTItle	= parent.Find(""+i).Find("itemLabel").GetComponent<UILabel>();
			UILabel lblComment	= parent.Find(""+i).Find("UserAction").Find("label").GetComponent<UILabel>();
			
			shopItem = designData.getShopItem(eType, (short)i);
		
			ManageScript.setLabelfromTable(shopItem.m_nDescLangId, lblTItle);
			
			ManageScript.MyInformation.setEventButton(parent.gameObject, "invokeShopAction", this);
			
			if(shopItem.m_tShopType == 1)
			{
				ManageScript.setLabelfromTable(6113, lblComment, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6113].getString(), shopItem.m_nCost));	
			}
			else
			{
				ManageScript.setLabelfromTable(6232, lblComment, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6232].getString(), shopItem.m_nCost));
			}
		}
	}
	
	/// <summary>
	/// The button's parent name, set in setShopList, is the item index. Shop type 1 is a cash item:
	/// it passes the age limits below and the MEDAL_SHOP switch, then buys the IAP table's product
	/// for the same index. Every other type opens the confirmation box.
	/// </summary>
	void invokeShopAction(UIButton btn)
	{
		short itemIdx = Convert.ToInt16(btn.transform.parent.name);

		m_prevBuyItemIdx = itemIdx;
		
		designData.stDesignShop shopItem = designData.getShopItem(m_prevBuyItemIdx);
		
		// 미성년자 결제 제한
		if(shopItem.m_tShopType == 1)
		{	
			// 1차 연령 제한 체크
			{
				// BirthDate is Unix-epoch milliseconds; adding limitAge years gives the day the
				// user reaches that age, and a negative gap means the user is still younger. A
				// user aged 12 with a limit age of 14 has a limit date two years ahead, so this
				// cap applies.
				int limitAge = int.Parse(ManageScript.getDesignGameConfig("MINOR_BUY_LIMIT1_YEAR"));
				
				DateTime ageLimitDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				ageLimitDate = ageLimitDate.AddMilliseconds(ManageScript.MyInformation.BirthDate);
				ageLimitDate = ageLimitDate.AddYears(limitAge);					
				
				TimeSpan gap = DateTime.Now - ageLimitDate;
				if(gap.TotalMilliseconds < 0)
				{
					// Monthly cap, compared with the item price parsed from m_strAOSPrice.
					int limit = int.Parse(ManageScript.getDesignGameConfig("MINOR_BUY_LIMIT1"));
								
					DateTime lastCashDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
					lastCashDate = lastCashDate.AddMilliseconds(ManageScript.MyInformation.lastCashTime);
					// If the last cash purchase was in an earlier month, only the item price
					// counts, and a price equal to the cap is already refused.
					if(lastCashDate.Year != DateTime.Now.Year || lastCashDate.Month != DateTime.Now.Month)
					{
						// 당월이 아니면 무조건 설정된 최대가격과 비교
						if(limit <= int.Parse(shopItem.m_strAOSPrice))
						{
							MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9924);
							return;
						}
					}
					
					// In the same month the running monthCash is added: with a cap of 70000,
					// monthCash of 50000 and a price of 33000, the total of 83000 reaches the cap
					// and message 9924 blocks the buy. This check and the one above test opposite
					// month conditions, so only one applies.
					if(lastCashDate.Year == DateTime.Now.Year)
					{
						if(lastCashDate.Month == DateTime.Now.Month)
						{
							if(limit <= ManageScript.MyInformation.monthCash + int.Parse(shopItem.m_strAOSPrice))
							{
								MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9924);
								return;
							}
						}
					}
					
				}
				else
				{
					// 2차 연령 제한 체크
					limitAge = int.Parse(ManageScript.getDesignGameConfig("MINOR_BUY_LIMIT2_YEAR"));
					
					// Reached only by users already past the first limit age; it applies
					// MINOR_BUY_LIMIT2_YEAR and MINOR_BUY_LIMIT2 with the same month logic, and
					// users past both ages have no cap.
					ageLimitDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
					ageLimitDate = ageLimitDate.AddMilliseconds(ManageScript.MyInformation.BirthDate);
					ageLimitDate = ageLimitDate.AddYears(limitAge);
					
					gap = DateTime.Now - ageLimitDate;
					if(gap.TotalMilliseconds < 0)
					{
						int limit = int.Parse(ManageScript.getDesignGameConfig("MINOR_BUY_LIMIT2"));
						
						DateTime lastCashDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
						lastCashDate = lastCashDate.AddMilliseconds(ManageScript.MyInformation.lastCashTime);
						if(lastCashDate.Year != DateTime.Now.Year || lastCashDate.Month != DateTime.Now.Month)
						{
							// 당월이 아니면 무조건 설정된 최대가격과 비교
							if(limit <= int.Parse(shopItem.m_strAOSPrice))
							{
								MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9924);
								return;
							}
						}
						
						if(lastCashDate.Year == DateTime.Now.Year)
						{
							if(lastCashDate.Month == DateTime.Now.Month)
							{
								if(limit <= ManageScript.MyInformation.monthCash + int.Parse(shopItem.m_strAOSPrice))
								{
									MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9924);
									return;
								}
							}
						}
					}
				}
			}
			
			bool isCashBuyLock = false;
			// The cash purchase goes ahead only when the MEDAL_SHOP environment value is exactly
			// "1"; otherwise message 6345 is shown and nothing is bought.
			if(ManageScript.MyInformation.design.getEnvironment("MEDAL_SHOP").Equals("1"))
			{
				isCashBuyLock = true;
			}
			
			if(!isCashBuyLock)
			{
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6345);
				return;
			}
			
			// 인앱 결제시에는 강제 ping 해제 해준다.
			if(networkMain.Instance != null)
			{
				// The ping stays paused through the store flow and resumes in Close, which also
				// clears this flag.
				isPingBlockFlag = true;
				networkMain.Instance.pingPause(false);
			}

			// The IAP popup is shown in every scene except the title.
			if(ManageScript.MyInformation.typeScene != eSceneType.title)
			{
				GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None );
				if( null != obj )
				{
					obj.AddComponent<PopupIAP>();
				}
			}
			
			string idx;
			designData.stDesignIAP iapItem = designData.getIAP(m_prevBuyItemIdx);
			idx = iapItem.m_strProductValue;
			
			// The product sent to the store comes from the IAP table, keyed by the same index as
			// the shop entry.
			AndroidManager.GetInstance().InAppBuyItem(idx);
		}
		else
		{
			ShowPopupItemBuyTry(shopItem);
		}
		
		MyDebug.Log("invokeShopAction " + m_shopType + ", itemIdx : " + itemIdx);
	}
	
	/// <summary>
	/// Only shop type 3 gets body text: the sub-type line (entry 6136 for sub-type 1, 6137
	/// otherwise), the amount formatted by entry 6110 with a space on each side, then entry 6026. A
	/// missing entry returns without showing anything, and other types get an empty body; the
	/// two-button box routes to callBackItemBuyTry.
	/// </summary>
	public void ShowPopupItemBuyTry(designData.stDesignShop shopItem)
	{
		designData.stDesignLanguage lang;
		
		string[] str = new string[5];
		int strIndex = 0;
		
		if(shopItem.m_tShopType == 3)
		{
			if(shopItem.m_tSubType == 1)
			{
				if(!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6136, out lang))
				{
					return;
				}
			}
			else
			{
				if(!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6137, out lang))
				{
					return;
				}
			}

			str[strIndex++] = lang.getString();

			str[strIndex++] = string.Format(" " + ManageScript.MyInformation.design.m_dicDesignLanguage[6110].getString() + " ", shopItem.m_nAmount);
			
			if(!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6026, out lang))
			{
				return;
			}

			str[strIndex++] = lang.getString();
		}

		string displayStr = string.Empty;
		int index = 0;
		// Joins the first strIndex pieces in order, with strIndex counting down while index counts
		// up.
		while(strIndex-- > 0)
		{
			displayStr += str[index++];
		}
		
		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 6026, displayStr, callBackItemBuyTry);
	}

	/// <summary>
	/// Built the same way as the try box but ends with entry 6127, and shows a one-button box with
	/// no callback.
	/// </summary>
	public void ShowPopupItemBuyComplted(designData.stDesignShop shopItem)
	{
		designData.stDesignLanguage lang;
		
		string[] str = new string[5];
		int strIndex = 0;
		
		if(shopItem.m_tShopType == 3)
		{
			if(shopItem.m_tSubType == 1)
			{
				if(!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6136, out lang))
				{
					return;
				}
			}
			else
			{
				if(!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6137, out lang))
				{
					return;
				}
			}

			str[strIndex++] = lang.getString();

			if(!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6127, out lang))
			{
				return;
			}

			str[strIndex++] = lang.getString();
		}

		string displayStr = string.Empty;
		int index = 0;
		while(strIndex-- > 0)
		{
			displayStr += str[index++];
		}
		
		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6127, displayStr);
	}
	
	/// <summary>
	/// The body is entry 6030, a newline and entry 6032; Yes goes to callBackRequireCost, which
	/// switches to the medal tab.
	/// </summary>
	public void ShowPopupRequireCost(designData.stDesignShop shopItem)
	{
		designData.stDesignLanguage lang;
		
		string[] str = new string[5];
		int strIndex = 0;
		
		if(!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6030, out lang))
		{
			return;
		}

		str[strIndex++] = lang.getString();
		str[strIndex++] = "\n";
		
		if(!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6032, out lang))
		{
			return;
		}
		
		str[strIndex++] = lang.getString();

		string displayStr = string.Empty;
		int index = 0;
		while(strIndex-- > 0)
		{
			displayStr += str[index++];
		}
		
		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 6032, displayStr, callBackRequireCost);
	}

	/// <summary>
	/// On Yes, rereads the shop entry for m_prevBuyItemIdx. A cost above MyInformation.cash swaps
	/// this box for the shortfall box; a cost equal to cash is allowed, and the buy request goes to
	/// the server. Any other button only closes the box.
	/// </summary>
	public void callBackItemBuyTry(GameObject obj, UIButton btn)
	{
		if( btn.name.Equals( "Yes" ) )
		{
			designData.stDesignShop shopItem = designData.getShopItem(m_prevBuyItemIdx);
			
			if(shopItem.m_nCost > ManageScript.MyInformation.cash)
			{
				ShowPopupRequireCost(shopItem);
				MsgBox.Instance.Close(obj);
				return;
			}
			
			networkMain.Instance.net.SendBuyMedalShop(m_prevBuyItemIdx);
		}

		MsgBox.Instance.Close(obj);
	}
	
	void callBackRequireCost(GameObject obj, UIButton btn)
	{
		if( btn.name.Equals( "Yes" ) )
		{
			MyDebug.Log("OnGoMedalBuy()");
			
			setShopType(eShopType.shop_medal);
		}
		
		MsgBox.Instance.Close(obj);
	}
}
