/*
 * Animates the integer _Size property of this object's UITexture material from nStartValue to
 * nEndValue (fade in) or back (fade out), starting once SetFadeIn or SetFadeOut sets the state.
 * Time is counted in hundredths of a second, so fPlayTime 5 spans 0.05 s. A fade in from 0 to 2
 * reaches 1 at 2.5 units and ends at 5. When a fade out finishes, the next frame destroys the
 * object unless isLoop is set.
 */
using UnityEngine;

public class ManageBlurShader : MonoBehaviour
{
	//0:none(종료),1:fadeIn,2:fadeout
	enum eState
	{
		none = 0,
		fadeIn = 1,
		fadeOut = 2,
		cntMax = 3
	};

	private int 	nStartValue		= 0;
	private int 	nEndValue		= 2;
	/// <summary>
	/// -1 means nothing has been applied yet. It also keeps the idle check below from destroying
	/// the object before the first fade.
	/// </summary>
	private int 	nCurrentValue 	= -1;
	private int 	nPrevValue		= -1;
	private bool 	isLoop			= false;

	private float 	fCurrentTime	= 0f;
	private float 	fStartTime		= 0f;
	private float 	fPlayTime 		= 5f;
	
	eState 			state;

	void Start()
	{
	}

	public void SetFadeIn()
	{
		state = eState.fadeIn;
	}

	public void SetFadeOut()
	{
		state = eState.fadeOut;
	}

	void Update()
	{
		UITexture tex = gameObject.GetComponent<UITexture>();
		
		if(null == tex)
		{
			return;
		}
		if(null == tex.material)
		{
			return;
		}

		fCurrentTime += Time.deltaTime * 100;
		
		switch(state)
		{
		case eState.fadeIn:
		{
			// fStartTime of 0 marks a fade that has not started. It is reset to 0 when a fade
			// ends, so the next fade restarts its clock.
			if(0 == fStartTime)
			{
				fStartTime = fCurrentTime;
			}
			nCurrentValue = (int)(((fCurrentTime - fStartTime) / fPlayTime) * (nEndValue - nStartValue)) + nStartValue;
			nCurrentValue = Mathf.Min(nCurrentValue, nEndValue);
			
			// The material is updated only when the integer step changes, and the object is then
			// switched off and on.
			if(0 > nPrevValue || nPrevValue != nCurrentValue)
			{
				tex.material.SetInt("_Size", nCurrentValue);
				tex.gameObject.SetActive(false);
				tex.gameObject.SetActive(true);
				MyDebug.Log("ManageBlurShader.Update - Value(fadeIn) : " + nCurrentValue);
			}
			nPrevValue = nCurrentValue;
		}
		break;
		case eState.fadeOut:
		{
			if(0 == fStartTime)
			{
				fStartTime = fCurrentTime;
			}
			nCurrentValue = (int)(nEndValue - ((fCurrentTime - fStartTime) / fPlayTime) * (nEndValue - nStartValue));
			nCurrentValue = Mathf.Max(nCurrentValue, nStartValue);
			
			if(0 > nPrevValue || nPrevValue != nCurrentValue)
			{					
				tex.material.SetInt("_Size", nCurrentValue);
				tex.gameObject.SetActive(false);
				tex.gameObject.SetActive(true);
				MyDebug.Log("ManageBlurShader.Update - Value(fadeOut) : " + nCurrentValue);
			}			
			nPrevValue = nCurrentValue;
		}
		break;
		}
		
		if(state == eState.fadeIn &&
		   nCurrentValue == nEndValue)
		{
			fStartTime = 0f;
			state = eState.none;
			MyDebug.Log("ManageBlurShader.Update - fadeIn End");
		}
		else if(state == eState.fadeOut &&
				nCurrentValue == nStartValue)
		{
			fStartTime = 0f;
			state = eState.none;
			MyDebug.Log("ManageBlurShader.Update - fadeOut End");
		}
		else if(isLoop == false &&
				state == eState.none &&
				nCurrentValue == nStartValue)
		{
			Destroy(gameObject);
		}
	}
}
