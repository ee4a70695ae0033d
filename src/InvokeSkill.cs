/*
 * Carries out a skill item when its block is triggered. It finds the puzzle cell the skill sprite
 * is anchored to, spawns a delete effect on that cell and a heal effect over the player's
 * character, and plays sounds. It then applies the behaviour chosen by MakeGame's current skill
 * type. Crush skills bomb qualifying solid cells and hand them to MakePuzzle as one crash batch,
 * protect skills call OnProtect on painted solid cells, and the potion restores HP. The line and
 * cross skills read the target cell's indices, so they need the anchor lookup to have found an
 * InvokePuzzle.
 */
using UnityEngine;
using System.Collections.Generic;
using static Define;

public class InvokeSkill : InvokeUI {
	/// <summary>
	/// This is the skill sprite whose top anchor target is the puzzle cell it sits on. It is
	/// destroyed at the end of OnSkillBlock.
	/// </summary>
	public GameObject objSkill;

	// Use this for initialization
	private void Start () {
		
	}
	
	public void OnSkillBlock() {
		
		InvokePuzzle invokePuzzle = null;
		GameObject goContainer = null;
		UISprite sprite = null;
		
		Transform tr_EffectSFX = null;
		UIAnchor anchor = null;
		UIStretch stretch = null;
		ManageSFX manageSFX = null;
		
		// Each lookup step is guarded. A missing skill object, anchor target or InvokePuzzle
		// leaves the later references null instead of throwing at this point.
		if(null != objSkill)
			sprite = objSkill.GetComponent<UISprite>();

		if(null != sprite && null != sprite.topAnchor.target)
			goContainer = sprite.topAnchor.target.gameObject;

		if(null != goContainer) {
			invokePuzzle = goContainer.GetComponent<InvokePuzzle>();
		}

		if(null != invokePuzzle)
			MyDebug.Log(string.Format("onSkillBlock - x({0}), y({1}) - {2}, {3}", invokePuzzle.indexX, invokePuzzle.indexY, objSkill.name, MakeGame.instance.byCurrentSkillType));
		
		UISprite sprite_Container = null != goContainer ? goContainer.GetComponent<UISprite>() : null;
		// The delete effect is spawned only when the cell has an enabled sprite. It is parented
		// under the puzzle effect root and moved to the PuzzleFX layer.
		if (null != sprite_Container && sprite_Container.enabled) {
			tr_EffectSFX = Instantiate (ManageScene.m_Instance.m_PrefabSFX_SkillBlock_Delete, Vector3.zero, Quaternion.identity) as Transform;
			tr_EffectSFX.name = string.Format ("Skill Delete SFX");
			
			tr_EffectSFX.parent =(ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform);
			ManageScript.changeLayersRecursively(tr_EffectSFX, LayerMask.NameToLayer("PuzzleFX"));
			
			anchor = tr_EffectSFX.gameObject.AddComponent<UIAnchor>();
			// With isDebug set, the anchor keeps repositioning the effect. Otherwise it places the
			// effect once and stops.
			if (ManageScript.isDebug)
				anchor.runOnlyOnce = false;
			else 
				anchor.runOnlyOnce = true;
			
			anchor.side = UIAnchor.Side.Center;
			anchor.container = goContainer;
			
			stretch = tr_EffectSFX.gameObject.AddComponent<UIStretch>();
			if (ManageScript.isDebug)
				stretch.runOnlyOnce = false;
			else 
				stretch.runOnlyOnce = true;
			
			stretch.style = UIStretch.Style.Both;
			// Stretches the effect to 8.5 times the cell's size in both axes, and the anchor above
			// centres it on that cell.
			stretch.relativeSize = new Vector2(8.5f, 8.5f);
			stretch.container = goContainer;
			
			manageSFX = tr_EffectSFX.gameObject.AddComponent<ManageSFX>();
			manageSFX.isLoop = false;									// 이펙트 1회만 재생하도록 변경
			manageSFX.aniStateDefaultName = "ani_skill_item_select";		// 이펙트 1회만 재생하도록 변경
		}
		
		// The heal effect is created only when a player character form exists. It stays on the
		// Default layer and has no container set.
		if(null != MakeGame.instance && null != MakeGame.instance.formMyCharacter) {
			tr_EffectSFX = Instantiate(ManageScene.m_Instance.m_PrefabSFX_Heal, Vector3.zero, Quaternion.identity) as Transform;
			tr_EffectSFX.name = string.Format ("Skill Invoke SFX");
			
			ManageScript.changeLayersRecursively(tr_EffectSFX, LayerMask.NameToLayer("Default"));
			
			anchor = tr_EffectSFX.gameObject.AddComponent<UIAnchor>();
			// UIAnchor의 side를 TopLeft으로 사용하는 경우 FX 위치를 InvokeScale의 위치보다 상위에 지정해야함 UIAnchor, UIStretch 고정되어 있으면 씬 오픈시 애니만 재생되도록 조치
			anchor.runOnlyOnce = false;
			
			anchor.side = UIAnchor.Side.TopLeft;
			// The offsets are fractions of the anchor area measured from its top-left corner: 17%
			// across and 12.4% down.
			anchor.relativeOffset = new Vector2(0.17f, -0.124f);
			
			stretch = tr_EffectSFX.gameObject.AddComponent<UIStretch>();
			stretch.runOnlyOnce = false;
			
			stretch.style = UIStretch.Style.Both;
			// The base factor 0.0011 is multiplied in each axis by the target resolution divided
			// by the current screen size.
			stretch.relativeSize = new Vector2(0.0011f*(ManageScript.targetResolution_Width/MyScreen.width), 0.0011f*(ManageScript.targetResolution_Height/MyScreen.height));
			
			manageSFX = tr_EffectSFX.gameObject.AddComponent<ManageSFX>();
			manageSFX.isLoop = false;
			manageSFX.aniStateDefaultName = "ani_fx_heal 0";
			
			UISprite sprite_MyCharacter = GameObject.Find("My Character").GetComponent<UISprite>();
			// The effect's render order is linked to the sprite of the scene object named "My
			// Character", with the value 1.
			RanderQChangerDrawCall randerQChangerDC = tr_EffectSFX.gameObject.AddComponent<RanderQChangerDrawCall>();
			randerQChangerDC.SetMeshRanderQChanger(sprite_MyCharacter, 1);
		}
		
		// 스킬 사운드 발동
		ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___enemy_skill_01);
		
		// The byte skill type selected in MakeGame picks the behaviour. An unknown type falls to
		// default, and then only the shared cleanup after the switch runs.
		switch(MakeGame.instance.byCurrentSkillType) {
		case (byte)eSkillItemType.VerticalCrush:
			
			// 스킬 사운드 발동
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
			
			// 세로로 지우기
			MakePuzzle.stPuzzle[,] puzzles = MakePuzzle.instance.getPuzzleArray();
			int maxSizeX = MakePuzzle.instance.GetPuzzleSizeX();
			// The range is clamped to the grid, and the loop bound is inclusive, so the size value
			// is treated as the last valid index. Example: indexX 1, skill value 2 and size 6 give
			// start 0 and end 3, which is four cells along X in the target's row.
			int startIndexX = Mathf.Max(0, invokePuzzle.indexX - MakeGame.instance.nCurrentSkillValue);
			int endIndexX = Mathf.Min(maxSizeX, invokePuzzle.indexX + MakeGame.instance.nCurrentSkillValue);
			
			// Gathers every qualifying cell in range so they can all be passed to a single
			// AddCrash call after the loop.
			List<InvokePuzzle> crashBlockList = new List<InvokePuzzle>();
			
			for(int i=startIndexX; i<=endIndexX; ++i) {
				// A solid cell whose expected result is Crash is bombed now. A cell already
				// flagged isStandByCrash is only added to the batch, without another OnBomb.
				if(puzzles[i, invokePuzzle.indexY].invokePuzzle.resultState == ePuzzleState.Crash && puzzles[i, invokePuzzle.indexY].invokePuzzle.state == ePuzzleState.Solid) {
					crashBlockList.Add(puzzles[i, invokePuzzle.indexY].invokePuzzle);
					
					// inputType is switched to Crash only for the OnBomb call and then restored,
					// so the player's input mode is the same after the skill.
					var state = MakeGame.instance.inputType;
					MakeGame.instance.inputType = eGameInputType.Crash;
					
					puzzles[i, invokePuzzle.indexY].invokePuzzle.OnBomb();
					
					MakeGame.instance.inputType = state;
				} else if(puzzles[i, invokePuzzle.indexY].isStandByCrash) {
					crashBlockList.Add(puzzles[i, invokePuzzle.indexY].invokePuzzle);
				}
			}
			// When no cell qualified, nothing is crashed and OnPuzzle is not called. AddCrash also
			// runs under the Crash input type, and OnPuzzle comes only after the whole batch is
			// registered.
			if(0 < crashBlockList.Count) {
				var state = MakeGame.instance.inputType;
				MakeGame.instance.inputType = eGameInputType.Crash;
				
				MakePuzzle.instance.AddCrash(crashBlockList, false);
				
				MakeGame.instance.inputType = state;
				
				// 제거
				MakePuzzle.instance.OnPuzzle();
			}
			
			break;
		case (byte)eSkillItemType.HorizontalCrush:
			
			// 스킬 사운드 발동
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
			
			// 가로로 지우기
			puzzles = MakePuzzle.instance.getPuzzleArray();
			int maxSizeY = MakePuzzle.instance.GetPuzzleSizeY();
			// Uses the same scheme as the vertical case, with X fixed and Y varying over the
			// clamped inclusive range.
			int startIndexY = Mathf.Max(0, invokePuzzle.indexY - MakeGame.instance.nCurrentSkillValue);
			int endIndexY = Mathf.Min(maxSizeY, invokePuzzle.indexY + MakeGame.instance.nCurrentSkillValue);
			
			crashBlockList = new List<InvokePuzzle>();
			
			for(int i=startIndexY; i<=endIndexY; ++i) {
				if(puzzles[invokePuzzle.indexX, i].invokePuzzle.resultState == ePuzzleState.Crash && puzzles[invokePuzzle.indexX, i].invokePuzzle.state == ePuzzleState.Solid) {
					crashBlockList.Add(puzzles[invokePuzzle.indexX, i].invokePuzzle);
					
					var state = MakeGame.instance.inputType;
					MakeGame.instance.inputType = eGameInputType.Crash;
					
					puzzles[invokePuzzle.indexX, i].invokePuzzle.OnBomb();
					
					MakeGame.instance.inputType = state;
				} else if(puzzles[invokePuzzle.indexX, i].isStandByCrash) {
					crashBlockList.Add(puzzles[invokePuzzle.indexX, i].invokePuzzle);
				}
			}
			if(0 < crashBlockList.Count) {
				var state = MakeGame.instance.inputType;
				MakeGame.instance.inputType = eGameInputType.Crash;
				
				MakePuzzle.instance.AddCrash(crashBlockList, false);
				
				MakeGame.instance.inputType = state;
				
				// 제거
				MakePuzzle.instance.OnPuzzle();
			}
			
			break;
		case (byte)eSkillItemType.CrossCrush:
			
			// 스킬 사운드 발동
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
			
			// 십자로 지우기
			puzzles = MakePuzzle.instance.getPuzzleArray();
			// The cross case reuses variables declared in earlier cases, since they share the
			// switch's scope. Both arms use the same skill value as their reach.
			maxSizeX = MakePuzzle.instance.GetPuzzleSizeX();
			startIndexX = Mathf.Max(0, invokePuzzle.indexX - MakeGame.instance.nCurrentSkillValue);
			endIndexX = Mathf.Min(maxSizeX, invokePuzzle.indexX + MakeGame.instance.nCurrentSkillValue);
			maxSizeY = MakePuzzle.instance.GetPuzzleSizeY();
			startIndexY = Mathf.Max(0, invokePuzzle.indexY - MakeGame.instance.nCurrentSkillValue);
			endIndexY = Mathf.Min(maxSizeY, invokePuzzle.indexY + MakeGame.instance.nCurrentSkillValue);
			
			crashBlockList = new List<InvokePuzzle>();
			
			for(int i=startIndexX; i<=endIndexX; ++i) {
				if(puzzles[i, invokePuzzle.indexY].invokePuzzle.resultState == ePuzzleState.Crash && puzzles[i, invokePuzzle.indexY].invokePuzzle.state == ePuzzleState.Solid) {
					crashBlockList.Add(puzzles[i, invokePuzzle.indexY].invokePuzzle);
					
					var state = MakeGame.instance.inputType;
					MakeGame.instance.inputType = eGameInputType.Crash;
					
					puzzles[i, invokePuzzle.indexY].invokePuzzle.OnBomb();
					
					MakeGame.instance.inputType = state;
				} else if(puzzles[i, invokePuzzle.indexY].isStandByCrash) {
					crashBlockList.Add(puzzles[i, invokePuzzle.indexY].invokePuzzle);
				}
			}
			// The second pass covers the target's column, with X fixed. It appends to the same
			// list, so both arms go into one AddCrash call.
			for(int i=startIndexY; i<=endIndexY; ++i) {
				if(puzzles[invokePuzzle.indexX, i].invokePuzzle.resultState == ePuzzleState.Crash && puzzles[invokePuzzle.indexX, i].invokePuzzle.state == ePuzzleState.Solid) {
					crashBlockList.Add(puzzles[invokePuzzle.indexX, i].invokePuzzle);
					
					var state = MakeGame.instance.inputType;
					MakeGame.instance.inputType = eGameInputType.Crash;
					
					puzzles[invokePuzzle.indexX, i].invokePuzzle.OnBomb();
					
					MakeGame.instance.inputType = state;
				} else if(puzzles[invokePuzzle.indexX, i].isStandByCrash) {
					crashBlockList.Add(puzzles[invokePuzzle.indexX, i].invokePuzzle);
				}
			}
			if(0 < crashBlockList.Count) {
				var state = MakeGame.instance.inputType;
				MakeGame.instance.inputType = eGameInputType.Crash;
				
				MakePuzzle.instance.AddCrash(crashBlockList, false);
				
				MakeGame.instance.inputType = state;
				
				// 제거
				MakePuzzle.instance.OnPuzzle();
			}
			
			break;
		case (byte)eSkillItemType.RandomCrush:
			
			// 스킬 사운드 발동
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
			
			// 랜덤으로 지우기
			puzzles = MakePuzzle.instance.getPuzzleArray();
			maxSizeX = MakePuzzle.instance.GetPuzzleSizeX();
			maxSizeY = MakePuzzle.instance.GetPuzzleSizeY();
			
			crashBlockList = new List<InvokePuzzle>();
			
			// Repeats once per point of skill value. Each round first scans the whole grid, up to
			// and including indices maxSizeX and maxSizeY, for any solid cell whose expected
			// result is Crash.
			for(int i=0; i<MakeGame.instance.nCurrentSkillValue; ++i) {
				bool isEmpty = true;
				for(int j=0; j<=maxSizeX; ++j)
					for(int k=0; k<=maxSizeY; ++k)
						if(puzzles[j, k].invokePuzzle.resultState == ePuzzleState.Crash && puzzles[j, k].invokePuzzle.state == ePuzzleState.Solid)
							isEmpty = false;
				
				// When no such cell remains, the loop ends early, so fewer cells than the skill
				// value can be crashed.
				if(isEmpty) {
					MyDebug.Log("onSkillBlock - vision (crash version) is empty");
					break;
				}
				
				int randomX = 0;
				int randomY = 0;
				// isEmpty is false here, so the loop keeps drawing random cells until one
				// qualifies, then sets isEmpty to exit. The scan just above ensures a qualifying
				// cell exists when this loop starts.
				while(!isEmpty) {
					randomX = ManageScript.MersenneTwister.Next(0, maxSizeX+1);
					randomY = ManageScript.MersenneTwister.Next(0, maxSizeY+1);
					if(puzzles[randomX, randomY].invokePuzzle.resultState == ePuzzleState.Crash && puzzles[randomX, randomY].invokePuzzle.state == ePuzzleState.Solid)
						isEmpty = true;
				}
				
				// Each drawn cell is listed and bombed right away under the Crash input type, as
				// in the line skills, before the next round's scan.
				crashBlockList.Add(puzzles[randomX, randomY].invokePuzzle);
				
				var state = MakeGame.instance.inputType;
				MakeGame.instance.inputType = eGameInputType.Crash;
				
				puzzles[randomX, randomY].invokePuzzle.OnBomb();
				
				MakeGame.instance.inputType = state;
			}
			if(0 < crashBlockList.Count) {
				var state = MakeGame.instance.inputType;
				MakeGame.instance.inputType = eGameInputType.Crash;
				
				MakePuzzle.instance.AddCrash(crashBlockList, false);
				
				MakeGame.instance.inputType = state;
				
				// 제거
				MakePuzzle.instance.OnPuzzle();
			}
			
			break;
		// Protect cases touch only solid cells whose expected result is Paint, and they call
		// OnProtect on each directly. Nothing is batched and OnPuzzle is not called.
		case (byte)eSkillItemType.VerticalProtect:
			
			// 스킬 사운드 발동
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
			
			// 세로로 방어하기
			puzzles = MakePuzzle.instance.getPuzzleArray();
			maxSizeX = MakePuzzle.instance.GetPuzzleSizeX();
			startIndexX = Mathf.Max(0, invokePuzzle.indexX - MakeGame.instance.nCurrentSkillValue);
			endIndexX = Mathf.Min(maxSizeX, invokePuzzle.indexX + MakeGame.instance.nCurrentSkillValue);
			for(int i=startIndexX; i<=endIndexX; ++i) {
				if(puzzles[i, invokePuzzle.indexY].invokePuzzle.resultState == ePuzzleState.Paint && puzzles[i, invokePuzzle.indexY].invokePuzzle.state == ePuzzleState.Solid) {
					puzzles[i, invokePuzzle.indexY].invokePuzzle.OnProtect();
				}
			}
			break;
		case (byte)eSkillItemType.HorizontalProtect:
			
			// 스킬 사운드 발동
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
			
			// 가로로 방어하기
			puzzles = MakePuzzle.instance.getPuzzleArray();
			maxSizeY = MakePuzzle.instance.GetPuzzleSizeY();
			startIndexY = Mathf.Max(0, invokePuzzle.indexY - MakeGame.instance.nCurrentSkillValue);
			endIndexY = Mathf.Min(maxSizeY, invokePuzzle.indexY + MakeGame.instance.nCurrentSkillValue);
			// The column pass covers the same clamped inclusive range as the crush skills, calling
			// OnProtect in place of OnBomb.
			for(int i=startIndexY; i<=endIndexY; ++i) {
				if(puzzles[invokePuzzle.indexX, i].invokePuzzle.resultState == ePuzzleState.Paint && puzzles[invokePuzzle.indexX, i].invokePuzzle.state == ePuzzleState.Solid) {
					puzzles[invokePuzzle.indexX, i].invokePuzzle.OnProtect();
				}
			}
			break;
		case (byte)eSkillItemType.CrossProtect:
			
			// 스킬 사운드 발동
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
			
			// 십자로 방어하기
			puzzles = MakePuzzle.instance.getPuzzleArray();
			maxSizeX = MakePuzzle.instance.GetPuzzleSizeX();
			startIndexX = Mathf.Max(0, invokePuzzle.indexX - MakeGame.instance.nCurrentSkillValue);
			endIndexX = Mathf.Min(maxSizeX, invokePuzzle.indexX + MakeGame.instance.nCurrentSkillValue);
			maxSizeY = MakePuzzle.instance.GetPuzzleSizeY();
			startIndexY = Mathf.Max(0, invokePuzzle.indexY - MakeGame.instance.nCurrentSkillValue);
			endIndexY = Mathf.Min(maxSizeY, invokePuzzle.indexY + MakeGame.instance.nCurrentSkillValue);
			for(int i=startIndexX; i<=endIndexX; ++i) {
				if(puzzles[i, invokePuzzle.indexY].invokePuzzle.resultState == ePuzzleState.Paint && puzzles[i, invokePuzzle.indexY].invokePuzzle.state == ePuzzleState.Solid) {
					puzzles[i, invokePuzzle.indexY].invokePuzzle.OnProtect();
				}
			}
			for(int i=startIndexY; i<=endIndexY; ++i) {
				if(puzzles[invokePuzzle.indexX, i].invokePuzzle.resultState == ePuzzleState.Paint && puzzles[invokePuzzle.indexX, i].invokePuzzle.state == ePuzzleState.Solid) {
					puzzles[invokePuzzle.indexX, i].invokePuzzle.OnProtect();
				}
			}
			break;
		case (byte)eSkillItemType.RandomProtect:
			
			// 스킬 사운드 발동
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
			
			// 랜덤으로 방어하기
			puzzles = MakePuzzle.instance.getPuzzleArray();
			maxSizeX = MakePuzzle.instance.GetPuzzleSizeX();
			maxSizeY = MakePuzzle.instance.GetPuzzleSizeY();
			// Follows the same random scheme as RandomCrush, but picks solid Paint cells and
			// protects each one as soon as it is drawn.
			for(int i=0; i<MakeGame.instance.nCurrentSkillValue; ++i) {
				bool isEmpty = true;
				for(int j=0; j<=maxSizeX; ++j)
					for(int k=0; k<=maxSizeY; ++k)
						if(puzzles[j, k].invokePuzzle.resultState == ePuzzleState.Paint && puzzles[j, k].invokePuzzle.state == ePuzzleState.Solid)
							isEmpty = false;
				
				if(isEmpty) {
					MyDebug.Log("onSkillBlock - vision (protect version) is empty");
					break;
				}
				
				int randomX = 0;
				int randomY = 0;
				while(!isEmpty) {
					randomX = ManageScript.MersenneTwister.Next(0, maxSizeX+1);
					randomY = ManageScript.MersenneTwister.Next(0, maxSizeY+1);
					if(puzzles[randomX, randomY].invokePuzzle.resultState == ePuzzleState.Paint && puzzles[randomX, randomY].invokePuzzle.state == ePuzzleState.Solid)
						isEmpty = true;
				}
				
				puzzles[randomX, randomY].invokePuzzle.OnProtect();
			}
			break;
		case (byte)eSkillItemType.HpPotion:
			
			// 체력 포션
			int currentHp = ManageScript.MyInformation.curHp;
			MakeGame.instance.updateMyHP(MakeGame.instance.nCurrentSkillValue);
			if(currentHp == ManageScript.MyInformation.curHp) {
				MyDebug.Log("Full Hp");
			} else {
				// 스킬 사운드 발동
				ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_potion_01);
			}
			
			if(ManageScript.MyInformation.typeStage == eStageType.multi) { // 멀티플이면 체력이 차이가 나므로 체력문제 올때까지 신호 보내서 서버와 맞춤
				// The design config value STANDALONE_FLAG decides which connection sends the sync:
				// "1" uses net, and any other value uses pvp_net.
				if(ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1")) {
					networkMain.Instance.net.SendPvpGameSkill();
				} else {
					networkMain.Instance.pvp_net.SendPvpGameSkill();
				}
			}
			
			break;
		default:
			break;
		}
		// Runs for every skill type, including default and a potion at full HP: the character
		// bonus is set back to 1 and the skill object is destroyed.
		ManageScript.MyInformation.setCharacter1Bonus(1f);
		DestroyObject(objSkill);
	}
}
