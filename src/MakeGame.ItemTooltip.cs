/*
 * Builds and runs the item tooltip panel for the puzzle screen. MakeToolTip creates an NGUI root
 * holding a background, three sub-background markers, name and description labels, and Buy and Use
 * buttons. It stores these in fields and leaves the panel transparent with its buttons inactive.
 * appearToopTip fills the labels for an item type, shows one marker, greys out or wires the Use
 * button by the owned count, and fades the panel in. hideToolTip fades it out and hands off to
 * hideToolTipBack, and the button handlers send the Use click to the potion, bomb or vision
 * routines.
 */
using UnityEngine;
using System;

public partial class MakeGame : MonoBehaviour
{
	void MakeToolTip()
	{
		Transform newObject = null;
		Transform newBGObject = null;
		UISprite sprite = null;
		UIAnchor anchor = null;
		UIStretch stretch = null;
		UILabel label = null;
		GameObject container = null;
		InvokeUI invoke = null;
		TweenScale tweenS = null;
		
		// The root's minimum, maximum and manual heights are all 1280, so whichever scaling mode
		// applies, the layout works in a 1280-unit virtual height that the relative offsets below
		// scale against.
		GameObject newContainer = new GameObject("ToolTip");
		UIRoot uiRoot = newContainer.AddComponent<UIRoot>();
		uiRoot.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
		uiRoot.minimumHeight = 1280;
		uiRoot.maximumHeight = 1280;
		uiRoot.manualHeight = 1280;
		newContainer.transform.position = new Vector3(0, 0, 0);
		UIPanel panel = newContainer.gameObject.AddComponent<UIPanel>();
		// A higher panel depth draws above panels with lower depth, so the tooltip sits over
		// widgets in lower-depth panels.
		panel.depth = 16;
		
		// The other methods use this handle to find the panel; while it is null, appearToopTip
		// clears the selection and hideToolTip returns at once.
		toolTipForm = newContainer.transform;
		
		////---------
		// ToolTip Background
		////---------
		newObject = (Transform)GameObject.Instantiate( PrefabNGUIObject, new Vector3(0, 0, -20), Quaternion.identity);
		newObject.name = string.Format("ToolTip Background");
		newObject.parent = newContainer.transform;
		// The name and description labels anchor and stretch against this background object, so
		// their offsets are fractions of the background's size, not of the screen.
		container = newObject.gameObject;
		
		sprite = newObject.gameObject.GetComponent<UISprite>();
		sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sprite.spriteName = ("pz_item_popup_1");
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 4;
		sprite.pivot = UIWidget.Pivot.TopLeft;
		
		anchor = newObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		// With no container set, the offset is a fraction of the screen: the top-left pivot sits
		// 2.3% of the width in from the left and 82.2% of the height down, about 1052 of 1280
		// units.
		anchor.relativeOffset = new Vector2(0.023f, -0.822f);
		anchor.runOnlyOnce = true;
		
		stretch = newObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		// The background spans 95.6% of the screen width and 7.1% of its height, about 91 of 1280
		// units.
		stretch.relativeSize = new Vector2(0.956f, 0.071f);
		// In debug runs the stretch re-fits on every update, so resizing the screen is followed;
		// otherwise it sizes once and stops.
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		////---------
		// ToolTip Back SubBackground 1
		////---------
		newObject = (Transform)GameObject.Instantiate( PrefabNGUIObject, new Vector3(0, 0, -20), Quaternion.identity);
		newObject.name = string.Format("ToolTip SubBackground1");
		newObject.parent = newContainer.transform;
		// This is one of three markers that share a size and y offset and differ only in x (0.083,
		// 0.209, 0.333); appearToopTip shows exactly one of them for item types 11, 13 and 12
		// respectively.
		tollTipSubBack1 = newObject;
		
		sprite = newObject.gameObject.GetComponent<UISprite>();
		sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sprite.spriteName = ("pz_item_popup_2");
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 4;
		sprite.pivot = UIWidget.Pivot.TopLeft;
		
		anchor = newObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		anchor.relativeOffset = new Vector2(0.083f, -0.885f);
		anchor.runOnlyOnce = true;
		
		stretch = newObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(0.034f, 0.028f);
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		////---------
		// ToolTip Back SubBackground 2
		////---------
		newObject = (Transform)GameObject.Instantiate( PrefabNGUIObject, new Vector3(0, 0, -20), Quaternion.identity);
		newObject.name = string.Format("ToolTip SubBackground2");
		newObject.parent = newContainer.transform;
		tollTipSubBack2 = newObject;
		
		sprite = newObject.gameObject.GetComponent<UISprite>();
		sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sprite.spriteName = ("pz_item_popup_2");
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 4;
		sprite.pivot = UIWidget.Pivot.TopLeft;
		
		anchor = newObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		anchor.relativeOffset = new Vector2(0.209f, -0.885f);
		anchor.runOnlyOnce = true;
		
		stretch = newObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(0.034f, 0.028f);
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		////---------
		// ToolTip Back SubBackground 3
		////---------
		newObject = (Transform)GameObject.Instantiate( PrefabNGUIObject, new Vector3(0, 0, -20), Quaternion.identity);
		newObject.name = string.Format("ToolTip SubBackground3");
		newObject.parent = newContainer.transform;
		tollTipSubBack3 = newObject;
		
		sprite = newObject.gameObject.GetComponent<UISprite>();
		sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sprite.spriteName = ("pz_item_popup_2");
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 4;
		sprite.pivot = UIWidget.Pivot.TopLeft;
		
		anchor = newObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		anchor.relativeOffset = new Vector2(0.333f, -0.885f);
		anchor.runOnlyOnce = true;
		
		stretch = newObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(0.034f, 0.028f);
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		////---------
		// ToolTip Name
		////---------
		newObject = (Transform)GameObject.Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity);
		// The prefab is placed at the origin because the anchor below positions it against the
		// background container.
		newObject.name = string.Format("item Name");
		newObject.parent = newContainer.transform;
		
		label = newObject.gameObject.GetComponent<UILabel>();
		// Kept in a field so appearToopTip can overwrite the text; the text set here formats table
		// entry 6361 with a sample argument and is replaced when the tooltip opens.
		toolTipItemName = label;
		label.depth = 5;
		
		label.pivot = UIWidget.Pivot.TopLeft;
		ManageScript.setLabelfromTable(6361, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6361].getString(), "Potion"));
		label.alignment = NGUIText.Alignment.Left;
		
		anchor = newObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		// Relative to the background: the label starts 4% of its width in and 10% of its height
		// down, and the stretch below makes it half as wide and 45% as tall.
		anchor.relativeOffset = new Vector2(0.04f, -0.1f);
		anchor.container = container;
		if(ManageScript.isDebug == true)
		{
			anchor.runOnlyOnce = false;
		}
		else
		{
			anchor.runOnlyOnce = true;
		}
		
		stretch = newObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(0.5f, 0.45f);
		stretch.container = container;
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		////---------
		// ToolTip Description
		////---------
		newObject = (Transform)GameObject.Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity);
		newObject.name = string.Format("item Description");
		newObject.parent = newContainer.transform;
		
		label = newObject.gameObject.GetComponent<UILabel>();
		toolTipItemDescription = label;
		label.depth = 5;
		
		label.pivot = UIWidget.Pivot.TopLeft;
		// Like the name, this placeholder text is replaced by appearToopTip from the item's
		// description entry and table entry 6362.
		ManageScript.setLabelfromTable(6362, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6362].getString(), "PotionPotionPotionPotionPotion"));
		label.alignment = NGUIText.Alignment.Left;
		
		anchor = newObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		// The description starts halfway down the background, below the name, and spans 70% of its
		// width and 40% of its height.
		anchor.relativeOffset = new Vector2(0.04f, -0.5f);
		anchor.container = container;
		if(ManageScript.isDebug == true)
		{
			anchor.runOnlyOnce = false;
		}
		else
		{
			anchor.runOnlyOnce = true;
		}
		
		stretch = newObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(0.7f, 0.4f);
		stretch.container = container;
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		////---------
		// ToolTip Button Buy
		////---------
		newBGObject = (Transform)GameObject.Instantiate( PrefabNGUIObject, new Vector3(0, 0, -68), Quaternion.identity);
		// The z of -68 puts the button nearer the camera than the backgrounds at -20.
		newBGObject.name = string.Format("item Buy button");
		newBGObject.parent = newContainer.transform;
		toolTipItemBuyForm = newBGObject;
		// Clicking calls OnItemBuy on this component, and the added TweenScale is the press-scale
		// feedback InvokeUI drives; the Use button gets no InvokeUI here because appearToopTip
		// adds one only when the player owns the item.
		invoke = newBGObject.gameObject.AddComponent<InvokeUI>();
		invoke.scriptWithMethodToInvoke = this;
		invoke.methodToInvoke = "OnItemBuy";
		tweenS = newBGObject.gameObject.AddComponent<TweenScale>();
		invoke.nguiScaleButton = tweenS;
		
		sprite = newBGObject.gameObject.GetComponent<UISprite>();
		sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sprite.spriteName = ("pz_item_button_02");
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 4;
		// With a centre pivot, the anchor offset places the button's centre. At 0.752 wide with a
		// width of 0.136, the Buy button's right edge falls at 0.820 of the screen. The Use
		// button, centred at 0.897, starts at 0.829, which leaves a gap of about 0.9% of the
		// width.
		sprite.pivot = UIWidget.Pivot.Center;
		
		anchor = newBGObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		anchor.relativeOffset = new Vector2(0.752f, -0.856f);
		anchor.runOnlyOnce = true;
		
		stretch = newBGObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(0.136f, 0.048f);
		stretch.runOnlyOnce = true;
		
		////---------
		// ToolTip Button Buy Label
		////---------
		newObject = (Transform)GameObject.Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity);
		newObject.name = string.Format("item Buy Button Label");
		newObject.parent = newContainer.transform;
		
		label = newObject.gameObject.GetComponent<UILabel>();
		label.depth = 5;
		
		label.pivot = UIWidget.Pivot.Center;
		// The button caption comes from table entry 6363 with no format arguments.
		ManageScript.setLabelfromTable(6363, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6363].getString()));
		label.alignment = NGUIText.Alignment.Center;
		
		anchor = newObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.Center;
		// The caption anchors to the button's centre and stretches to it with the component's
		// default relative size, so it covers the button's area while being parented to the root,
		// not to the button.
		anchor.container = newBGObject.gameObject;
		if(ManageScript.isDebug == true)
		{
			anchor.runOnlyOnce = false;
		}
		else
		{
			anchor.runOnlyOnce = true;
		}
		
		stretch = newObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.container = newBGObject.gameObject;
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		////---------
		// ToolTip Button Use
		////---------
		newBGObject = (Transform)GameObject.Instantiate( PrefabNGUIObject, new Vector3(0, 0, -68), Quaternion.identity);
		newBGObject.name = string.Format("item Use button");
		newBGObject.parent = newContainer.transform;
		// Kept in a field because appearToopTip attaches and removes the click, scale and colour
		// components on this object each time the tooltip opens.
		toolTipItemUseForm = newBGObject;
		
		sprite = newBGObject.gameObject.GetComponent<UISprite>();
		sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sprite.spriteName = ("pz_item_button_01");
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 4;
		sprite.pivot = UIWidget.Pivot.Center;
		
		anchor = newBGObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		anchor.relativeOffset = new Vector2(0.897f, -0.856f);
		anchor.runOnlyOnce = true;
		
		stretch = newBGObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(0.136f, 0.048f);
		stretch.runOnlyOnce = true;
		
		////---------
		// ToolTip Button Use Label
		////---------
		newObject = (Transform)GameObject.Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity);
		newObject.name = string.Format("item Use Button Label");
		newObject.parent = newContainer.transform;
		// Kept so appearToopTip can tint this caption grey or white to match the Use button's
		// state.
		toolTipItemUseLabelForm = newObject;
		
		label = newObject.gameObject.GetComponent<UILabel>();
		label.depth = 5;
		
		label.pivot = UIWidget.Pivot.Center;
		ManageScript.setLabelfromTable(6364, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6364].getString()));
		label.alignment = NGUIText.Alignment.Center;
		
		anchor = newObject.gameObject.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.Center;
		anchor.container = newBGObject.gameObject;
		if(ManageScript.isDebug == true)
		{
			anchor.runOnlyOnce = false;
		}
		else
		{
			anchor.runOnlyOnce = true;
		}
		
		stretch = newObject.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.container = newBGObject.gameObject;
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		////---------
		// Misc
		////---------
		ManageScript.changeLayersRecursively(toolTipForm, LayerMask.NameToLayer("TransparentFX"));
		
		// By this point every child has been parented and moved to the TransparentFX layer. Any
		// existing alpha tween is replaced by one from 0 to 0 with zero duration, so the panel
		// starts fully transparent until appearToopTip fades it in.
		TweenAlpha tweenA = (toolTipForm.gameObject).GetComponent<TweenAlpha>();
		if (null != tweenA)
		{
			Destroy(tweenA);
		}
		
		tweenA = (toolTipForm.gameObject).AddComponent<TweenAlpha>();
		tweenA.duration = 0;
		tweenA.from = 0;
		tweenA.to = 0;
		tweenA.style = UITweener.Style.Once;
		
		// Only the two button objects are deactivated; their captions are separate children of the
		// root and stay active, hidden by the zero alpha.
		toolTipItemBuyForm.gameObject.SetActive(false);
		toolTipItemUseForm.gameObject.SetActive(false);
		
		// The click handlers stay disabled while the panel is invisible; appearToopTip turns them
		// back on as its last step.
		InvokeUI[] invokeUIs= toolTipForm.GetComponentsInChildren<InvokeUI>();
		foreach(InvokeUI iUI in invokeUIs)
		{
			iUI.enabled = false;
		}
	}
	
	/// <summary>
	/// Opens the tooltip for an item type. It resets the Use button's components, sets the colours
	/// and click target from the owned count, fills the labels from the design tables and starts
	/// the fade-in; any missing table entry stops it before the fade.
	/// </summary>
	private void appearToopTip(short itemType)
	{
		if (null == toolTipForm)
		{
			// Clearing the selection makes OnItemBuy (which needs a value of at least 1) and
			// OnItemUse (which needs 11, 12 or 13) ignore clicks.
			selectedItemType = 0;
			
			return;
		}
		
		selectedItemType = itemType;
		
		// hideToolTipBack deactivates this object again once the fade-out finishes.
		if (null != TouchObject)
		{
			TouchObject.SetActive(true);
		}
		
		isToolTip = true;
		
		toolTipForm.transform.localPosition = new Vector3(0, 0, 0);
		
		TweenColor tweenColor = null;
		TweenAlpha tweenAlpha = null;
		TweenScale tweenScale = null;
		InvokeUI invokeUI = null;
		UILabel label = null;
		
		toolTipItemBuyForm.gameObject.SetActive(true);
		toolTipItemUseForm.gameObject.SetActive(true);
		
		short myCount = (short)0;
		
		// Components from the previous opening are removed first so repeated openings do not stack
		// several colour tweens or click handlers on the Use button; the matching ones are
		// re-added below.
		tweenColor = toolTipItemUseForm.gameObject.GetComponent<TweenColor>();
		if (null != tweenColor)
		{
			DestroyObject(tweenColor);
		}
		tweenColor = toolTipItemUseLabelForm.gameObject.GetComponent<TweenColor>();
		if (null != tweenColor)
		{
			DestroyObject(tweenColor);
		}
		invokeUI = toolTipItemUseForm.gameObject.GetComponent<InvokeUI>();
		if (null != invokeUI)
		{
			DestroyObject(invokeUI);
		}
		tweenScale = toolTipItemUseForm.gameObject.GetComponent<TweenScale>();
		if (null != tweenScale)
		{
			DestroyObject(tweenScale);
		}
		// This label reference is reused in the owned-count branch to reset the Use caption text.
		label = toolTipItemUseLabelForm.gameObject.GetComponent<UILabel>();
		label.effectColor = Color.gray;
		label.effectStyle = UILabel.Effect.None;
		
		// Each known type shows one marker and reads its own inventory slot: 13 uses marker 2 and
		// itemSlot1, 11 uses marker 1 and itemSlot2, and 12 uses marker 3 and itemSlot3. Any other
		// type leaves the markers as they were and myCount at 0.
		if (itemType == 13)
		{
			tollTipSubBack1.gameObject.SetActive(false);
			tollTipSubBack2.gameObject.SetActive(true);
			tollTipSubBack3.gameObject.SetActive(false);
			
			myCount = ManageScript.MyInformation.itemSlot1;
		}
		else if (itemType == 11)
		{
			tollTipSubBack1.gameObject.SetActive(true);
			tollTipSubBack2.gameObject.SetActive(false);
			tollTipSubBack3.gameObject.SetActive(false);
			myCount = ManageScript.MyInformation.itemSlot2;
		}
		else if (itemType == 12)
		{
			tollTipSubBack1.gameObject.SetActive(false);
			tollTipSubBack2.gameObject.SetActive(false);
			tollTipSubBack3.gameObject.SetActive(true);
			myCount = ManageScript.MyInformation.itemSlot3;
		}
		
		// With none owned, zero-duration grey tweens set the colour immediately, and no InvokeUI
		// is added, so the Use button does not respond to clicks.
		if (myCount < 1)
		{
			tweenColor = toolTipItemUseForm.gameObject.AddComponent<TweenColor>();
			tweenColor.to = Color.gray;
			tweenColor.from = Color.gray;
			tweenColor.duration = 0;
			tweenColor = toolTipItemUseLabelForm.gameObject.AddComponent<TweenColor>();
			tweenColor.to = Color.gray;
			tweenColor.from = Color.gray;
			tweenColor.duration = 0;
		}
		else
		{
			ManageScript.setLabelfromTable(6364, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6364].getString()));
			tweenColor = toolTipItemUseForm.gameObject.AddComponent<TweenColor>();
			tweenColor.to = Color.white;
			tweenColor.from = Color.white;
			tweenColor.duration = 0;
			tweenColor = toolTipItemUseLabelForm.gameObject.AddComponent<TweenColor>();
			tweenColor.to = Color.white;
			tweenColor.from = Color.white;
			tweenColor.duration = 0;
			// The click target is the scene's MakeGame instance, and OnItemUse later checks
			// isToolTip and selectedItemType on that instance.
			invokeUI = toolTipItemUseForm.gameObject.AddComponent<InvokeUI>();
			invokeUI.scriptWithMethodToInvoke = ManageScene.m_Instance.m_MakeGame;
			invokeUI.methodToInvoke = "OnItemUse";
			tweenScale = toolTipItemUseForm.gameObject.AddComponent<TweenScale>();
			invokeUI.nguiScaleButton = tweenScale;
		}
		
		designData.stDesignItem stItem;
		// Returning here skips the fade-in and the re-enabling of the click handlers, while
		// isToolTip is already true and the buttons are active.
		if (false == ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue(itemType, out stItem))
		{
			return;
		}
		
		designData.stDesignLanguage stDesignLanguage;
		designData.stDesignLanguage stDesignLanguageForm;
		
		if (false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(stItem.m_nNameLanguageId, out stDesignLanguage))
		{
			// 없으면 스톱
			return;
		}
		
		if (false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6361, out stDesignLanguageForm))
		{
			// 없으면 스톱
			return;
		}
		
		// Entry 6361 supplies the format string and the item's own name entry fills its single
		// argument.
		toolTipItemName.text = string.Format(stDesignLanguageForm.getString(), stDesignLanguage.getString());
		
		if (false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(stItem.m_nDescriptionLanguageId, out stDesignLanguage))
		{
			// 없으면 스톱
			return;
		}
		
		if (false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6362, out stDesignLanguageForm))
		{
			// 없으면 스톱
			return;
		}
		
		toolTipItemDescription.text = string.Format(stDesignLanguageForm.getString(), stDesignLanguage.getString());
		
		tweenAlpha = (toolTipForm.gameObject).GetComponent<TweenAlpha>();
		if (null != tweenAlpha)
		{
			Destroy(tweenAlpha);
		}
		
		// The old alpha tween is replaced, not reused, so the fade always runs from 0 to 1 over
		// 0.5 seconds on the "TooltipAppear" curve, whatever state the panel was in.
		tweenAlpha = (toolTipForm.gameObject).AddComponent<TweenAlpha>();
		tweenAlpha.duration = 0.5f;
		tweenAlpha.from = 0;
		tweenAlpha.to = 1;
		tweenAlpha.animationCurve = ManageScript.MyInformation.design.getAnimationCurve("TooltipAppear");
		tweenAlpha.style = UITweener.Style.Once;
		
		// This enables the Buy handler disabled at build or hide time, along with any Use handler
		// just added.
		InvokeUI[] invokeUIs = toolTipForm.GetComponentsInChildren<InvokeUI>();
		foreach(InvokeUI iUI in invokeUIs)
		{
			iUI.enabled = true;
		}
	}
	
	/// <summary>
	/// Fades the tooltip out and disables its buttons at once. The isToolTip guard makes a second
	/// call during the fade a no-op, and the inactive state is finished in hideToolTipBack when the
	/// tween ends.
	/// </summary>
	private void hideToolTip()
	{
		if (false == isToolTip)
		{
			return;
		}
		
		if (null == toolTipForm)
		{
			return;
		}
		
		// Only the shop selection is reset; selectedItemType keeps its value, and the isToolTip
		// checks in OnItemBuy and OnItemUse stop those handlers from acting after a hide.
		selectedItem = default(designData.stDesignShop);
		
		isToolTip = false;
		
		TweenAlpha tweenAlpha = null;

		tweenAlpha = (toolTipForm.gameObject).GetComponent<TweenAlpha>();
		if (null != tweenAlpha)
		{
			Destroy(tweenAlpha);
		}
			
		tweenAlpha = (toolTipForm.gameObject).AddComponent<TweenAlpha>();
		tweenAlpha.duration = 0.5f;
		tweenAlpha.from = 1;
		tweenAlpha.to = 0;
		tweenAlpha.animationCurve = ManageScript.MyInformation.design.getAnimationCurve("TooltipHide");
		tweenAlpha.style = UITweener.Style.Once;
		
		
		// The markers, TouchObject and buttons are deactivated only after the 0.5-second fade, so
		// they stay visible while the panel fades.
		tweenAlpha.SetOnFinished(hideToolTipBack);
		
		
		// Click handlers are disabled immediately, not at the end of the fade, so the buttons
		// cannot be pressed while the panel fades out.
		InvokeUI[] invokeUIs= toolTipForm.GetComponentsInChildren<InvokeUI>();
		foreach(InvokeUI iUI in invokeUIs)
		{
			iUI.enabled = false;
		}
	}
	
	/// <summary>
	/// The markers and TouchObject are null-checked, but the two button fields are used directly
	/// and must have been set by MakeToolTip.
	/// </summary>
	private void hideToolTipBack()
	{
		if (null != tollTipSubBack1)
		{
			tollTipSubBack1.gameObject.SetActive(false);
		}
		
		if (null != tollTipSubBack2)
		{
			tollTipSubBack2.gameObject.SetActive(false);
		}
		
		if (null != tollTipSubBack3)
		{
			tollTipSubBack3.gameObject.SetActive(false);
		}
		
		if (null != TouchObject)
		{
			TouchObject.SetActive(false);
		}
		
		toolTipItemBuyForm.gameObject.SetActive(false);
		toolTipItemUseForm.gameObject.SetActive(false);
	}
	
	public void hideResource()
	{
		FixedRoot.Instance.ShowTopInfo(false);
	}
	
	/// <summary>
	/// The resource values are refreshed before the top bar is shown, so it opens with current
	/// values.
	/// </summary>
	public void appearResource()
	{
		updateMyResource();
		
		FixedRoot.Instance.ShowTopInfo(true);
	}
	
	/// <summary>
	/// Runs from the Buy button's InvokeUI and acts only while a valid item is selected and the
	/// tooltip is open. It opens the buy popup, hides the tooltip on the scene's MakeGame instance
	/// and clears isTimerStart.
	/// </summary>
	private void OnItemBuy()
	{
		if (selectedItemType < 1)
		{
			return;
		}
		
		if (false == isToolTip)
		{
			return;
		}
		
		itemBuyPopUp();
		
		ManageScene.m_Instance.m_MakeGame.hideToolTip();
		
		isTimerStart = false;
	}
	
	/// <summary>
	/// Runs from the Use button's InvokeUI, which appearToopTip attaches only when the owned count
	/// is at least 1. Type 13 runs the bomb routine, 11 the potion and 12 the vision routine, with
	/// a separate vision routine for developer accounts.
	/// </summary>
	private void OnItemUse()
	{
		if (selectedItemType != 12 && selectedItemType != 11 && selectedItemType != 13)
		{
			return;
		}
		
		if (false == isToolTip)
		{
			return;
		}
		
		if (selectedItemType == 13)
		{
			OnBombWork();
		}
		else if (selectedItemType == 11)
		{
			OnPotionWork();
		}
		else if (selectedItemType == 12)
		{
			if (ManageScript.MyInformation.accountLevel == eAccountLevel.developer)
			{
				OnVisionDeveloper();
			}
			else
			{
				OnVisionWork();
			}
		}
		
		ManageScene.m_Instance.m_MakeGame.hideToolTip();
	}
	
	/// <summary>
	/// Reads item 11's function value from the design table and passes it, cast to int, as the HP
	/// update; without that table entry nothing else happens, including the effect, sound and count
	/// change.
	/// </summary>
	private void OnPotionWork()
	{
		designData.stDesignItem stItem;
		if (false == ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue((short)11, out stItem))
		{
			return;
		}
		
		MakeGame.instance.updateMyHP((int)stItem.m_tFunctionValue);
		
		Transform newObject = null;
		UIAnchor anchor = null;
		UIStretch stretch = null;
		ManageSFX sfx = null;
		
		newObject = (Transform)GameObject.Instantiate( ManageScene.m_Instance.m_PrefabSFX_Heal, Vector3.zero, Quaternion.identity);
		newObject.name = string.Format("Item Select SFX - Potion - Heal");
		ManageScript.changeLayersRecursively(newObject, LayerMask.NameToLayer("Default"));
		
		// The scene must contain an object named "My Character" with a UISprite, because the
		// result is used without a null check.
		UISprite targetCharacter = GameObject.Find("My Character").GetComponent<UISprite>();
		RanderQChangerDrawCall rQC = newObject.gameObject.AddComponent<RanderQChangerDrawCall>();
		rQC.SetMeshRanderQChanger(targetCharacter, 1);
		
		anchor = newObject.gameObject.AddComponent<UIAnchor>();
		if(ManageScript.isDebug == true)
		{
			anchor.runOnlyOnce = false;
		}
		else
		{
			anchor.runOnlyOnce = true;
		}
		anchor.side = UIAnchor.Side.TopLeft;
		anchor.relativeOffset = new Vector2(0.17f, -0.124f);
		
		stretch = newObject.gameObject.AddComponent<UIStretch>();
		if(ManageScript.isDebug == true)
		{
			stretch.runOnlyOnce = false;
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		stretch.style = UIStretch.Style.Both;
		// The base size of 0.0011 is scaled by the ratio of target to actual resolution on each
		// axis. For example, a target width of 1440 on a 720-wide screen gives a ratio of 2 and a
		// relative width of 0.0022.
		stretch.relativeSize = new Vector2(0.0011f * (ManageScript.targetResolution_Width / MyScreen.width), 0.0011f * (ManageScript.targetResolution_Height / MyScreen.height));
		
		sfx = newObject.gameObject.AddComponent<ManageSFX>();
		sfx.isLoop = false;
		sfx.aniStateDefaultName = "ani_fx_heal 0";
		
		ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_potion_01);
		
		if(ManageScript.MyInformation.itemSlot2 > 0)
		{
			// The third argument receives the slot count before the local decrement below; with 3
			// potions it sends 11, 1, 3, and the slot then drops to 2.
			networkMain.Instance.net.SendUseItem(
				11, 
				1, 
				ManageScript.MyInformation.itemSlot2);
		}
		
		if (ManageScript.MyInformation.itemSlot2 > 0)
		{
			ManageScript.MyInformation.itemSlot2--;
		}
		
		if (null != ManageScene.m_Instance)
		{
			ManageScene.m_Instance.m_MakeGame.refreshItemCount();
		}
	}
	
	/// <summary>
	/// Works as a toggle. If the bomb is already armed, a second use disarms it, gives back the
	/// item counted off when it was armed and cancels the effect. Otherwise it arms the bomb and
	/// takes one item off, so with itemSlot1 at 2, arming leaves 1 and disarming returns it to 2.
	/// </summary>
	private void OnBombWork()
	{
		if (ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState())
		{
			ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState(false);
			ManageScript.MyInformation.itemSlot1++;
			if (null != sfxItemBombSelect)
			{
				sfxItemBombSelect.SetCancel();
			}
			
			if (null != ManageScene.m_Instance)
			{
				ManageScene.m_Instance.m_MakeGame.refreshItemCount();
			}
			
			return;
		}
		
		MyDebug.Log ("MakeGame.OnBomb - " + ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState());
		
		MyDebug.Log ("MakeGame.OnBomb - " + ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState() + ", " + ManageScript.MyInformation.itemSlot1);

		Transform newObject = null;
		UIAnchor anchor = null;
		UIStretch stretch = null;
		ManageSFXItemBombSelect sfx = null;

		// The selection effect is created once and cached in sfxItemBombSelect; later arming
		// reuses it through SetStart, and disarming calls SetCancel on the same instance.
		if (null == sfxItemBombSelect)
		{
			newObject = (Transform)GameObject.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Item_Bomb, Vector3.zero, Quaternion.identity);
			newObject.name = string.Format("Item Select SFX - Bomb");
			newObject.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
			ManageScript.changeLayersRecursively(newObject, LayerMask.NameToLayer("TransparentFX"));
			
			anchor = newObject.gameObject.AddComponent<UIAnchor>();
			if(ManageScript.isDebug == true)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			anchor.side = UIAnchor.Side.Center;
			// The effect centres on item_slot1_form's parent and, through the stretch below, is
			// sized at 8.5 times that object's width and height.
			anchor.container = item_slot1_form.parent.gameObject;
			
			stretch = newObject.gameObject.AddComponent<UIStretch>();
			if(ManageScript.isDebug == true)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(8.5f, 8.5f);
			stretch.container = item_slot1_form.parent.gameObject;
			
			
			sfx = newObject.gameObject.AddComponent<ManageSFXItemBombSelect>();
			sfx.isLoop = false;
			sfx.aniStateDefaultName = "del";
			sfx.Initialize();
			
			sfxItemBombSelect = sfx;
		}
		
		// The effect starts before the input handler switches to bomb mode and before the count is
		// lowered, and refreshItemCount then shows the new count.
		sfxItemBombSelect.SetStart();
		
		ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState();
		MyDebug.Log ("Bomb");
		
		
		if (ManageScript.MyInformation.itemSlot1 > 0)
		{
			ManageScript.MyInformation.itemSlot1--;
		}
		
		if (null != ManageScene.m_Instance)
		{
			ManageScene.m_Instance.m_MakeGame.refreshItemCount();
		}
	}
}
