/*
 * Fills one friend-list row from a FriendInfo and handles its buttons. InitItem sets the portrait,
 * name, PVP rank, level and a relative logout time, then registers OnBtnClick for the row's
 * buttons. OnBtnClick chooses an action by the pressed button's GameObject name. Requests, accepts
 * and rejects are sent at once, while PVP and delete ask for confirmation first. The replies go to
 * callBackPVP and callBackDelete, which act only when "Yes" was pressed and close the box in every
 * case.
 */
using UnityEngine;

public class FriendItem : MonoBehaviour
{
    /// <summary>
    /// Set by InitItem and read by every button handler, so InitItem must run before any button is
    /// pressed.
    /// </summary>
    private FriendInfo _friendInfo = null;

    void Update()
    {
    }

    public void InitItem(MakeFriend.FriendTab tab, FriendInfo friendInfo)
    {
        _friendInfo = friendInfo;

        UISprite character = transform.FindChild("Character").GetComponent<UISprite>();
        character.spriteName = "i" + friendInfo._characterID;

        UILabel _text = transform.FindChild("Name").GetComponent<UILabel>();
        ManageScript.setLabelfromTable(11414, _text, friendInfo._userName);

        _text = transform.FindChild("PvpGrade").GetComponent<UILabel>();
        // The stored grade is cast to the Rank enum and printed by its member name, not its
        // number.
        ManageScript.setLabelfromTable(11434, _text,
            string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11434].getString(), ((designData.stDesignBattle.Rank)friendInfo._pvpGrade).ToString()));

        _text = transform.FindChild("Level").GetComponent<UILabel>();
        ManageScript.setLabelfromTable(11409, _text,
            string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11409].getString(), friendInfo._level));

        _text = transform.FindChild("Time").GetComponent<UILabel>();

        //로그아웃시간 표시설정
        System.DateTime logoutTime = new System.DateTime(1970, 1, 1);
        // _logoutTime is read as milliseconds after 1970, with nine hours added, and then compared
        // with the device's local clock.
        logoutTime = logoutTime.AddHours(9);
        logoutTime = logoutTime.AddMilliseconds(friendInfo._logoutTime);

        System.DateTime nowTime = System.DateTime.Now;
        System.TimeSpan ts = nowTime - logoutTime;
        int diffTime = (int)ts.TotalSeconds;

        // Thresholds are in seconds. Under one hour uses text 11413 with no number. Under a day
        // shows whole hours, so 7200 gives 2. Under 30 days (2,592,000) shows whole days, so
        // 190000 gives 2. Anything longer uses 11410. A logout time ahead of the clock gives a
        // negative difference and lands in the first branch.
        if (diffTime < 3600)
        {
            ManageScript.setLabelfromTable(11413, _text);
        }
        else if (diffTime < 86400)
        {
            ManageScript.setLabelfromTable(11412, _text,
                string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11412].getString(), diffTime / 3600));
        }
        else if (diffTime < 60 * 60 * 24 * 30)
        {
            ManageScript.setLabelfromTable(11411, _text,
                string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11411].getString(), diffTime / 86400));
        }
        else
        {
            ManageScript.setLabelfromTable(11410, _text);
        }
        
        ManageScript.MyInformation.setEventButton(gameObject, "OnBtnClick", this);
    }

    void OnBtnClick(UIButton btn)
    {
        if (btn.gameObject.name.Equals("GiftAP"))
        {
        }
        else if (btn.gameObject.name.Equals("PVP"))
        {
            string message = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9433].getString(), _friendInfo._userName);
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 9433, message, callBackPVP);
        }
        else if (btn.gameObject.name.Equals("Delete"))
        {
            string message = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9435].getString(), _friendInfo._userName);
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 9435, message, callBackDelete);
        }
        else if (btn.gameObject.name.Equals("SendFriendRequest"))
        {
            // When the friend list is already at friendMax, message 9438 is shown and nothing is
            // sent.
            if (ManageScript.MyInformation.m_dicFriendInfo.Count >= ManageScript.MyInformation.friendMax)
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9438);
                return;
            }

            networkMain.Instance.net.SendFriendRequest(_friendInfo._id);
        }
        else if (btn.gameObject.name.Equals("Accept"))
        {
            if (ManageScript.MyInformation.m_dicFriendInfo.Count >= ManageScript.MyInformation.friendMax)
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9438);
                return;
            }

            networkMain.Instance.net.SendFriendAccept(_friendInfo._id);
        }
        else if (btn.gameObject.name.Equals("Reject"))
        {
            // Reject sends the same block request as a confirmed delete.
            networkMain.Instance.net.SendFriendBlock(_friendInfo._id);
        }
    }

    public void callBackPVP(GameObject obj, UIButton btn)
    {
        if (btn.name.Equals("Yes"))
        {
            // When STANDALONE_FLAG is "1", the match request goes over the main connection. Any
            // other value uses the separate PVP connection.
            if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
            {
                networkMain.Instance.net.SendPvpMatchFriend(_friendInfo._id, ManageScript.MyInformation.partyID);
            }
            else
            {
                networkMain.Instance.pvp_net.SendPvpMatchFriend(_friendInfo._id, ManageScript.MyInformation.partyID);
            }
        }
        MsgBox.Instance.Close(obj);
    }

    public void callBackDelete(GameObject obj, UIButton btn)
    {
        if (btn.name.Equals("Yes"))
        {
            networkMain.Instance.net.SendFriendBlock(_friendInfo._id);
        }
        MsgBox.Instance.Close(obj);
    }
}
