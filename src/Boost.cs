/*
 * Shows a hold-to-view panel with the active event boosts of one boost group. OnPress shows
 * _boostDesc while the widget is held and hides it on release. On each show, setBoostGroup writes
 * the event period, collects the boosts of _boostGroup whose value is above zero, and fills up to
 * three rows through setTitle and setVal. Values are read again from the shared event boost data
 * on every press, so the panel shows any change since the last press. forceClose hides the panel
 * the same way a release does.
 */
using System.Collections.Generic;
using UnityEngine;

class Boost : MonoBehaviour
{
    /// <summary>
    /// Must hold a "day" label and rows "desc0" to "desc2", each with a child "add0" to "add2".
    /// While this is null, presses are ignored.
    /// </summary>
    public GameObject _boostDesc = null;
    /// <summary>
    /// Size matches no case in setBoostGroup, so a component left at this default shows the dates
    /// with every row hidden.
    /// </summary>
    public EventBoost.BoostGroup _boostGroup = EventBoost.BoostGroup.Size;

    void OnPress(bool isPressed)
    {
        if (null == _boostDesc)
            return;

        if (isPressed)
        {
            _boostDesc.gameObject.SetActive(true);
            setBoostGroup();
        }
        else
        {
            _boostDesc.gameObject.SetActive(false);
        }
    }

    void setBoostGroup()
    {
        UILabel _text = _boostDesc.transform.Find("day").GetComponent<UILabel>();
        setDay(_text);

        List<EventBoost.BoostType> listBoost = new List<EventBoost.BoostType>();

        switch (_boostGroup)
        {
            // A boost is listed only when its event value is above zero, and the order of these
            // Add calls sets the row order.
            case EventBoost.BoostGroup.Exp :
                {
                    if (ManageScript.MyInformation._eventManager._eventBoost._questClearExpUp > 0)
                        listBoost.Add(EventBoost.BoostType.QuestClearExpUp);
                    if (ManageScript.MyInformation._eventManager._eventBoost._towerClearExpUp > 0)
                        listBoost.Add(EventBoost.BoostType.TowerClearExp);
                }
                break;
            case EventBoost.BoostGroup.Gold :
                {
                    if (ManageScript.MyInformation._eventManager._eventBoost._questClearGoldUp > 0)
                        listBoost.Add(EventBoost.BoostType.QuestClearGoldUp);
                    if (ManageScript.MyInformation._eventManager._eventBoost._towerClearGoldUp > 0)
                        listBoost.Add(EventBoost.BoostType.TowerClearGoldUp);
                    if (ManageScript.MyInformation._eventManager._eventBoost._characterSellGoldUp > 0)
                        listBoost.Add(EventBoost.BoostType.CharacterSellGoldUp);
                }
                break;
            // This group can collect up to five boosts, but only the first three get a row.
            case EventBoost.BoostGroup.Upgrade :
                {
                    if (ManageScript.MyInformation._eventManager._eventBoost._characterEnchantUp > 0)
                        listBoost.Add(EventBoost.BoostType.CharacterEnchantUp);
                    if (ManageScript.MyInformation._eventManager._eventBoost._characterMaxLevelUpRatioAdd > 0)
                        listBoost.Add(EventBoost.BoostType.CharacterMaxLevelUpRatioAdd);
                    if (ManageScript.MyInformation._eventManager._eventBoost._characterSkillLevelUpRatioAdd > 0)
                        listBoost.Add(EventBoost.BoostType.CharacterSkillLevelUpRatioAdd);
                    if (ManageScript.MyInformation._eventManager._eventBoost._characterMaxLevelUpRatioMul > 0)
                        listBoost.Add(EventBoost.BoostType.CharacterMaxLevelUpRatioMul);
                    if (ManageScript.MyInformation._eventManager._eventBoost._characterSkillLevelUpRatioMul > 0)
                        listBoost.Add(EventBoost.BoostType.CharacterSkillLevelUpRatioMul);
                }
                break;
            // Drop and Gacha add nothing, so their panels show only the event period.
            case EventBoost.BoostGroup.Drop :
                {
                }
                break;
            case EventBoost.BoostGroup.Gacha :
                {
                }
                break;
        }
        
        // Rows past the number of collected boosts are hidden rather than cleared, so their old
        // text stays but is not visible.
        for (int i = 0; i < 3; i++)
        {
            // Find returns null for a missing child, and GetComponent on it then throws, so the
            // panel must contain all three rows and their "add" children.
            UILabel desc = _boostDesc.transform.Find("desc" + i).GetComponent<UILabel>();
            UILabel add = _boostDesc.transform.Find("desc" + i).Find("add" + i).GetComponent<UILabel>();
            if (i < listBoost.Count)
            {
                desc.gameObject.SetActive(true);
                add.gameObject.SetActive(true);

                setTitle(listBoost[i], desc);
                setVal(listBoost[i], add);
            }
            else
            {
                desc.gameObject.SetActive(false);
                add.gameObject.SetActive(false);
            }
        }
    }

    void setDay(UILabel label)
    {
        // Template 9310 receives eight arguments in this order: the start month, day, hour and
        // minute, then the same four fields of the end time.
        ManageScript.setLabelfromTable(9310, label,
            string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9310].getString(),
                ManageScript.MyInformation._eventManager._eventBoost._startTime.Month,
                ManageScript.MyInformation._eventManager._eventBoost._startTime.Day,
                ManageScript.MyInformation._eventManager._eventBoost._startTime.Hour,
                ManageScript.MyInformation._eventManager._eventBoost._startTime.Minute,
                ManageScript.MyInformation._eventManager._eventBoost._endTime.Month,
                ManageScript.MyInformation._eventManager._eventBoost._endTime.Day,
                ManageScript.MyInformation._eventManager._eventBoost._endTime.Hour,
                ManageScript.MyInformation._eventManager._eventBoost._endTime.Minute
            ));
    }

    void setTitle(EventBoost.BoostType type, UILabel label)
    {
        int nLangIndex = 0;

        // A type not listed below leaves index 0, which is still looked up in the language table.
        switch (type)
        {
            case EventBoost.BoostType.QuestClearExpUp: nLangIndex = 9311; break;
            case EventBoost.BoostType.QuestClearGoldUp: nLangIndex = 9313; break;
            case EventBoost.BoostType.TowerClearExp: nLangIndex = 9312; break;
            case EventBoost.BoostType.TowerClearGoldUp: nLangIndex = 9314; break;
            case EventBoost.BoostType.CharacterSellGoldUp: nLangIndex = 9315; break;
            case EventBoost.BoostType.CharacterEnchantUp: nLangIndex = 9316; break;
            // The Add and Mul variants share titles 9317 and 9318, so in the panel both kinds show
            // the same title text.
            case EventBoost.BoostType.CharacterMaxLevelUpRatioAdd: nLangIndex = 9317; break;
            case EventBoost.BoostType.CharacterSkillLevelUpRatioAdd: nLangIndex = 9318; break;
            case EventBoost.BoostType.CharacterMaxLevelUpRatioMul: nLangIndex = 9317; break;
            case EventBoost.BoostType.CharacterSkillLevelUpRatioMul: nLangIndex = 9318; break;
        }
        
        ManageScript.setLabelfromTable(nLangIndex, label,
            ManageScript.MyInformation.design.m_dicDesignLanguage[nLangIndex].getString()
            );
    }

    void setVal(EventBoost.BoostType type, UILabel label)
    {
        int val = 0;
        int lang = 0;

        // Each text id here is the matching title id plus 20, and 9337 and 9338 are shared by the
        // Add and Mul variants in the same way.
        switch (type)
        {
            case EventBoost.BoostType.QuestClearExpUp:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._questClearExpUp;
                    lang = 9331;
                }
                break;
            case EventBoost.BoostType.QuestClearGoldUp:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._questClearGoldUp;
                    lang = 9333;
                }
                break;
            case EventBoost.BoostType.TowerClearExp:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._towerClearExpUp;
                    lang = 9332;
                }
                break;
            case EventBoost.BoostType.TowerClearGoldUp:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._towerClearGoldUp;
                    lang = 9334;
                }
                break;
            case EventBoost.BoostType.CharacterSellGoldUp:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._characterSellGoldUp;
                    lang = 9335;
                }
                break;
            case EventBoost.BoostType.CharacterEnchantUp:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._characterEnchantUp;
                    lang = 9336;
                }
                break;
            case EventBoost.BoostType.CharacterMaxLevelUpRatioAdd:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._characterMaxLevelUpRatioAdd;
                    lang = 9337;
                }
                break;
            case EventBoost.BoostType.CharacterSkillLevelUpRatioAdd:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._characterSkillLevelUpRatioAdd;
                    lang = 9338;
                }
                break;
            case EventBoost.BoostType.CharacterMaxLevelUpRatioMul:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._characterMaxLevelUpRatioMul;
                    lang = 9337;
                }
                break;
            case EventBoost.BoostType.CharacterSkillLevelUpRatioMul:
                {
                    val = ManageScript.MyInformation._eventManager._eventBoost._characterSkillLevelUpRatioMul;
                    lang = 9338;
                }
                break;
        }

        // The stored value is divided by 100 before formatting: 150 becomes "1.5" and 25 becomes
        // "0.25". float.ToString uses the current culture, so the decimal mark can differ from
        // device to device.
        ManageScript.setLabelfromTable(lang, label,
            string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[lang].getString(), ((float)val / 100.0f).ToString()));
    }

    /// <summary>
    /// Hides the panel through the same path as a release, and does nothing while _boostDesc is
    /// null.
    /// </summary>
    void forceClose()
    {
        OnPress(false);
    }
}
