/*
 * Plays the stage-clear trophy effect and drives three one-shot jobs from the progress of its
 * layer-0 clip: at 30% it closes the stage-clear popup, at 55% it plays the fanfare and at 86% it
 * raises trophy_fx_end. Each job has its own flag so it runs once. Once either trophy end clip has
 * played far enough, EndSFX resets the SFX panel's render queue, moves to the next stage if one is
 * pending, and destroys the object.
 */
using UnityEngine;


public class ManageSFXPuzzleClear : MonoBehaviour
{
	private Animator ani;

	//변경시마다 플래그값 변경.
	private bool isBackEnd = true;
	private bool isSoundEnd = true;
	private bool isFxEnd = true;

	void Start()
	{
		this.ani = gameObject.GetComponentInChildren<Animator>();
		if(null != this.ani) {
			this.ani.Play("stage_trophy_Fx");
		}
		else {
			MyDebug.Log("ManageSFXPuzzleClear() - animator is null");
		}
	}

	void Update()
	{
		// The Animator is looked up again each frame while none is found, so a child Animator
		// added after Start is still picked up.
		if(null == this.ani) {
			this.ani = gameObject.GetComponentInChildren<Animator>();
		}

		if(null == this.ani) {
			return;
		}

		// The three jobs share one else-if chain, so at most one runs per frame: at 0.6 with all
		// flags still true the popup close runs first and the fanfare follows on the next frame.
		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		//팝업 닫기.
		if(current.IsName("stage_trophy_Fx") == true && current.normalizedTime >= 0.3f && this.isBackEnd == true) {
			// The popup is destroyed only if still present, and the reference is cleared either
			// way.
			this.isBackEnd = false;

			if(null != ManageScript.instance.scriptMakePopUpStage.formParentStageClear) {
				GameObject.Destroy(ManageScript.instance.scriptMakePopUpStage.formParentStageClear.gameObject);
			}
			ManageScript.instance.scriptMakePopUpStage.formParentStageClear = null;
		}
		//팡파레
		else if(current.IsName("stage_trophy_Fx") == true && current.normalizedTime >= 0.55f && this.isSoundEnd == true) {
			//효과음
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___complete_puzzle_01);
			this.isSoundEnd = false;
		}
		//종료
		else if(current.IsName("stage_trophy_Fx") == true && current.normalizedTime >= 0.86f && this.isFxEnd == true) {
			this.isFxEnd = false;

			// The end-state checks are only reached through the final else, that is, once no
			// pending job matches.
			this.ani.SetBool("trophy_fx_end", true);
		}
		else {
			// Each end clip has its own threshold, 45% for stage_trophy_end and 47% for
			// stage_trophy_end_scale.
			if(current.IsName("stage_trophy_end") == true && current.normalizedTime >= 0.45f) {
				this.EndSFX();
				return;
			}
			else if(current.IsName("stage_trophy_end_scale") == true && current.normalizedTime >= 0.47f) {
				this.EndSFX();
				return;
			}
		}
	}

	public void EndSFX()
	{
		UIPanel panel = ManageScene.m_Instance.m_ParentObject_SFX.transform.GetComponent<UIPanel>();

		//renderQueue조절.
		if(null != panel && panel.renderQueue == UIPanel.RenderQueue.Explicit) {
			// Only a panel in Explicit mode is switched back to Automatic, starting from queue
			// 3000.
			panel.startingRenderQueue = 3000;
			panel.renderQueue = UIPanel.RenderQueue.Automatic;
		}

		//바로 다음으로 이동하면.
		if(ManageScript.MyInformation.isNextSingleStage == true) {
			// The flag is lowered before NextStage so the move happens once.
			ManageScript.MyInformation.isNextSingleStage = false;

			//스테이지 이동.
			MakeStage.instance.NextStage();
		}
		
		this.ani = null;
		Object.DestroyImmediate(gameObject, true);
	}
}
