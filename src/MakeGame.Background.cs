/*
 * Builds the in-game backdrop in one pass, instantiating a stage-specific full background and then
 * a set of NGUI sprite strips and boxes that frame the play area. Each piece is configured in its
 * own brace block. The blocks share one UISprite variable, and the root of the first piece is kept
 * in formBG. Pieces other than the first and last are placed by UIAnchor offsets and sized by
 * UIStretch fractions of their container, so the layout follows screen size rather than pixels.
 * The scene manager instance, its parent objects and the loaded asset bundles must all exist
 * before the call, because every reference is used without a null check.
 */
using System;
using UnityEngine;

public partial class MakeGame : MonoBehaviour
{
	/// <summary>
	/// Each call instantiates a fresh set of pieces and replaces formBG, so calling it twice leaves
	/// two backdrops in the scene, and only the second background is reachable through the field.
	/// </summary>
	public void MakeBackground()
	{
		UISprite sprite;
		{
			Transform form;
			// The piece is created at the world origin, and the later parent assignment keeps that
			// world position. Its local position under UIBack therefore depends on where that
			// parent sits.
			Transform piece = (Transform)UnityEngine.Object.Instantiate(ManageScene.m_Instance.m_PrefabSFX_GameBG, Vector3.zero, Quaternion.identity);
			piece.name = "BG";
			piece.transform.parent = ManageScene.m_Instance.m_ParentObject_UIBack.transform;
			// Only this piece is kept on the instance. Every other piece is reachable afterwards
			// only through the scene hierarchy.
			this.formBG = piece;
			// sprite is reused for each piece in turn, and each block reassigns it before use.
			sprite = piece.gameObject.GetComponentInChildren<UISprite>();
			// The bundle asset is cast with as, so if it is missing or not a GameObject the cast
			// yields null and GetComponent throws NullReferenceException. The same holds for every
			// atlas lookup below.
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
			// The stage type selects the image: tower gives bg_tower and normal gives bg_single.
			// Every other stage type falls to bg_multi.
			if (ManageScript.MyInformation.typeStage == eStageType.tower)
			{
				sprite.spriteName = "bg_tower";
			}
			else if (ManageScript.MyInformation.typeStage == eStageType.normal)
			{
				sprite.spriteName = "bg_single";
			}
			else
			{
				sprite.spriteName = "bg_multi";
			}
			// Simple scales the whole image uniformly. This differs from the Sliced frame pieces
			// below, which stretch between fixed borders.
			sprite.type = UISprite.Type.Simple;
			sprite.depth = 2;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			// The sprite was found with GetComponentInChildren, so its transform may be a child of
			// piece. Position, scale and the rule-modify shift are applied to that transform, not
			// to the root stored in formBG.
			form = sprite.transform;
			ManageScript.setLocalPositionXY(form, 0f, 0f);
			// X scale stays 1, and only the Y scale comes from the helper, called with 0.3176.
			ManageScript.setLocalScaleXY(form, 1f, ManageScript.getRelativeHeightSizeFromTargetWidth(0.3176f));
			// The 25-unit negative z shift is added after the XY placement, so it stacks on
			// whatever z the sprite already had.
			if (ManageScript.isRuleModify)
			{
				form.localPosition += new Vector3(0f, 0f, -25f);
			}
		}
		{
			// Every later piece is cloned from PrefabNGUIObject. The code fetches UISprite,
			// UIAnchor and UIStretch, plus BoxCollider for the center box, without null checks, so
			// the prefab must carry all of them.
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, 20f), Quaternion.identity);
			piece.name = "Background Bottom Left";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "pz_bg_1_2";
			// Sliced keeps the sprite's border regions fixed and stretches the middle, so the
			// strip can take any stretch-driven size without distorting its edges.
			sprite.type = UISprite.Type.Sliced;
			// In NGUI, a lower depth draws earlier within the same panel. At -19 these three
			// bottom-layer pieces sit behind the -10 frame pieces.
			sprite.depth = -19;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			// With side TopLeft, the anchor places the object at the container's top-left corner
			// plus relativeOffset times the container size. A negative y moves it down. Here (0,
			// -0.1) puts it at the left edge, one tenth of the height down.
			anchor.side = UIAnchor.Side.TopLeft;
			anchor.relativeOffset = new Vector2(0f, -0.1f);
			// In debug builds the anchor keeps recomputing each update, so layout follows
			// resolution changes. Otherwise it positions once and stops.
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			// Style Both sizes the widget to the given fractions of the container. The strip is 5%
			// wide and 76.8% tall, so it runs from 0.1 to 0.868 down. That overlaps the bottom
			// strip, which starts at 0.862.
			stretch.relativeSize = new Vector2(0.05f, 0.768f);
			// Same debug rule as the anchor: the stretch is recomputed continuously in debug
			// builds and applied once otherwise.
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, 20f), Quaternion.identity);
			piece.name = "Background Bottom Right";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "pz_bg_1_2";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -19;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			// The right strip reuses pz_bg_1_2 and mirrors it horizontally, so it matches the left
			// strip.
			sprite.flip = UISprite.Flip.Horizontally;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// An offset of 0.95 plus the 0.05 width from the stretch ends exactly at the
			// container's right edge.
			anchor.relativeOffset = new Vector2(0.95f, -0.1f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.05f, 0.768f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			// This piece is instantiated at z 10, while the two side strips use z 20.
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, 10f), Quaternion.identity);
			piece.name = "Background Bottom";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "pz_bg_1";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -19;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// The offset 0.862 plus the 0.138 height ends at 1.0, the container's bottom edge. The
			// strip spans the full width.
			anchor.relativeOffset = new Vector2(0f, -0.862f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(1f, 0.138f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Alpha Left";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			// The frame pieces from here on take their atlas from a different bundle than the
			// three bottom-layer pieces.
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "alpha_texture";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// The left overlay starts 0.227 down and is 0.664 tall, covering 0.227 to 0.891 of the
			// height and the first 2.3% of the width.
			anchor.relativeOffset = new Vector2(0f, -0.227f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.023f, 0.664f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Alpha Right";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "alpha_texture";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// An offset of 0.977 plus the 0.023 width ends at 1.0, mirroring the left overlay at
			// the right edge.
			anchor.relativeOffset = new Vector2(0.977f, -0.227f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.023f, 0.664f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			// Unlike the surrounding frame pieces, the center box is parented to UIBack, the same
			// parent as the full background, and starts at z 30.
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, 30f), Quaternion.identity);
			piece.name = "Puzzle Background Center";
			piece.parent = ManageScene.m_Instance.m_ParentObject_UIBack.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_1";
			// Simple rather than Sliced, so game_box_1 scales as a whole image to fill the
			// stretched area.
			sprite.type = UISprite.Type.Simple;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// The box spans x 0.273 to 0.942 (0.273 + 0.669) and runs down from 0.364 to 0.808
			// (0.364 + 0.444).
			anchor.relativeOffset = new Vector2(0.273f, -0.364f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.669f, 0.444f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
			BoxCollider collider = piece.gameObject.GetComponent<BoxCollider>();
			// Only the collider's z depth is changed, to 15. X and y keep the prefab's values.
			collider.size = new Vector3(collider.size.x, collider.size.y, 15f);
			// Initialize is called directly after AddComponent, so it runs within this method
			// rather than waiting for Unity's later lifecycle messages.
			InvokePuzzleBackgroundCenter invokePuzzleBackgroundCenter = piece.gameObject.AddComponent<InvokePuzzleBackgroundCenter>();
			invokePuzzleBackgroundCenter.Initialize();
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Center Left";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_4";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			// The TopRight pivot makes the anchor point the widget's right edge, so it extends
			// leftwards. It covers 0.249 to 0.273 and ends where the center box begins.
			sprite.pivot = UIWidget.Pivot.TopRight;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			anchor.relativeOffset = new Vector2(0.273f, -0.366f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.024f, 0.442f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Center Top";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_8";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// The top edge spans x 0.25 to 0.978 (0.25 + 0.728), with a thickness of 0.0162
			// starting 0.35 down.
			anchor.relativeOffset = new Vector2(0.25f, -0.35f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.728f, 0.0162f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Center Right";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_5";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// The right edge spans x 0.933 to 0.9777 and runs 0.366 to 0.808 down, the same
			// vertical range as the left edge.
			anchor.relativeOffset = new Vector2(0.933f, -0.366f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.0447f, 0.442f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Center Bottom";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_3";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			// The TopRight pivot extends this piece left from 0.9781, so 0.9781 - 0.729 gives a
			// left end at 0.2491. It sits 0.807 down and is 0.015 thick, ending at 0.822.
			sprite.pivot = UIWidget.Pivot.TopRight;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			anchor.relativeOffset = new Vector2(0.9781f, -0.807f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.729f, 0.015f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			// The number panel is created at z -25 and parented to Hide1, like the center left and
			// top pieces. Most other frame pieces go under Hide3.
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, -25f), Quaternion.identity);
			piece.name = "Puzzle Background Number Left";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_7";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// The panel spans x 0.055 to 0.25 (0.055 + 0.195) and 0.366 to 0.808 down, ending at x
			// 0.25 where the center top edge begins.
			anchor.relativeOffset = new Vector2(0.055f, -0.366f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.195f, 0.442f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Number Left Left";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_11";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			// The BottomLeft pivot makes the offset mark the bottom edge. With a bottom at 0.822
			// and a height of 0.473, the top lands at 0.349, so the strip spans roughly 0.349 to
			// 0.822 down.
			sprite.pivot = UIWidget.Pivot.BottomLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			anchor.relativeOffset = new Vector2(0.023f, -0.822f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			// The strip is 0.0335 wide, covering x 0.023 to 0.0565, just right of the left alpha
			// overlay.
			stretch.relativeSize = new Vector2(0.0335f, 0.473f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Number Left TopRight";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_4";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// It shares the center top's anchor at (0.25, -0.35) but is only 0.023 wide, filling x
			// 0.25 to 0.273, up to the center box's left edge.
			anchor.relativeOffset = new Vector2(0.25f, -0.35f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.023f, 0.0162f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Number Left Top";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_14";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// This top strip covers x 0.055 to 0.25 at 0.35 down, the same width as the number
			// panel below it.
			anchor.relativeOffset = new Vector2(0.055f, -0.35f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.195f, 0.0162f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Number Left Bottom";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_12";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// The bottom strip sits 0.807 down and is 0.015 thick, reaching 0.822 like the center
			// bottom edge on the other side.
			anchor.relativeOffset = new Vector2(0.055f, -0.807f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.195f, 0.015f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, -25f), Quaternion.identity);
			piece.name = "Puzzle Background Number Top";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_9";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// The header spans x 0.273 to 0.978 (0.273 + 0.705) and 0.228 to 0.35 down, ending
			// where the center top edge starts.
			anchor.relativeOffset = new Vector2(0.273f, -0.228f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.705f, 0.122f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Number Top Right";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_13";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// This piece caps the header's right end, covering x 0.934 to 0.9779 over the same
			// 0.228 to 0.35 band.
			anchor.relativeOffset = new Vector2(0.934f, -0.228f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.0439f, 0.122f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			piece.name = "Puzzle Background Number Top RightBottom";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_5";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.TopLeft;
			// It uses game_box_5, like the center right edge, directly under the header cap at
			// 0.35 down with a thickness of 0.016.
			anchor.relativeOffset = new Vector2(0.934f, -0.35f);
			if (ManageScript.isDebug)
			{
				anchor.runOnlyOnce = false;
			}
			else
			{
				anchor.runOnlyOnce = true;
			}
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.0439f, 0.016f);
			if (ManageScript.isDebug)
			{
				stretch.runOnlyOnce = false;
			}
			else
			{
				stretch.runOnlyOnce = true;
			}
		}
		{
			Transform piece = (Transform)UnityEngine.Object.Instantiate(this.PrefabNGUIObject, new Vector3(0f, 0f, -25f), Quaternion.identity);
			piece.name = "Puzzle Background Info";
			piece.parent = ManageScene.m_Instance.m_ParentObject_Hide3.transform;
			sprite = piece.gameObject.GetComponent<UISprite>();
			sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			sprite.spriteName = "game_box_10";
			sprite.type = UISprite.Type.Sliced;
			sprite.depth = -10;
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAnchor anchor = piece.gameObject.GetComponent<UIAnchor>();
			// The anchor and stretch are removed, so this piece is laid out in fixed pixel units
			// instead of container fractions. Unity defers Destroy to the end of the current
			// frame.
			UnityEngine.Object.Destroy(anchor);
			UIStretch stretch = piece.gameObject.GetComponent<UIStretch>();
			UnityEngine.Object.Destroy(stretch);
			// SetDimensions sets the widget to 180 by 156 pixels, which a stretch would otherwise
			// overwrite.
			sprite.SetDimensions(180, 156);
			// Only x and y are set here. The z that the instantiation and reparenting produced is
			// carried over unchanged.
			sprite.transform.localPosition = new Vector3(-343f, 348f, sprite.transform.localPosition.z);
		}
	}
}
