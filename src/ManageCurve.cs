/*
 * Moves a trail object from its spawn position along a cubic Bézier curve through two random
 * pivots to a fixed point near the top-left of the screen, driven by Animator states. init must be
 * called first. Update then starts moving once the start animation plays and advances the curve
 * each frame. When the curve is done, endTrail switches to the end animation, plays a sound and
 * shows one queued score. The object destroys itself once the end animation is 90% through.
 */
using UnityEngine;

public class ManageCurve : MonoBehaviour
{
	public Vector3 	vecPivotPos1;
	public Vector3 	vecPivotPos2;
	
	public bool 	enable = false;
	public float 	fValue = 0.02f;
	
	protected Animator ani;
	
	private Vector3 	vecStartPos;
	private Vector3 	vecEndPos;
	
	private float 	increaseAmount;
	
	private bool 	isInit = false;
	private bool 	isStop = false;
	private bool 	isScoreEffect;
	
	public void init(int nCount)
	{
		ani = gameObject.GetComponentInChildren<Animator>();
		
		if (null != ani)
		{
			ani.Play("del");
		}
		else
		{
			MyDebug.Log("ManageCurve() - animator is null");
		}
		
		vecStartPos = gameObject.transform.localPosition;

		// Larger counts give a bigger trail: 10 or more scales by 3.5 and 5 to 9 by 2, while z is
		// always set to 1.
		if (nCount >= 10)
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * 3.5f, gameObject.transform.localScale.y * 3.5f, 1);
		}
		else if (nCount >= 5)
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * 2f, gameObject.transform.localScale.y * 2f, 1);
		}
		else
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * 1f, gameObject.transform.localScale.y * 1f, 1);
		}

		float x, x2, y, y1;
		
		y1 = 0.0f;
		
		// Each pivot axis is drawn in 0.01 steps. When the first pivot falls in the left or upper
		// half, the second is limited to below 0.5 on that axis.
		x = ManageScript.MersenneTwister.Next(0, 100) / 100f;
		
		if (x < 0.5f)
		{
			x2 = ManageScript.MersenneTwister.Next(0, 50) / 100f;
		}
		else
		{
			x2 = ManageScript.MersenneTwister.Next(0, 100) / 100f;
		}
		
		y = ManageScript.MersenneTwister.Next(0, 100) / 100f;
		
		if (y < 0.5f)
		{
			y1 = ManageScript.MersenneTwister.Next(0, 50) / 100f;
		}
		else
		{
			y1 = ManageScript.MersenneTwister.Next(0, 100) / 100f;
		}
		
		// Screen fractions map to centre-origin coordinates with y up: x = W * x - W / 2 and y = H
		// / 2 - H * y. The end point at 0.15 on each axis lies near the top-left corner.
		vecPivotPos1 = new Vector3((MyScreen.width * x) - (MyScreen.width / 2.0f), (MyScreen.height * -y) + (MyScreen.height / 2.0f), 0);
		vecPivotPos2 = new Vector3((MyScreen.width * x2) - (MyScreen.width / 2.0f), (MyScreen.height * -y1) + (MyScreen.height / 2.0f), 0);
		vecEndPos = new Vector3((MyScreen.width * 0.15f) - (MyScreen.width / 2.0f), (MyScreen.height * -0.15f) + (MyScreen.height / 2.0f), 0);
		
		isInit = true;
	}
	
	public void setTrailState(bool isShow)
	{
		if (isShow)
		{
			isStop = false;
			gameObject.SetActive(true);
			startTrail();
		}
		else
		{
			isStop = true;
			gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if (isStop)
		{
			return;
		}
	
		if (null == ani)
		{
			return;
		}
		
		if (!isInit)
		{
			return;
		}
		
		AnimatorStateInfo aniState = ani.GetCurrentAnimatorStateInfo(0);
		
		if (aniState.IsName("ani_pz_trail_start"))
		{
			enable = true;
		}
		
		// Once the end animation is past 90%, the object is removed and no further movement
		// happens.
		if (aniState.IsName("ani_pz_trail_end") && aniState.normalizedTime > 0.9f)
		{
			endSfx();
		}
		else if (enable)
		{
			// Vector3.Lerp clamps t, so once increaseAmount passes 1 the object stays at the end
			// point while endTrail waits for the ing state.
			if (increaseAmount <= 1.0f)
			{
				setCurve(vecStartPos, vecPivotPos1, vecPivotPos2, vecEndPos, fValue);
			}
			else
			{
				endTrail();
			}
		}
	}
	public void setCurve(Vector3 startPos, Vector3 pos1, Vector3 pos2, Vector3 endPos, float value)
	{
		if (!isInit)
		{
			return;
		}
		
		// increaseAmount grows by value both before and after sampling, so each call advances 2 *
		// fValue. With 0.02, the curve finishes in about 25 frames.
		increaseAmount += value;
		
		// De Casteljau: three lerps, then two, then one, give the cubic Bézier point at t.
		Vector3 a = Vector3.Lerp(startPos, pos1, increaseAmount);
		Vector3 b = Vector3.Lerp(pos1, pos2, increaseAmount);
		Vector3 c = Vector3.Lerp(pos2, endPos, increaseAmount);
		Vector3 d = Vector3.Lerp(a, b, increaseAmount);
		Vector3 e = Vector3.Lerp(b, c, increaseAmount);
		
		gameObject.transform.localPosition = Vector3.Lerp(d, e, increaseAmount);
		
		increaseAmount += value;
	}
	
	public void startTrail()
	{
		if (!isInit)
		{
			return;
		}
		
		// The trail starts only from the del state played in init; any other state is left
		// unchanged.
		if (ani.GetCurrentAnimatorStateInfo(0).IsName("del"))
		{
			ani.SetBool("del", false);
			ani.SetBool("pz_trail_start", true);
		}
	}
	void endTrail()
	{
		if (!isInit)
		{
			return;
		}
		
		AnimatorStateInfo aniState = ani.GetCurrentAnimatorStateInfo(0);
		
		if (aniState.IsName("ani_pz_trail_ing"))
		{
			ani.SetBool("pz_trail_start", false);
			ani.SetBool("pz_trail_end", true);
			
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___puzzle_projectile_01);
			
			if (null == ManageScript.MyInformation || null == ManageScene.m_Instance.m_MakeGame)
			{
				return;
			}

			// isScoreEffect makes sure only one score leaves the queue per trail, even though
			// endTrail runs every frame until the animation leaves the ing state.
			if (!isScoreEffect)
			{	
				int score = ManageScript.MyInformation.m_QueueScore.Dequeue();
				ManageScene.m_Instance.m_MakeGame.MakeTrailScoreLabel(score);
				isScoreEffect = true;
			}
		}
	}
	void endSfx()
	{
		// Clearing ani makes any further Update return early.
		ani = null;
		
		DestroyImmediate(gameObject, true);
	}
}
