/*
 * Builds the quick shop panel shown for the currently selected item type, its close button and a
 * tower boss gauge effect, and moves gauge sprites step by step toward target fill values.
 * AddQuickShop creates the panel widgets only on the first call and keeps them in static fields;
 * every call then re-skins the item icons and cost texts from design shop data. Slot buttons and
 * the close button call methods of this class by name through InvokeUI, and a slot opens a
 * TopPopUpBuyItem with the chosen shop entry also stored in selectedItem. The set*FillAmount
 * methods only record a pending change in the remain* fields, and each UpdateGauge call applies
 * one step of it, so UpdateGauge must be called repeatedly for a gauge to reach its target.
 */
using UnityEngine;
using System;
using LitJson;

public partial class MakeGame : MonoBehaviour 
{
	/// <summary>
	/// Has two phases: a one-time build of the header and three slots, then a refresh that runs on
	/// every call. If the selected item type is missing from m_dicDesignItem, the refresh stops
	/// after the item icons, and cost labels and cost icons keep their previous content.
	/// </summary>
	void AddQuickShop(Transform mainform)
	{
		Transform NGUIClone = null;
		Transform NGUICloneLabel = null;

		UISprite nguiSprite = null;
		UIAnchor nguiAnchor = null;
		UIStretch nguiStretch = null;
		UILabel nguiLabel = null;

		InvokeUI nguiPopupIinvoke = null;
		TweenScale nguiScaleButton = null;

		designData.stDesignShop designItemShop = new designData.stDesignShop();
		// Only bomb, potion and jump map to a shop type. Slow, boost or any other type leaves
		// type_none, which is still passed to getShopItem below.
		designData.stDesignShop.eShopType eShopType = designData.stDesignShop.eShopType.type_none;
		if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.bomb)					// 폭탄
		{
			eShopType = designData.stDesignShop.eShopType.after_bomb;
		}
		else if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.potion)				// 대쉬
		{
			eShopType = designData.stDesignShop.eShopType.after_potion;
		}
		else if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.jump)	// 점프
		{
			eShopType = designData.stDesignShop.eShopType.after_hint;
		}

		#region quick shop item
		// The static header label doubles as the "already built" flag. Once it is set, later calls
		// skip all widget creation and go straight to the refresh.
		if(null == MakeGame.item_buy_label)
		{
			NGUIClone = (Transform)Instantiate(PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			NGUIClone.name = "Quick Shop";
			NGUIClone.parent = mainform;
			nguiSprite = NGUIClone.gameObject.GetComponent<UISprite>();
			nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			nguiSprite.spriteName	= "pop_main_6";
			nguiSprite.type = UISprite.Type.Simple;
			nguiSprite.depth = 10;
			nguiSprite.pivot = UIWidget.Pivot.TopLeft;
			nguiAnchor = NGUIClone.gameObject.GetComponent<UIAnchor>();
			// In debug builds the anchor and stretch keep re-applying on every update, so changed
			// offsets show at once; otherwise they lay out once and stay put.
			if(ManageScript.isDebug)
				nguiAnchor.runOnlyOnce = false;
			else
				nguiAnchor.runOnlyOnce = true;
			nguiAnchor.side = UIAnchor.Side.TopLeft;
			// Offsets and sizes are fractions of the anchor's container, here the screen, so the
			// panel's top left corner sits at 11.7% across and 70.4% down.
			nguiAnchor.relativeOffset = new Vector2(0.117f, -0.704f);
			nguiStretch = NGUIClone.gameObject.GetComponent<UIStretch>();
			if(ManageScript.isDebug)
				nguiStretch.runOnlyOnce = false;
			else
				nguiStretch.runOnlyOnce = true;
			nguiStretch.style = UIStretch.Style.Both;
			nguiStretch.relativeSize = new Vector2(0.761f, 0.225f);

			//////////////////////////////////////
			NGUICloneLabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity);
			NGUICloneLabel.name = "Quick Shop Label";
			NGUICloneLabel.parent = NGUIClone;
			MakeGame.item_buy_label = NGUICloneLabel.GetComponent<UILabel>();
			MakeGame.item_buy_label.depth = 12;
			// Table entry 6368 supplies the header text through setLabelfromTable.
			ManageScript.setLabelfromTable(6368, MakeGame.item_buy_label);
			MakeGame.item_buy_label.pivot = UIWidget.Pivot.Top;
			MakeGame.item_buy_label.alignment = NGUIText.Alignment.Left;
			MakeGame.item_buy_label.spacingX = 5;
			nguiAnchor = NGUICloneLabel.gameObject.GetComponent<UIAnchor>();
			if(ManageScript.isDebug)
				nguiAnchor.runOnlyOnce = false;
			else
				nguiAnchor.runOnlyOnce = true;
			// The header label is anchored to the panel sprite rather than the screen, so its
			// offsets are relative to the panel.
			nguiAnchor.container = NGUIClone.gameObject;
			nguiAnchor.side = UIAnchor.Side.Top;
			nguiAnchor.relativeOffset = new Vector2(-0.03f, -0.08f);
			nguiStretch = NGUICloneLabel.gameObject.GetComponent<UIStretch>();
			if(ManageScript.isDebug)
				nguiStretch.runOnlyOnce = false;
			else
				nguiStretch.runOnlyOnce = true;
			nguiStretch.style = UIStretch.Style.Both;
			nguiStretch.relativeSize = new Vector2(0.561f, 0.100f);
		#endregion

			int nCnt = 0;
			Transform tf = null;
			// Builds three slots. Index i runs from 0 to 2 and picks shop entries 1 to 3, and nCnt
			// is always i+1 and only numbers the object names.
			for(int i = 0; i < 3; ++i)
			{
				nCnt++;
				// Only this entry's m_nAmount is used during the build, for the amount label at
				// the end of the loop.
				designItemShop = designData.getShopItem(eShopType, (short)(i + 1));

				#region 아이템 프레임
				NGUIClone = (Transform)Instantiate(PrefabNGUIObject, Vector3.zero, Quaternion.identity);
				// There are no placeholders, so the name is plain concatenation, such as "Quick
				// Shop item bg : 1".
				NGUIClone.name = string.Format("Quick Shop item bg : " + nCnt);
				NGUIClone.parent = mainform;
				// NGUIClone is reused for every widget below, so tf keeps the slot frame for the
				// cost icon to anchor to.
				tf = NGUIClone;
				nguiSprite = NGUIClone.gameObject.GetComponent<UISprite>();
				nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
				nguiSprite.type = UISprite.Type.Simple;
				nguiSprite.depth = 11;
				nguiSprite.pivot = UIWidget.Pivot.TopLeft;
				nguiSprite.spriteName = "start_item_slot_01";
				nguiAnchor = NGUIClone.gameObject.GetComponent<UIAnchor>();
				if(ManageScript.isDebug)
					nguiAnchor.runOnlyOnce = false;
				else
					nguiAnchor.runOnlyOnce = true;
				nguiAnchor.side = UIAnchor.Side.TopLeft;
				// Slot frames step 0.246 across: i = 0, 1, 2 gives x offsets 0.181, 0.427 and
				// 0.673.
				nguiAnchor.relativeOffset = new Vector2(0.181f + 0.246f * (i+0), -0.784f);

				nguiStretch = NGUIClone.gameObject.GetComponent<UIStretch>();
				if(ManageScript.isDebug)
					nguiStretch.runOnlyOnce = false;
				else
					nguiStretch.runOnlyOnce = true;
				nguiStretch.style = UIStretch.Style.Both;
				nguiStretch.relativeSize = new Vector2(0.147f, 0.1170f);
				#endregion 아이템 프레임

				#region 아이템 비용 text UI 표시
				NGUICloneLabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity);
				NGUICloneLabel.name = string.Format("Quick Shop item Label : " + nCnt);
				NGUICloneLabel.parent = mainform;
				nguiLabel = NGUICloneLabel.GetComponent<UILabel>();
				nguiLabel.depth = 12;
				// The cost label goes into a per-slot static field so the refresh below can
				// rewrite its text on this and later calls.
				if(i == 0)
					MakeGame.itemCost1Label = nguiLabel;
				else if(i == 1)
					MakeGame.itemCost2Label = nguiLabel;
				else
					MakeGame.itemCost3Label = nguiLabel;
				nguiLabel.pivot = UIWidget.Pivot.Center;

				// The label is anchored to the slot frame and sits at 23% from its top and 25%
				// from its left.
				nguiLabel.SetAnchor(NGUIClone.gameObject);
				nguiLabel.topAnchor.relative = 0.23f;
				nguiLabel.leftAnchor.relative = 0.25f;
				// This sets the 6365 text without a cost. The refresh below replaces it with the
				// same entry formatted with m_nCost.
				ManageScript.setLabelfromTable(6365, nguiLabel);
				#endregion 아이템 비용 text UI 표시

				#region 아이템 비용 종류 UI 표시
				NGUIClone = (Transform)Instantiate(PrefabNGUIObject, Vector3.zero, Quaternion.identity);
				NGUIClone.name = string.Format("Quick Shop item image : " + nCnt);
				NGUIClone.parent = mainform;
				nguiSprite = NGUIClone.gameObject.GetComponent<UISprite>();
				nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
				nguiSprite.type = UISprite.Type.Simple;
				nguiSprite.depth = 11;
				nguiSprite.pivot = UIWidget.Pivot.BottomLeft;
				if(i == 0)
					MakeGame.itemCost1Image = nguiSprite;
				else if(i == 1)
					MakeGame.itemCost2Image = nguiSprite;
				else
					MakeGame.itemCost3Image = nguiSprite;
				nguiAnchor = NGUIClone.gameObject.GetComponent<UIAnchor>();
				if(ManageScript.isDebug)
					nguiAnchor.runOnlyOnce = false;
				else
					nguiAnchor.runOnlyOnce = true;
				nguiAnchor.side = UIAnchor.Side.BottomLeft;
				// Anchored to the slot frame kept in tf, so the cost-type icon sits in that
				// frame's bottom left corner.
				nguiAnchor.container = tf.gameObject;
				nguiAnchor.relativeOffset = new Vector2(0.04f, -0.01f);
				nguiStretch = NGUIClone.gameObject.GetComponent<UIStretch>();
				if(ManageScript.isDebug)
					nguiStretch.runOnlyOnce = false;
				else
					nguiStretch.runOnlyOnce = true;
				nguiStretch.style = UIStretch.Style.Both;
				// The height comes from getRelativeSize applied to the same 0.05 used for the
				// width.
				nguiStretch.relativeSize = new Vector2(0.050f, ManageScript.getRelativeSize(0.05f));
				#endregion 아이템 비용 종류 UI 표시

				#region 아이템 confirm UI 표시
				NGUIClone = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -68f), Quaternion.identity);
				NGUIClone.name = string.Format("Quick Shop item : " + nCnt);
				NGUIClone.parent = mainform;
				nguiSprite = NGUIClone.gameObject.GetComponent<UISprite>();
				nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
				// Stored per slot so the refresh can swap in the icon of whichever item type is
				// selected.
				if(i == 0)
					MakeGame.itemCount1Sprite = nguiSprite;
				else if(i == 1)
					MakeGame.itemCount2Sprite = nguiSprite;
				else if(i == 2)
					MakeGame.itemCount3Sprite = nguiSprite;
				nguiSprite.type = UISprite.Type.Simple;
				nguiSprite.depth = 12;
				nguiSprite.pivot = UIWidget.Pivot.Center;
				nguiAnchor = NGUIClone.gameObject.GetComponent<UIAnchor>();
				if(ManageScript.isDebug)
					nguiAnchor.runOnlyOnce = false;
				else
					nguiAnchor.runOnlyOnce = true;
				nguiAnchor.side = UIAnchor.Side.TopLeft;
				// Buttons step 0.247 across: i = 0, 1, 2 gives x offsets 0.254, 0.501 and 0.748.
				nguiAnchor.relativeOffset = new Vector2(0.254f + 0.247f * (i), -0.830f);
				nguiStretch = NGUIClone.gameObject.GetComponent<UIStretch>();
				// Unlike the anchor, this stretch runs once even in debug builds.
				nguiStretch.runOnlyOnce = true;
				nguiStretch.style = UIStretch.Style.Both;
				nguiStretch.relativeSize = new Vector2(0.138f, ManageScript.getRelativeSize(0.138f));
				// InvokeUI holds the target method as a string, so renaming OnBuyItem1Slot,
				// OnBuyItem2Slot or OnBuyItem3Slot also requires updating these strings; the
				// compiler will not catch a mismatch.
				nguiPopupIinvoke = NGUIClone.gameObject.AddComponent<InvokeUI>();
				nguiPopupIinvoke.scriptWithMethodToInvoke = this;
				// The TweenScale added here is handed to InvokeUI as its nguiScaleButton.
				nguiScaleButton = NGUIClone.gameObject.AddComponent<TweenScale>();
				nguiPopupIinvoke.nguiScaleButton = nguiScaleButton;
				if(i == 0)				// quick shop item confirm 이벤트 설정.
					nguiPopupIinvoke.methodToInvoke = "OnBuyItem1Slot";
				else if(i == 1)
					nguiPopupIinvoke.methodToInvoke = "OnBuyItem2Slot";
				else
					nguiPopupIinvoke.methodToInvoke = "OnBuyItem3Slot";
				#endregion 아이템 confirm UI 표시

				#region 아이템 갯수 프레임
				NGUIClone = (Transform)Instantiate(PrefabNGUIObject, Vector3.zero, Quaternion.identity);
				NGUIClone.name = string.Format("Quick Shop item count bg : " + nCnt);
				NGUIClone.parent = mainform;
				nguiSprite = NGUIClone.gameObject.GetComponent<UISprite>();
				nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
				nguiSprite.spriteName = "3st_icon";
				nguiSprite.type = UISprite.Type.Simple;
				nguiSprite.depth = 12;
				nguiSprite.pivot = UIWidget.Pivot.Center;
				nguiAnchor = NGUIClone.gameObject.GetComponent<UIAnchor>();
				if(ManageScript.isDebug)
					nguiAnchor.runOnlyOnce = false;
				else
					nguiAnchor.runOnlyOnce = true;
				nguiAnchor.side = UIAnchor.Side.TopLeft;
				// Amount frames step 0.247 across: i = 0, 1, 2 gives x offsets 0.326, 0.573 and
				// 0.820.
				nguiAnchor.relativeOffset = new Vector2(0.326f + 0.247f*(i), -0.795f);
				nguiStretch = NGUIClone.gameObject.GetComponent<UIStretch>();
				if(ManageScript.isDebug)
					nguiStretch.runOnlyOnce = false;
				else
					nguiStretch.runOnlyOnce = true;
				nguiStretch.style = UIStretch.Style.Both;
				nguiStretch.relativeSize = new Vector2(0.050f, ManageScript.getRelativeSize(0.05f));
				#endregion 아이템 갯수 프레임

				#region 아이템 갯수 text 표시
				NGUICloneLabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity);
				NGUICloneLabel.name = string.Format("Quick Shop item count Label : " + nCnt);
				NGUICloneLabel.parent = mainform;
				nguiLabel = NGUICloneLabel.GetComponent<UILabel>();
				nguiLabel.depth = 13;
				nguiLabel.pivot = UIWidget.Pivot.Center;
				// Every branch formats language entry 6331 with this slot's m_nAmount. These
				// labels are not kept in static fields, so the refresh never updates the amounts
				// after the first build.
				if(i == 0)
				{
					ManageScript.setLabelfromTable(6331, nguiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6331].getString(), designItemShop.m_nAmount));
				}
				else if(i == 1)
				{
					ManageScript.setLabelfromTable(6331, nguiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6331].getString(), designItemShop.m_nAmount));
				}
				else
				{
					ManageScript.setLabelfromTable(6331, nguiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6331].getString(), designItemShop.m_nAmount));
				}
				nguiAnchor = NGUICloneLabel.gameObject.GetComponent<UIAnchor>();
				// This anchor always re-runs, whatever the debug flag.
				nguiAnchor.runOnlyOnce = false;
				// At this point NGUIClone is still the amount frame created above, so the amount
				// text follows that frame.
				nguiAnchor.container = NGUIClone.gameObject;
				#endregion 아이템 갯수 text 표시
			}
		}

		// 데이터 변경.
		string sSprite = string.Empty;
		// The refresh picks one icon for the selected type and shows it on all three buttons. A
		// type not listed here leaves an empty sprite name.
		if(selectedItemType == (int)designData.ITEM_TYPE.bomb)					// 폭탄
		{
			sSprite = "bomb_1";
		}
		else if(selectedItemType == (int)designData.ITEM_TYPE.potion)				// 대쉬
		{
			sSprite = "potion_1_icon";
		}
		else if(selectedItemType == (int)designData.ITEM_TYPE.jump)	// 점프
		{
			sSprite = "vision_icon";
		}
		else if(selectedItemType == (int)designData.ITEM_TYPE.slow)					// 슬로우 핸드. 고급 아이템.
		{
			sSprite = "line_break_icon";
		}
		else if(selectedItemType == (int)designData.ITEM_TYPE.boost)
		{
			sSprite = "boost_icon";
		}
		if(null != MakeGame.itemCount1Sprite)
		{
			MakeGame.itemCount1Sprite.spriteName = sSprite;
		}
		if(null != MakeGame.itemCount2Sprite)
		{
			MakeGame.itemCount2Sprite.spriteName = sSprite;
		}
		if(null != MakeGame.itemCount3Sprite)
		{
			MakeGame.itemCount3Sprite.spriteName = sSprite;
		}


		designData.stDesignItem designItem = new designData.stDesignItem();
		// The item record itself is not used afterwards. The lookup only decides whether cost
		// texts and cost icons are refreshed.
		if(!ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue((short)selectedItemType, out designItem))
		{
			return;
		}

		if(null != MakeGame.itemCost1Label)
		{
			// Each cost label re-reads its own entry (1, 2 or 3) and formats entry 6365 with
			// m_nCost.
			designItemShop = designData.getShopItem(eShopType, 1);
			MakeGame.itemCost1Label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6365].getString(), designItemShop.m_nCost);
		}
		if(null != MakeGame.itemCost2Label)
		{
			designItemShop = designData.getShopItem(eShopType, 2);
			MakeGame.itemCost2Label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6365].getString(), designItemShop.m_nCost);
		}
		if(null != MakeGame.itemCost3Label)
		{
			designItemShop = designData.getShopItem(eShopType, 3);
			MakeGame.itemCost3Label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6365].getString(), designItemShop.m_nCost);
		}
		string sCost = string.Empty;
		// One currency icon is shared by all three slots. It comes from the entry fetched last,
		// which is entry 3 when the third label exists. Sell type 1 shows gold, 2 shows a medal,
		// and any other value leaves the name empty.
		if(designItemShop.m_bySellType == 1)
		{
			sCost = "gold_icon";
		}
		else if(designItemShop.m_bySellType == 2)
		{
			sCost = "medal_icon";
		}
		if(null != MakeGame.itemCost1Image)
		{
			MakeGame.itemCost1Image.spriteName = sCost;
		}
		if(null != MakeGame.itemCost2Image)
		{
			MakeGame.itemCost2Image.spriteName = sCost;
		}
		if(null != MakeGame.itemCost3Image)
		{
			MakeGame.itemCost3Image.spriteName = sCost;
		}
	}

	/// <summary>
	/// Creates the close button at z -30. Pressing it calls OnItemBuyPopUpQuit on the scene's
	/// MakeGame instance rather than on this object.
	/// </summary>
	void AddQuitButton(Transform mainform)
	{
		UISprite nguiSprite = null;
		UIAnchor nguiAnchor = null;
		UIStretch nguiStretch = null;

		InvokeUI nguiPopupIinvoke = null;
		TweenScale nguiScaleButton = null;

		Transform NGUIClone = null;

		// The z offset is the only placement that does not come from the anchor; x and y are set
		// by the UIAnchor configured below.
		NGUIClone = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -30f), Quaternion.identity);
		NGUIClone.name = string.Format("quit button");
		NGUIClone.parent = mainform;
		nguiPopupIinvoke = NGUIClone.gameObject.AddComponent<InvokeUI>();
		nguiPopupIinvoke.scriptWithMethodToInvoke = ManageScene.m_Instance.m_MakeGame;
		nguiPopupIinvoke.methodToInvoke = "OnItemBuyPopUpQuit";
		nguiScaleButton = NGUIClone.gameObject.AddComponent<TweenScale>();
		nguiPopupIinvoke.nguiScaleButton = nguiScaleButton;
		nguiSprite = NGUIClone.gameObject.GetComponent<UISprite>();
		nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		nguiSprite.spriteName	= "CLOSE_BUTTON_01";
		nguiSprite.type = UISprite.Type.Simple;
		nguiSprite.depth = 16;
		nguiSprite.pivot = UIWidget.Pivot.Center;
		nguiAnchor = NGUIClone.gameObject.GetComponent<UIAnchor>();
		if(ManageScript.isDebug)
			nguiAnchor.runOnlyOnce = false;
		else
			nguiAnchor.runOnlyOnce = true;
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.relativeOffset = new Vector2(0.866f, -0.101f);
		nguiStretch = NGUIClone.gameObject.GetComponent<UIStretch>();
		nguiStretch.runOnlyOnce = true;
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.relativeSize = new Vector2(0.0952f, ManageScript.getRelativeSize(0.0952f));
	}

	/// <summary>
	/// Restores the arrow and trail curve, hides the buy popup if one is set and hides resources.
	/// It then sets isTimerStart back to true.
	/// </summary>
	void OnItemBuyPopUpQuit()
	{
		ManageScene.m_Instance.m_MakeGame.showArrow(true);
		ManageScene.m_Instance.m_MakeGame.showTrailCurve(true);

		MyDebug.Log("OnItemBuyPopUpQuit");

		if(null != MakeGame.BuyPopUp)
			MakeGame.BuyPopUp.gameObject.SetActive(false);
		if(null != ManageScene.m_Instance.m_MakeGame)
			ManageScene.m_Instance.m_MakeGame.hideResource();
		this.isTimerStart = true;
	}

	/// <summary>
	/// Opens the buy confirmation for shop entry 1 only when no top popup exists, so presses while
	/// any top popup is open are ignored. The popup's OK calls OnOKBuyItemTry by name on the
	/// scene's MakeGame.
	/// </summary>
	void OnBuyItem1Slot()
	{
		if(null == ManageScript.instance.TopPopUpObject)
		{
			// The new object is registered in TopPopUpObject before the popup is shown, which
			// blocks further slot presses until it is cleared.
			ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
			TopPopUpBuyItem MakeTopPopUpBuy = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
			MakeTopPopUpBuy.popupType = MakeTopPopUp.ePopUpType.popup_ok;
			MakeTopPopUpBuy.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
			MakeTopPopUpBuy.OKmethodToInvoke = "OnOKBuyItemTry";
			MakeTopPopUpBuy.step = TopPopUpBuyItem.stepType.step1_try;
			designData.stDesignShop.eShopType eShopType = designData.stDesignShop.eShopType.type_none;
			if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.bomb)
			{
				eShopType = designData.stDesignShop.eShopType.after_bomb;
			}
			else if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.jump)
			{
				eShopType = designData.stDesignShop.eShopType.after_hint;
			}
			else if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.potion)
			{
				eShopType = designData.stDesignShop.eShopType.after_potion;
			}
			// The entry is kept in the static selectedItem as well as the popup's itemShop. Types
			// other than bomb, jump and potion query with type_none.
			MakeGame.selectedItem = designData.getShopItem(eShopType, (short)1);
			MakeTopPopUpBuy.itemShop = MakeGame.selectedItem;
			MakeTopPopUpBuy.showTopPopUp();
		}
	}
	/// <summary>
	/// Same flow as slot 1 but for shop entry 2.
	/// </summary>
	void OnBuyItem2Slot()
	{
		if(null == ManageScript.instance.TopPopUpObject)
		{
			ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
			TopPopUpBuyItem MakeTopPopUpBuy = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
			MakeTopPopUpBuy.popupType = MakeTopPopUp.ePopUpType.popup_ok;
			MakeTopPopUpBuy.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
			MakeTopPopUpBuy.OKmethodToInvoke = "OnOKBuyItemTry";
			MakeTopPopUpBuy.step = TopPopUpBuyItem.stepType.step1_try;
			designData.stDesignShop.eShopType eShopType = designData.stDesignShop.eShopType.type_none;
			if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.bomb)
			{
				eShopType = designData.stDesignShop.eShopType.after_bomb;
			}
			else if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.jump)
			{
				eShopType = designData.stDesignShop.eShopType.after_hint;
			}
			else if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.potion)
			{
				eShopType = designData.stDesignShop.eShopType.after_potion;
			}
			MakeGame.selectedItem = designData.getShopItem(eShopType, (short)2);
			MakeTopPopUpBuy.itemShop = MakeGame.selectedItem;
			MakeTopPopUpBuy.showTopPopUp();
		}
	}
	/// <summary>
	/// Same flow as slot 1 but for shop entry 3.
	/// </summary>
	void OnBuyItem3Slot()
	{
		if(null == ManageScript.instance.TopPopUpObject)
		{
			ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
			TopPopUpBuyItem MakeTopPopUpBuy = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
			MakeTopPopUpBuy.popupType = MakeTopPopUp.ePopUpType.popup_ok;
			MakeTopPopUpBuy.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
			MakeTopPopUpBuy.OKmethodToInvoke = "OnOKBuyItemTry";
			MakeTopPopUpBuy.step = TopPopUpBuyItem.stepType.step1_try;
			designData.stDesignShop.eShopType eShopType = designData.stDesignShop.eShopType.type_none;
			if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.bomb)
			{
				eShopType = designData.stDesignShop.eShopType.after_bomb;
			}
			else if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.jump)
			{
				eShopType = designData.stDesignShop.eShopType.after_hint;
			}
			else if(MakeGame.selectedItemType == (int)designData.ITEM_TYPE.potion)
			{
				eShopType = designData.stDesignShop.eShopType.after_potion;
			}
			MakeGame.selectedItem = designData.getShopItem(eShopType, (short)3);
			MakeTopPopUpBuy.itemShop = MakeGame.selectedItem;
			MakeTopPopUpBuy.showTopPopUp();
		}
	}

	/// <summary>
	/// Creates the boss gauge effect only in tower stages and only once. A non-null sfxBossGauge
	/// means it already exists.
	/// </summary>
	public void MakeTowerBossGauge()
	{
		if(ManageScript.MyInformation.typeStage != eStageType.tower)
			return;
		if(null != ManageScene.m_Instance.m_MakeGame.sfxBossGauge)
			return;

		Transform tf;
		UIAnchor nguiAnchor = null;
		UIStretch nguiStretch = null;
		ManageSFXTowerBossGauge mSFX = null;
		tf = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_TowerBossGauge, Vector3.zero, Quaternion.identity);
		tf.name = string.Format("SFX TowerBossGauge");
		tf.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		// Keeps the prefab's x and y scale and forces z to 1.
		tf.localScale = new Vector3(tf.localScale.x, tf.localScale.y, 1.0f);
		formTowerBossGauge = tf;
		// Moves the whole hierarchy to the TransparentFX layer; which camera draws that layer is
		// set elsewhere.
		ManageScript.changeLayersRecursively(tf, LayerMask.NameToLayer("TransparentFX"));
		nguiAnchor = tf.gameObject.AddComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.runOnlyOnce =false;
		// The anchor re-runs every update and so follows screen changes, while the stretch below
		// sizes it once.
		nguiAnchor.relativeOffset = new Vector2(0.9f, -0.85f);
		nguiStretch = tf.gameObject.AddComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.runOnlyOnce =true;
		nguiStretch.relativeSize = new Vector2(0.740f, 0.5f);
		mSFX = tf.gameObject.AddComponent<ManageSFXTowerBossGauge>();
		this.sfxBossGauge = mSFX;
	}

	/// <summary>
	/// Each call advances every pending gauge change by at most its step: updateScoreGauge for
	/// score, updateFeverGauge for fever and updateHpGauge for HP. Score and fever move through
	/// increaseGuage, my HP through decreaseGuage and the other HP through decreaseOtherGuage.
	/// </summary>
	void UpdateGauge()
	{
		if(null != nguiSpriteScore)
			this.increaseGuage(nguiSpriteScore, ref remainScoreGauge, this.updateScoreGauge);
		if(null != nguiSpriteScore)
			this.increaseGuage(nguiSpriteScoreSecond, ref remainScoreGauge2, this.updateScoreGauge);
		if(null != nguiSpriteMyFever)
			this.increaseGuage(nguiSpriteMyFever, ref remainMyFeverGauge, this.updateFeverGauge);
		if(null != nguiSpriteOtherFever)
			this.increaseGuage(nguiSpriteOtherFever, ref remainOtherFeverGauge, this.updateFeverGauge);

		if(null != nguiSpriteMyHpBack)
			this.decreaseGuage(nguiSpriteMyHpBack, ref remainMyHpGauge, this.updateHpGauge);

		if(null != nguiSpriteOtherHpBack)
			this.decreaseOtherGuage(nguiSpriteOtherHpBack, ref remainOtherHpGauge, this.updateHpGauge);
	}

	/// <summary>
	/// remainAmount is the pending change, where a positive value lowers the fill and a negative
	/// value raises it. Trace with remain 0.05 and step 0.02: fill drops 0.02 (remain 0.03), then
	/// 0.02 (remain 0.01), then 0.01 with remain reset to 0. With remain -0.05 and step 0.02, the
	/// second branch adds the full 0.05 at once.
	/// </summary>
	void decreaseGuage(UISprite Gauagesprite, ref float remainAmount, float updateAmount)
	{
		float amount = 0;
		float remainTotal = Mathf.Abs(remainAmount);
		// When the rest fits in one step, all of it is applied and the pending amount is cleared.
		if(updateAmount >= remainTotal)
		{
			if(remainAmount < remainTotal)
				Gauagesprite.fillAmount -= remainAmount;
			else
				Gauagesprite.fillAmount -= remainAmount;
			remainAmount = 0.0f;
			return;
		}
		
		if(remainAmount < remainTotal)
		{
			amount = -remainAmount;
			remainAmount = 0.0f;
		}
		else
		{
			remainAmount = (remainAmount - updateAmount);
			amount = -updateAmount;
		}
		Gauagesprite.fillAmount += amount;
	}
	// hp 감소.
	void decreaseOtherGuage(UISprite Gauagesprite, ref float remainAmount, float updateAmount)
	{
		float amount = 0;
		float remainTotal = Mathf.Abs(remainAmount);
		if(1.0f <= remainAmount)
			return;

		// When remain is already 0 this takes the first branch with amount 0, so the fill does not
		// change.
		if(remainTotal < updateAmount)
		{
			remainAmount += remainTotal;
			amount = remainTotal;
		}
		else
		{
			remainAmount += updateAmount;
			amount = updateAmount;
		}
		Gauagesprite.fillAmount -= amount;
	}
	/// <summary>
	/// Moves the fill up by at most updateAmount per call. Trace with remain 0.1 and step 0.04:
	/// 0.04, 0.04, then the last 0.02. A zero or negative remainder is ignored, so a lower target
	/// set through the score or fever setters never moves the gauge here.
	/// </summary>
	void increaseGuage(UISprite Gauagesprite, ref float remainAmount, float updateAmount)
	{
		float amount = 0;
		if(remainAmount <= 0.0f)
			return;
		
		if(remainAmount < updateAmount)
		{
			amount = remainAmount;
			remainAmount = (remainAmount - remainAmount);
		}
		else
		{
			remainAmount = (remainAmount - updateAmount);
			amount = updateAmount;
		}
		Gauagesprite.fillAmount += amount;
	}

	/// <summary>
	/// Targets of exactly 0 or 1 snap the fill and drop any pending change. Otherwise any unapplied
	/// remainder is first added to the fill at once, and the new remainder is the gap to the
	/// target. Example: fill 0.3 with 0.1 pending and target 0.7 gives fill 0.4 and remainder 0.3
	/// for UpdateGauge to animate.
	/// </summary>
	void setScoreFillAmount(float fill)
	{
		if(null == nguiSpriteScore)
			return;
		if(0 == fill)
		{
			nguiSpriteScore.fillAmount = 0.0f;
			remainScoreGauge = 0.0f;
			return;
		}
		else if(1 == fill)
		{
			nguiSpriteScore.fillAmount = 1f;
			remainScoreGauge = 0.0f;
			return;
		}
		nguiSpriteScore.fillAmount += remainScoreGauge;
		remainScoreGauge = 0.0f;
		remainScoreGauge += (fill - nguiSpriteScore.fillAmount);
	}
	/// <summary>
	/// Same scheme as setScoreFillAmount, for the second score gauge and remainScoreGauge2.
	/// </summary>
	void setScore2FillAmount(float fill)
	{
		if(null == nguiSpriteScoreSecond)
			return;
		if(0 == fill)
		{
			nguiSpriteScoreSecond.fillAmount = 0.0f;
			remainScoreGauge2 = 0.0f;
			return;
		}
		else if(1 == fill)
		{
			nguiSpriteScoreSecond.fillAmount = 1f;
			remainScoreGauge2 = 0.0f;
			return;
		}
		nguiSpriteScoreSecond.fillAmount += remainScoreGauge2;
		remainScoreGauge2 = 0.0f;
		remainScoreGauge2 += (fill - nguiSpriteScoreSecond.fillAmount);
	}
	/// <summary>
	/// Same scheme as setScoreFillAmount, for my fever gauge.
	/// </summary>
	void setMyFeverFillAmount(float fill)
	{
		if(null == nguiSpriteMyFever)
			return;
		if(0 == fill)
		{
			nguiSpriteMyFever.fillAmount = 0.0f;
			remainMyFeverGauge = 0.0f;
			return;
		}
		else if(1 == fill)
		{
			nguiSpriteMyFever.fillAmount = 1f;
			remainMyFeverGauge = 0.0f;
			return;
		}
		nguiSpriteMyFever.fillAmount += remainMyFeverGauge;
		remainMyFeverGauge = 0.0f;
		remainMyFeverGauge += (fill - nguiSpriteMyFever.fillAmount);
	}
	/// <summary>
	/// Same scheme as setScoreFillAmount, for the other side's fever gauge.
	/// </summary>
	void setOtherFeverFillAmount(float fill)
	{
		if(null == nguiSpriteOtherFever)
			return;
		if(0 == fill)
		{
			nguiSpriteOtherFever.fillAmount = 0.0f;
			remainOtherFeverGauge = 0.0f;
			return;
		}
		else if(1 == fill)
		{
			nguiSpriteOtherFever.fillAmount = 1f;
			remainOtherFeverGauge = 0.0f;
			return;
		}
		nguiSpriteOtherFever.fillAmount += remainOtherFeverGauge;
		remainOtherFeverGauge = 0.0f;
		remainOtherFeverGauge += (fill - nguiSpriteOtherFever.fillAmount);
	}
	/// <summary>
	/// Unlike the other setters, fill is added to the pending amount rather than treated as a
	/// target. Two calls of 0.1 queue a 0.2 drop for decreaseGuage, and a negative value queues a
	/// rise.
	/// </summary>
	void setMyHpFillAmount(float fill)
	{
		if(null == nguiSpriteMyHpBack)
			return;
		remainMyHpGauge += fill;
	}
	// hp 감소는 decrease 호출.
	void setOtherHpFillAmount(float fill)
	{
		if(null == nguiSpriteOtherHpBack)
			return;
		if(0 == fill)
		{
			nguiSpriteOtherHpBack.fillAmount = 0.0f;
			remainOtherHpGauge = 0.0f;
			return;
		}
		else if(1 == fill)
		{
			nguiSpriteOtherHpBack.fillAmount = 1f;
			remainOtherHpGauge = 0.0f;
			return;
		}
		nguiSpriteOtherHpBack.fillAmount += remainOtherHpGauge;			// 변화를 적용.
		remainOtherHpGauge = 0.0f;
		if((fill - nguiSpriteOtherHpBack.fillAmount) > 0.0f)			// hp 증가는 수치가 넘어갈 경우가 생긴다.
			nguiSpriteOtherHpBack.fillAmount = 1.0f;
		// Because of the clamp above, this remainder is never positive for targets between 0 and
		// 1.
		remainOtherHpGauge += (fill - nguiSpriteOtherHpBack.fillAmount);
	}
}
