/*
 * Keeps the home and gacha banner lists in the shared player information filled with downloaded
 * textures. When the timer passes 600 seconds, Update calls DownLoadBanner. DownLoadBanner
 * advances _bannerType one step, filters listBannerRenewal into _tempList and starts
 * GetBannerDownLoad. GetBannerDownLoad fetches each texture in turn, copies the entries into the
 * matching list, tells the open screen, and calls DownLoadBanner again, so one cycle runs Home,
 * Gacha, then Max, which ends it. GetBannerInfo fills _tempList from an XML listing and then runs
 * the same download step.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BannerDownLoad : MonoBehaviour
{
    public enum BANNER_TYPE
    {
        None = 0,
        Home,
        Gacha,
        Max
    };

    /// <summary>
    /// Stays true for a whole Home-then-Gacha cycle, which stops Update from starting a second,
    /// overlapping cycle.
    /// </summary>
    bool _isDownLoad = false;
    BANNER_TYPE _bannerType = BANNER_TYPE.None;

    /// <summary>
    /// Starts at 600, so the first Update already passes the threshold and downloads at once
    /// instead of after ten minutes.
    /// </summary>
    float _updateTime = 600f;

    public List<designData.BannerInfo> _tempList = new List<designData.BannerInfo>();

    void Update()
    {
        if (_isDownLoad)
            return;

        _updateTime += Time.deltaTime;
        if (_updateTime > 600f)
        {
            DownLoadBanner();
        }
    }

    public void DownLoadBanner()
    {
        // These early returns leave the timer above 600, so Update retries on every frame until
        // the information exists and has entries.
        if (null == ManageScript.MyInformation)
            return;

        if (ManageScript.MyInformation.listBannerRenewal.Count < 1)
            return;

        _updateTime = 0;

        _isDownLoad = true;
        _tempList.Clear();

        // Steps from None to Home to Gacha to Max, and each finished download calls back here for
        // the next step.
        _bannerType++;

        // The timer was already reset above, so the next cycle starts 600 seconds after this
        // point.
        if (_bannerType == BANNER_TYPE.Max)
        {
            _bannerType = BANNER_TYPE.None;
            _isDownLoad = false;
            return;
        }

        if (_bannerType == BANNER_TYPE.Home)
        {
            foreach (designData.BannerInfo data in ManageScript.MyInformation.listBannerRenewal)
            {
                if (data._type == 1)
                {
                    _tempList.Add(data);
                }
            }
        }
        else if (_bannerType == BANNER_TYPE.Gacha)
        {
            foreach (designData.BannerInfo data in ManageScript.MyInformation.listBannerRenewal)
            {
                if (data._type == 2)
                {
                    _tempList.Add(data);
                }
            }
        }
        
        if (ManageScript.MyInformation.listBannerRenewal.Count > 0)
        {
            StartCoroutine(GetBannerDownLoad());
        }
    }

    IEnumerator GetBannerInfo(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            MyDebug.Log("Get GetBannerInfo Error " + www.error);
            yield break;
        }
        
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(www.text);

        XmlNode rootNode = doc.SelectSingleNode("/Root");
        XmlNodeList langNodeList = rootNode.ChildNodes;

        // Replaces the filtered entries with the XML ones, which carry only URL and Action.
        _tempList.Clear();

        foreach (XmlNode node in langNodeList)
        {
            designData.BannerInfo Temp = new designData.BannerInfo();
            Temp._url = SolsaVan.TkXml.GetAttrVal_S(node, "URL", string.Empty);
            Temp._action = SolsaVan.TkXml.GetAttrVal_S(node, "Action", string.Empty);

            _tempList.Add(Temp);
        }

        StartCoroutine(GetBannerDownLoad());
    }

    IEnumerator GetBannerDownLoad()
    {
        // An empty list only waits one frame, and then the target list below is cleared, so a
        // category with no banners ends up empty.
        if (_tempList.Count == 0)
        {
            yield return null;
        }

        foreach (designData.BannerInfo data in _tempList)
        {
            WWW www = new WWW(data._url);
            yield return www;

            // A failed image is logged and skipped but stays in the list with whatever _texture it
            // already had.
            if (www.error != null)
            {
                MyDebug.Log("Get BannerDownLoad Error " + www.error);
                continue;
            }

            data._texture = www.texture;
        }

        if (_bannerType == BANNER_TYPE.Home)
        {
            // The shared list receives the same BannerInfo objects, so the later _tempList.Clear()
            // in DownLoadBanner does not empty it.
            ManageScript.MyInformation._homeBannerList.Clear();
            foreach (designData.BannerInfo data in _tempList)
            {
                ManageScript.MyInformation._homeBannerList.Add(data);
            }

            if (ManageScene.m_Instance.m_MakeHome != null)
            {
                ManageScene.m_Instance.m_MakeHome.UpdateBanner();
            }
        }
        else if (_bannerType == BANNER_TYPE.Gacha)
        {
            ManageScript.MyInformation._gachaBannerList.Clear();
            foreach (designData.BannerInfo data in _tempList)
            {
                ManageScript.MyInformation._gachaBannerList.Add(data);
            }

            if (ManageScene.m_Instance.m_MakeGacha != null)
            {
                ManageScene.m_Instance.m_MakeGacha.UpdateBanner();
            }
        }
        
        DownLoadBanner();
    }
}
