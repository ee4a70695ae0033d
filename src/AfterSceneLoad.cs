/*
 * Holds lobby actions to run after a scene loads. Callers set the isReserve flags, plus the rank
 * values where needed, on the tower or PVP holder. A later call to that holder's action() runs
 * each flagged step in a fixed order and clears its flag. The steps refresh the rank displays,
 * show one top popup through ManageScript.instance.TopPopUpObject, or update the PVP event view.
 * Only one top popup can be open at a time, so a reserved popup is dropped if another is already
 * showing.
 */
using UnityEngine;

/// <summary>
/// Owns one deferred-action holder for each lobby type; both are created together with the
/// instance.
/// </summary>
public class AfterSceneLoad
{
    public AfterPvpLobbyEnter _afterPvpLobbyEnter = new AfterPvpLobbyEnter();
    public AfterTowerLobbyEnter _afterTowerLobbyEnter = new AfterTowerLobbyEnter();

    public AfterSceneLoad()
    {
    }
}

public class AfterTowerLobbyEnter
{
    public bool isReserve1 = false;
    public bool isReserve2 = false;
    public bool isReserve3 = false;

    /// <summary>
    /// tType and tType2 decide which rank popup isReserve3 shows; rank and total belong to tType,
    /// and rank2 and total2 belong to tType2.
    /// </summary>
    public short tType = 0;
    public short tType2 = 0;
    public int rank = 0;
    public int total = 0;
    public int rank2 = 0;
    public int total2 = 0;

    public void action()
    {
        // Resets the rank on the tower builder and on the ranking popup, and each is touched only
        // if it currently exists.
        if(isReserve1)
        {
            if (null != ManageScene.m_Instance.m_MakeTower)
            {
                ManageScene.m_Instance.m_MakeTower.resetRank();
            }
            if (null != PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.RankingInfo))
            {
                PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.RankingInfo).GetComponent<PopupRankingInfo>().resetRank();
            }
            isReserve1 = false;
        }

        if(isReserve2)
        {
            // The popup is created only when no top popup is open, but the flag is cleared either
            // way, so a blocked popup is never retried. Because this step sets TopPopUpObject, a
            // popup also reserved by isReserve3 in the same call is skipped.
            if (null == ManageScript.instance.TopPopUpObject)
            {
                ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
                TopPopUpSimple pop = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
                pop.setMainString(6280);
                pop.setDescriptionString(9716);
                pop.setOkString(6001);
                pop.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
                pop.showTopPopUp();
            }
            isReserve2 = false;
        }

        if (isReserve3)
        {
            // With tType > 0 the popup shows rank and total followed by 2, and tType2 only picks
            // the callbacks. Example: tType 1, tType2 1, rank 5, total 100, rank2 2, total2 50
            // gives the parameters {5, 100, 2}. It also stores 2 and 50 in MyInformation and
            // routes every button to OnRankTowerOwnerOk on networkMain.Instance.
            if(tType > 0)
            {
                if (null == ManageScript.instance.TopPopUpObject)
                {
                    ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
                    TopPopUpSimple pop = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
                    pop.popupType = MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view_rank;
                    if (tType2 > 0)
                    {
                        // All three buttons name the same method, so any button close goes through
                        // one path.
                        pop.scriptToInvoke = networkMain.Instance;
                        pop.OKmethodToInvoke = "OnRankTowerOwnerOk";
                        pop.OK2methodToInvoke = "OnRankTowerOwnerOk";
                        pop.CancelmethodToInvoke = "OnRankTowerOwnerOk";
                        ManageScript.MyInformation.nRankTowerHigher_rank = rank2;
                        ManageScript.MyInformation.nRankTowerHigher_total = total2;
                    }                        
                    else
                    {
                        pop.scriptToInvoke = ManageScript.instance;
                        pop.OKmethodToInvoke = "OnEmpty";
                        pop.OK2methodToInvoke = "OnEmpty";
                        pop.CancelmethodToInvoke = "OnEmpty";
                    }
                    pop.popup_parameter = new object[] { rank, total, (int)2 };
                    pop.setMainString(6280);
                    pop.setDescriptionString(9722);
                    pop.setOkString(6001);
                    pop.showTopPopUp();
                }                
            }
            else if(tType2 > 0)
            {
                // Only tType2 is set here, so the popup shows rank2 and total2 followed by 3, with
                // OnEmpty callbacks. If both types are zero, nothing is shown, yet the flag below
                // still clears.
                if (null == ManageScript.instance.TopPopUpObject)
                {
                    ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
                    TopPopUpSimple pop = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
                    pop.popupType = MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view_rank;
                    pop.scriptToInvoke = ManageScript.instance;
                    pop.OKmethodToInvoke = "OnEmpty";
                    pop.OK2methodToInvoke = "OnEmpty";
                    pop.CancelmethodToInvoke = "OnEmpty";
                    pop.popup_parameter = new object[] { rank2, total2, (int)3 };
                    pop.setMainString(6280);
                    pop.setDescriptionString(9723);
                    pop.setOkString(6001);
                    pop.showTopPopUp();
                }
            }
            isReserve3 = false;
        }
    }
}

public class AfterPvpLobbyEnter
{
    public bool isReserve1 = false;
    public bool isReserve2 = false;
    public bool isReserve3 = false;
    public bool isReserve4 = false;

    public int rank = 0;
    public int total = 0;

    public void action()
    {
        // Same rank refresh as in the tower lobby, run before any popup step.
        if (isReserve1)
        {
            if (null != ManageScene.m_Instance.m_MakeTower)
            {
                ManageScene.m_Instance.m_MakeTower.resetRank();
            }
            if (null != PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.RankingInfo))
            {
                PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.RankingInfo).GetComponent<PopupRankingInfo>().resetRank();
            }
            isReserve1 = false;
        }

        if (isReserve2)
        {
            if (null == ManageScript.instance.TopPopUpObject)
            {
                ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
                TopPopUpSimple pop = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
                pop.setMainString(6280);
                pop.setDescriptionString(9716);
                pop.setOkString(6001);
                pop.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
                pop.showTopPopUp();
            }
            isReserve2 = false;
        }

        if (isReserve3)
        {
            if (null == ManageScript.instance.TopPopUpObject)
            {
                ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
                TopPopUpSimple pop = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
                pop.popupType = MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view_rank;
                pop.scriptToInvoke = ManageScript.instance;
                pop.OKmethodToInvoke = "OnEmpty";
                pop.OK2methodToInvoke = "OnEmpty";
                pop.CancelmethodToInvoke = "OnEmpty";
                // PVP rank popups pass a trailing 1, while the tower popups pass 2 or 3.
                pop.popup_parameter = new object[] { rank, total, (int)1 };
                pop.setMainString(6280);
                pop.setDescriptionString(9721);
                pop.setOkString(6001);
                pop.showTopPopUp();
            }
            isReserve3 = false;
        }

        if (isReserve4)
        {
            // Refreshes the PVP event display on the multiplayer view, but only when that view
            // exists; otherwise the request is dropped.
            if (null != ManageScene.m_Instance.m_MakeMulti)
            {
                ManageScene.m_Instance.m_MakeMulti.UpdateEventPvp();
            }
            isReserve4 = false;
        }
    }
}
