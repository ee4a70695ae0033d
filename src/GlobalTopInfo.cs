/*
 * Shows the top bar with medal, gold and stamina, and regenerates stamina locally from elapsed
 * time every frame. InitTopInfo instantiates the prefab and caches the labels that UpdateInfo and
 * UpdateStamina write to. UpdateStamina also moves forward the shared last-update time and stamina
 * count held in the user information. Medal and stamina taps open the matching shop unless a
 * tutorial is running.
 */
using UnityEngine;
using System;

public class GlobalTopInfo : MonoBehaviour
{
	private GameObject		_topInfoObj	= null;
	private UILabel			_medalLabel;
	private UILabel 		_goldLabel;
	private UILabel			_staminaLabel;
	private UILabel			_staminaTimeLabel;

	/// <summary>
	/// Stamina is recomputed every frame, so the countdown label ticks without any server call.
	/// </summary>
	private void Update ()
	{
		UpdateStamina ();
	}

	public void InitTopInfo()
	{
		GameObject prefabObj		= AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_GlobalTopInfo") as GameObject;
		_topInfoObj					= FixedRoot.AddChild(prefabObj);
		_topInfoObj.name			= "GlobalTopInfo";

		_medalLabel					= _topInfoObj.transform.FindChild("Medal").FindChild("Count").GetComponent <UILabel>();
		_goldLabel					= _topInfoObj.transform.FindChild("Gold").FindChild("Count").GetComponent <UILabel>();
		_staminaLabel				= _topInfoObj.transform.FindChild("Stamina").FindChild("Count").GetComponent <UILabel>();
		_staminaTimeLabel			= _topInfoObj.transform.FindChild("Stamina").FindChild("Time").GetComponent <UILabel>();

		ManageScript.MyInformation.setEventButton(_topInfoObj, "OnBtnClick", this);
	}

	public void UpdateInfo()
	{
		// Each amount is formatted with the template text stored under the same language ID that
		// is passed to setLabelfromTable.
		ManageScript.setLabelfromTable (6309, _medalLabel, string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage[6309].getString(), ManageScript.MyInformation.cash));
		ManageScript.setLabelfromTable (6310, _goldLabel, string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage[6310].getString(), ManageScript.MyInformation.money));
	}

	/// <summary>
	/// Whole intervals elapsed since apSingleLastUpdate become stamina points. The last-update time
	/// moves forward by exactly those intervals, and the leftover seconds drive the countdown. For
	/// example, with an interval of 300 s and 700 s elapsed, 2 points are added, the time moves
	/// forward 600 s, 100 s remain and the label shows 03:20.
	/// </summary>
	public void UpdateStamina()
	{
		if (ManageScript.MyInformation == null)
		{
			// The label templates live in the user information, so nothing can be shown until it has loaded.
			return;
		}
		else if (ManageScript.MyInformation.isGetLastUpdate)
		{
			DateTime curTime			= DateTime.Now;
			
			TimeSpan diff				= curTime - ManageScript.MyInformation.apSingleLastUpdate;
			int curPassTime				= (int)diff.TotalSeconds;

			int remainStamina			= curPassTime / ((int)ManageScript.MyInformation.apInterval / 1000);
			// Clamped at zero, so a last-update time in the future adds nothing.
			remainStamina				= Mathf.Max (remainStamina, 0);
			if (0 < remainStamina)
			{
				// The time moves forward even when stamina is already at max, so time spent full
				// is not banked.
				ManageScript.MyInformation.apSingleLastUpdate		= ManageScript.MyInformation.apSingleLastUpdate.AddSeconds (((int)ManageScript.MyInformation.apInterval / 1000) * remainStamina);

				if (ManageScript.MyInformation.apMax > ManageScript.MyInformation.apSingle)
				{
					ManageScript.MyInformation.apSingle			+= remainStamina;
					// Capped at apMax, so regeneration never goes past the maximum.
					ManageScript.MyInformation.apSingle 		= Mathf.Min (ManageScript.MyInformation.apSingle, (int)ManageScript.MyInformation.apMax);
				}
			}

			curPassTime				-= remainStamina * ((int)ManageScript.MyInformation.apInterval / 1000);
			// Below max, the countdown to the next point is shown; at max, the time label shows
			// "Max" instead.
			if (ManageScript.MyInformation.apMax > ManageScript.MyInformation.apSingle)
			{
				_staminaLabel.text		= string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage[6311].getString(), ManageScript.MyInformation.apSingle, ManageScript.MyInformation.apMax);
				_staminaTimeLabel.text	= string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage[6691].getString(), string.Format ("{0:00}:{1:00}", ((int)ManageScript.MyInformation.apInterval / 1000 - curPassTime) / 60, ((int)ManageScript.MyInformation.apInterval / 1000 - curPassTime) % 60 ));
			}
			else
			{
				_staminaLabel.text		= string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage[6311].getString(), ManageScript.MyInformation.apSingle, ManageScript.MyInformation.apMax);
				_staminaTimeLabel.text	= string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage[6691].getString(), "Max");
			}
		}
	}
	
	public void ShowTopInfo(bool isShow)
	{
		// Any existing sequence is removed and a new one added, so each call starts its animation
		// afresh.
		AnimationSequence animSequence = _topInfoObj.GetComponent <AnimationSequence>();
		if (null != animSequence)
			Destroy (animSequence);
		
		animSequence = _topInfoObj.AddComponent <AnimationSequence>();
		animSequence.PlaySequence( (isShow) ? "GlobalTopInfo_Show" : "GlobalTopInfo_HIde", new EventDelegate.Callback(EndShow));
	}

	private void EndShow()
	{
	}

	public void HideTopInfoImmediate()
	{
		// Moves the bar straight to local position (0, 100, 0), with no animation.
		_topInfoObj.transform.localPosition	= new Vector3 (0, 100, 0);
	}
	
	public void ShowAll()
	{
		_topInfoObj.SetActive(true);
	}
	
	public void HideAll()
	{
		_topInfoObj.SetActive(false);
	}
	
	public void ChangeDepth(int depth)
	{
		UIPanel panel = _topInfoObj.GetComponent <UIPanel>();
		panel.depth = depth;
	}
	
	private void OnBtnClick(UIButton btn)
	{
		// Top bar buttons are ignored while any tutorial is active.
		if (Tutorial._tutorial != null)
			return;
		
		if (btn.gameObject.name.Equals("Medal"))
		{
			GameObject NewPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
			PopupShop popup = NewPopup.AddComponent<PopupShop>();
			
			popup.InitPopup(PopupShop.eShopType.shop_medal);
		}
		else if (btn.gameObject.name.Equals("Gold"))
		{

		}
		else if (btn.gameObject.name.Equals("Stamina"))
		{
			GameObject NewPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
			PopupShop popup = NewPopup.AddComponent<PopupShop>();
			
			popup.InitPopup(PopupShop.eShopType.shop_ap);
		}
	}
}
