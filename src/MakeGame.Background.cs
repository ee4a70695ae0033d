using System;
using UnityEngine;

public partial class MakeGame : MonoBehaviour
{
	/// <summary>
	/// Builds every backdrop piece for the puzzle screen in one pass. Apart from the info panel at
	/// the end, each piece is placed by a UIAnchor and sized by a UIStretch, both in fractions of
	/// the screen measured from the top-left corner. Offsets and sizes of neighbouring pieces are
	/// tuned to meet edge to edge, so change them as a group.
	/// </summary>
	public void MakeBackground()
	{
		UISprite component2;
		if (true)
		{
			Transform form;
			// The main picture goes under the UIBack parent. The frame pieces below use the Hide1
			// and Hide3 parents instead, so they can be handled apart from it.
			Transform transform = (Transform)UnityEngine.Object.Instantiate(ManageScene.m_Instance.m_PrefabSFX_GameBG, Vector3.zero, Quaternion.identity);
			transform.name = "BG";
			transform.transform.parent = ManageScene.m_Instance.m_ParentObject_UIBack.transform;
			this.formBG = transform;
			// component2 is reused for each piece in turn, and each block reassigns it before use.
			component2 = transform.gameObject.GetComponentInChildren<UISprite>();
			// All frame sprites are taken from atlases loaded through the AssetBundleManager. If a
			// bundle is not loaded, the cast to GameObject yields null and the GetComponent call
			// will throw.
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
			// Only the tower and normal stage types have their own picture. Every other stage type
			// falls through to the multiplayer picture.
			if (ManageScript.MyInformation.typeStage == eStageType.tower)
			{
				component2.spriteName = "bg_tower";
			}
			else if (ManageScript.MyInformation.typeStage == eStageType.normal)
			{
				component2.spriteName = "bg_single";
			}
			else
			{
				component2.spriteName = "bg_multi";
			}
			// Simple type draws the picture unsliced. The frame pieces use Sliced so their borders
			// keep their shape when stretched.
			component2.type = UISprite.Type.Simple;
			component2.depth = 2;
			component2.pivot = UIWidget.Pivot.TopLeft;
			form = component2.transform;
			ManageScript.setLocalPositionXY(form, 0f, 0f);
			// Width keeps scale 1, while height is derived from the helper so the picture scales
			// with screen proportions rather than stretching freely.
			ManageScript.setLocalScaleXY(form, 1f, ManageScript.getRelativeHeightSizeFromTargetWidth(0.3176f));
			// Under modified rules the picture is moved to z -25, the same depth used by the
			// number panels and info panel.
			if (ManageScript.isRuleModify)
			{
				form.localPosition += new Vector3(0f, 0f, -25f);
			}
		}
		if (true)
		{
			// The spawn z differs per piece (20, 10, 30, -25 or 0) and sets the front-to-back
			// order alongside the sprite depth.
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, 20f), Quaternion.identity);
			transform.name = string.Format("Background Bottom Left", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "pz_bg_1_2";
			component2.type = UISprite.Type.Sliced;
			// Depth -19 keeps the outer strips behind the board pieces, which use -10.
			component2.depth = -19;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component3 = transform.gameObject.GetComponent<UIAnchor>();
			component3.side = UIAnchor.Side.TopLeft;
			component3.relativeOffset = new Vector2(0f, -0.1f);
			// With runOnlyOnce true, the anchor places the piece once and then stops. Debug builds
			// keep it running every frame so the layout follows live changes to the screen size or
			// offsets. The same debug switch appears on every anchor and stretch below and should
			// stay consistent across them.
			if (ManageScript.isDebug)
			{
				component3.runOnlyOnce = false;
			}
			else
			{
				component3.runOnlyOnce = true;
			}
			UIStretch component4 = transform.gameObject.GetComponent<UIStretch>();
			component4.style = UIStretch.Style.Both;
			// This height runs from y -0.1 to -0.868, which overlaps the bottom band that starts
			// at -0.862, so no gap shows between them.
			component4.relativeSize = new Vector2(0.05f, 0.768f);
			if (ManageScript.isDebug)
			{
				component4.runOnlyOnce = false;
			}
			else
			{
				component4.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, 20f), Quaternion.identity);
			transform.name = string.Format("Background Bottom Right", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "pz_bg_1_2";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -19;
			component2.pivot = UIWidget.Pivot.TopLeft;
			component2.flip = UISprite.Flip.Horizontally;
			UIAnchor component5 = transform.gameObject.GetComponent<UIAnchor>();
			component5.side = UIAnchor.Side.TopLeft;
			// Mirror of the bottom-left strip: x offset 0.95 plus width 0.05 reaches exactly 1.0,
			// the right screen edge. Reusing the same sprite with a horizontal flip keeps both
			// sides identical.
			component5.relativeOffset = new Vector2(0.95f, -0.1f);
			if (ManageScript.isDebug)
			{
				component5.runOnlyOnce = false;
			}
			else
			{
				component5.runOnlyOnce = true;
			}
			UIStretch component6 = transform.gameObject.GetComponent<UIStretch>();
			component6.style = UIStretch.Style.Both;
			component6.relativeSize = new Vector2(0.05f, 0.768f);
			if (ManageScript.isDebug)
			{
				component6.runOnlyOnce = false;
			}
			else
			{
				component6.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, 10f), Quaternion.identity);
			transform.name = string.Format("Background Bottom", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "pz_bg_1";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -19;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component7 = transform.gameObject.GetComponent<UIAnchor>();
			component7.side = UIAnchor.Side.TopLeft;
			// Offset -0.862 plus height 0.138 ends exactly at -1.0, the bottom screen edge.
			component7.relativeOffset = new Vector2(0f, -0.862f);
			if (ManageScript.isDebug)
			{
				component7.runOnlyOnce = false;
			}
			else
			{
				component7.runOnlyOnce = true;
			}
			UIStretch component8 = transform.gameObject.GetComponent<UIStretch>();
			component8.style = UIStretch.Style.Both;
			component8.relativeSize = new Vector2(1f, 0.138f);
			if (ManageScript.isDebug)
			{
				component8.runOnlyOnce = false;
			}
			else
			{
				component8.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Alpha Left", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			// A thin strip of alpha texture fills the gap between the screen edge and the side
			// frame.
			component2.spriteName = "alpha_texture";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component9 = transform.gameObject.GetComponent<UIAnchor>();
			component9.side = UIAnchor.Side.TopLeft;
			component9.relativeOffset = new Vector2(0f, -0.227f);
			if (ManageScript.isDebug)
			{
				component9.runOnlyOnce = false;
			}
			else
			{
				component9.runOnlyOnce = true;
			}
			UIStretch component10 = transform.gameObject.GetComponent<UIStretch>();
			component10.style = UIStretch.Style.Both;
			component10.relativeSize = new Vector2(0.023f, 0.664f);
			if (ManageScript.isDebug)
			{
				component10.runOnlyOnce = false;
			}
			else
			{
				component10.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Alpha Right", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "alpha_texture";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component11 = transform.gameObject.GetComponent<UIAnchor>();
			component11.side = UIAnchor.Side.TopLeft;
			// Offset 0.977 plus width 0.023 ends at 1.0, mirroring the left alpha strip at 0 with
			// the same width.
			component11.relativeOffset = new Vector2(0.977f, -0.227f);
			if (ManageScript.isDebug)
			{
				component11.runOnlyOnce = false;
			}
			else
			{
				component11.runOnlyOnce = true;
			}
			UIStretch component12 = transform.gameObject.GetComponent<UIStretch>();
			component12.style = UIStretch.Style.Both;
			component12.relativeSize = new Vector2(0.023f, 0.664f);
			if (ManageScript.isDebug)
			{
				component12.runOnlyOnce = false;
			}
			else
			{
				component12.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, 30f), Quaternion.identity);
			transform.name = string.Format("Puzzle Background Center", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_UIBack.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_1";
			component2.type = UISprite.Type.Simple;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component13 = transform.gameObject.GetComponent<UIAnchor>();
			component13.side = UIAnchor.Side.TopLeft;
			// The board box spans x 0.273 to 0.942 and y -0.364 to -0.808. The border pieces that
			// follow are sized against these edges.
			component13.relativeOffset = new Vector2(0.273f, -0.364f);
			if (ManageScript.isDebug)
			{
				component13.runOnlyOnce = false;
			}
			else
			{
				component13.runOnlyOnce = true;
			}
			UIStretch component14 = transform.gameObject.GetComponent<UIStretch>();
			component14.style = UIStretch.Style.Both;
			component14.relativeSize = new Vector2(0.669f, 0.444f);
			if (ManageScript.isDebug)
			{
				component14.runOnlyOnce = false;
			}
			else
			{
				component14.runOnlyOnce = true;
			}
			BoxCollider component15 = transform.gameObject.GetComponent<BoxCollider>();
			// Only the collider depth is forced to 15; its x and y size are kept as they are.
			component15.size = new Vector3(component15.size.x, component15.size.y, 15f);
			// The helper is added at runtime and initialized straight away, so it is live before
			// the first frame.
			InvokePuzzleBackgroundCenter invokePuzzleBackgroundCenter = transform.gameObject.AddComponent<InvokePuzzleBackgroundCenter>();
			invokePuzzleBackgroundCenter.Initialize();
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Center Left", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_4";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			// TopRight pivot makes 0.273 this strip's right edge, so it spans x 0.249 to 0.273 and
			// butts against the board's left side.
			component2.pivot = UIWidget.Pivot.TopRight;
			UIAnchor component16 = transform.gameObject.GetComponent<UIAnchor>();
			component16.side = UIAnchor.Side.TopLeft;
			component16.relativeOffset = new Vector2(0.273f, -0.366f);
			if (ManageScript.isDebug)
			{
				component16.runOnlyOnce = false;
			}
			else
			{
				component16.runOnlyOnce = true;
			}
			UIStretch component17 = transform.gameObject.GetComponent<UIStretch>();
			component17.style = UIStretch.Style.Both;
			component17.relativeSize = new Vector2(0.024f, 0.442f);
			if (ManageScript.isDebug)
			{
				component17.runOnlyOnce = false;
			}
			else
			{
				component17.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Center Top", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_8";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component18 = transform.gameObject.GetComponent<UIAnchor>();
			component18.side = UIAnchor.Side.TopLeft;
			// Spans x 0.25 to 0.978, covering the board plus both side strips along the top edge.
			component18.relativeOffset = new Vector2(0.25f, -0.35f);
			if (ManageScript.isDebug)
			{
				component18.runOnlyOnce = false;
			}
			else
			{
				component18.runOnlyOnce = true;
			}
			UIStretch component19 = transform.gameObject.GetComponent<UIStretch>();
			component19.style = UIStretch.Style.Both;
			component19.relativeSize = new Vector2(0.728f, 0.0162f);
			if (ManageScript.isDebug)
			{
				component19.runOnlyOnce = false;
			}
			else
			{
				component19.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Center Right", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_5";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component20 = transform.gameObject.GetComponent<UIAnchor>();
			component20.side = UIAnchor.Side.TopLeft;
			// Spans x 0.933 to 0.9777, ending at about 0.977, where the right alpha strip begins.
			component20.relativeOffset = new Vector2(0.933f, -0.366f);
			if (ManageScript.isDebug)
			{
				component20.runOnlyOnce = false;
			}
			else
			{
				component20.runOnlyOnce = true;
			}
			UIStretch component21 = transform.gameObject.GetComponent<UIStretch>();
			component21.style = UIStretch.Style.Both;
			component21.relativeSize = new Vector2(0.0447f, 0.442f);
			if (ManageScript.isDebug)
			{
				component21.runOnlyOnce = false;
			}
			else
			{
				component21.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Center Bottom", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_3";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			// TopRight pivot: the right edge is at 0.9781 and width 0.729 puts the left edge at
			// about 0.249, matching the left strip. The top at -0.807 sits against the board's
			// bottom at -0.808.
			component2.pivot = UIWidget.Pivot.TopRight;
			UIAnchor component22 = transform.gameObject.GetComponent<UIAnchor>();
			component22.side = UIAnchor.Side.TopLeft;
			component22.relativeOffset = new Vector2(0.9781f, -0.807f);
			if (ManageScript.isDebug)
			{
				component22.runOnlyOnce = false;
			}
			else
			{
				component22.runOnlyOnce = true;
			}
			UIStretch component23 = transform.gameObject.GetComponent<UIStretch>();
			component23.style = UIStretch.Style.Both;
			component23.relativeSize = new Vector2(0.729f, 0.015f);
			if (ManageScript.isDebug)
			{
				component23.runOnlyOnce = false;
			}
			else
			{
				component23.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, -25f), Quaternion.identity);
			transform.name = string.Format("Puzzle Background Number Left", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_7";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component24 = transform.gameObject.GetComponent<UIAnchor>();
			component24.side = UIAnchor.Side.TopLeft;
			// The number panel spans x 0.055 to 0.25, which ends where the board frame starts at
			// 0.25.
			component24.relativeOffset = new Vector2(0.055f, -0.366f);
			if (ManageScript.isDebug)
			{
				component24.runOnlyOnce = false;
			}
			else
			{
				component24.runOnlyOnce = true;
			}
			UIStretch component25 = transform.gameObject.GetComponent<UIStretch>();
			component25.style = UIStretch.Style.Both;
			component25.relativeSize = new Vector2(0.195f, 0.442f);
			if (ManageScript.isDebug)
			{
				component25.runOnlyOnce = false;
			}
			else
			{
				component25.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Number Left Left", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_11";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			// BottomLeft pivot: the anchor point -0.822 is the bottom edge, matching the bottom of
			// the board's lower border (-0.807 - 0.015). Height 0.473 puts the top at -0.349.
			component2.pivot = UIWidget.Pivot.BottomLeft;
			UIAnchor component26 = transform.gameObject.GetComponent<UIAnchor>();
			component26.side = UIAnchor.Side.TopLeft;
			component26.relativeOffset = new Vector2(0.023f, -0.822f);
			if (ManageScript.isDebug)
			{
				component26.runOnlyOnce = false;
			}
			else
			{
				component26.runOnlyOnce = true;
			}
			UIStretch component27 = transform.gameObject.GetComponent<UIStretch>();
			component27.style = UIStretch.Style.Both;
			component27.relativeSize = new Vector2(0.0335f, 0.473f);
			if (ManageScript.isDebug)
			{
				component27.runOnlyOnce = false;
			}
			else
			{
				component27.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Number Left TopRight", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_4";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component28 = transform.gameObject.GetComponent<UIAnchor>();
			component28.side = UIAnchor.Side.TopLeft;
			component28.relativeOffset = new Vector2(0.25f, -0.35f);
			if (ManageScript.isDebug)
			{
				component28.runOnlyOnce = false;
			}
			else
			{
				component28.runOnlyOnce = true;
			}
			UIStretch component29 = transform.gameObject.GetComponent<UIStretch>();
			component29.style = UIStretch.Style.Both;
			// Corner piece between the number panel and the board frame: x 0.25 to 0.273 at the
			// same height as the top border strips.
			component29.relativeSize = new Vector2(0.023f, 0.0162f);
			if (ManageScript.isDebug)
			{
				component29.runOnlyOnce = false;
			}
			else
			{
				component29.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Number Left Top", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_14";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component30 = transform.gameObject.GetComponent<UIAnchor>();
			component30.side = UIAnchor.Side.TopLeft;
			component30.relativeOffset = new Vector2(0.055f, -0.35f);
			if (ManageScript.isDebug)
			{
				component30.runOnlyOnce = false;
			}
			else
			{
				component30.runOnlyOnce = true;
			}
			UIStretch component31 = transform.gameObject.GetComponent<UIStretch>();
			component31.style = UIStretch.Style.Both;
			component31.relativeSize = new Vector2(0.195f, 0.0162f);
			if (ManageScript.isDebug)
			{
				component31.runOnlyOnce = false;
			}
			else
			{
				component31.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Number Left Bottom", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_12";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component32 = transform.gameObject.GetComponent<UIAnchor>();
			component32.side = UIAnchor.Side.TopLeft;
			component32.relativeOffset = new Vector2(0.055f, -0.807f);
			if (ManageScript.isDebug)
			{
				component32.runOnlyOnce = false;
			}
			else
			{
				component32.runOnlyOnce = true;
			}
			UIStretch component33 = transform.gameObject.GetComponent<UIStretch>();
			component33.style = UIStretch.Style.Both;
			component33.relativeSize = new Vector2(0.195f, 0.015f);
			if (ManageScript.isDebug)
			{
				component33.runOnlyOnce = false;
			}
			else
			{
				component33.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, -25f), Quaternion.identity);
			transform.name = string.Format("Puzzle Background Number Top", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_9";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component34 = transform.gameObject.GetComponent<UIAnchor>();
			component34.side = UIAnchor.Side.TopLeft;
			// Height 0.122 from -0.228 ends at -0.35, where the top border row begins. The width
			// ends at 0.978 like the other right-hand pieces.
			component34.relativeOffset = new Vector2(0.273f, -0.228f);
			if (ManageScript.isDebug)
			{
				component34.runOnlyOnce = false;
			}
			else
			{
				component34.runOnlyOnce = true;
			}
			UIStretch component35 = transform.gameObject.GetComponent<UIStretch>();
			component35.style = UIStretch.Style.Both;
			component35.relativeSize = new Vector2(0.705f, 0.122f);
			if (ManageScript.isDebug)
			{
				component35.runOnlyOnce = false;
			}
			else
			{
				component35.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Number Top Right", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_13";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component36 = transform.gameObject.GetComponent<UIAnchor>();
			component36.side = UIAnchor.Side.TopLeft;
			component36.relativeOffset = new Vector2(0.934f, -0.228f);
			if (ManageScript.isDebug)
			{
				component36.runOnlyOnce = false;
			}
			else
			{
				component36.runOnlyOnce = true;
			}
			UIStretch component37 = transform.gameObject.GetComponent<UIStretch>();
			component37.style = UIStretch.Style.Both;
			// 0.934 plus 0.0439 gives 0.9779, lining up with the right edge of the top border row.
			component37.relativeSize = new Vector2(0.0439f, 0.122f);
			if (ManageScript.isDebug)
			{
				component37.runOnlyOnce = false;
			}
			else
			{
				component37.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			transform.name = string.Format("Puzzle Background Number Top RightBottom", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_5";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component38 = transform.gameObject.GetComponent<UIAnchor>();
			component38.side = UIAnchor.Side.TopLeft;
			component38.relativeOffset = new Vector2(0.934f, -0.35f);
			if (ManageScript.isDebug)
			{
				component38.runOnlyOnce = false;
			}
			else
			{
				component38.runOnlyOnce = true;
			}
			UIStretch component39 = transform.gameObject.GetComponent<UIStretch>();
			component39.style = UIStretch.Style.Both;
			component39.relativeSize = new Vector2(0.0439f, 0.016f);
			if (ManageScript.isDebug)
			{
				component39.runOnlyOnce = false;
			}
			else
			{
				component39.runOnlyOnce = true;
			}
		}
		if (true)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, -25f), Quaternion.identity);
			transform.name = string.Format("Puzzle Background Info", new object[0]);
			transform.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			component2 = transform.gameObject.GetComponent<UISprite>();
			component2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			component2.spriteName = "game_box_10";
			component2.type = UISprite.Type.Sliced;
			component2.depth = -10;
			component2.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor component40 = transform.gameObject.GetComponent<UIAnchor>();
			// The info panel opts out of the shared anchor and stretch layout. Both components are
			// removed so they cannot override the fixed size and position set below.
			UnityEngine.Object.Destroy(component40);
			UIStretch component41 = transform.gameObject.GetComponent<UIStretch>();
			UnityEngine.Object.Destroy(component41);
			component2.SetDimensions(180, 156);
			// Fixed local position in pixels rather than a screen fraction. The z value already
			// set by the instantiate position is kept.
			component2.transform.localPosition = new Vector3(-343f, 348f, component2.transform.localPosition.z);
		}
	}
}
