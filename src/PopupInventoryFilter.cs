/*
 * Edits a character-inventory filter inside a popup. The filter holds grade flags and attribute
 * flags, and slot 0 of each array serves as an "all" flag. InitPopup copies the caller's flags
 * into a private working filter. Each button press goes through PopupMessage, which toggles one
 * flag or a whole group, recomputes both "all" flags and redraws every button through
 * changeResources. Only the "ok" button passes the working filter to MakeCharacter.setFilter;
 * "close" and "cancle" drop the edits.
 */
using UnityEngine;


public class PopupInventoryFilter : MonoBehaviour
{
    /// <summary>
    /// Working filter that every button edits. InitPopup fills it element by element rather than
    /// taking the caller's object, so presses made before a cancel never reach the caller's arrays.
    /// </summary>
    private MakeCharacter.filter m_filter = new MakeCharacter.filter();

    /// <summary>
    /// Registers PopupMessage as the button handler for this popup object, so presses on its
    /// buttons are routed there.
    /// </summary>
    private void Awake()
    {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
    }

    public void InitPopup(MakeCharacter.filter _filter )
    {
        // Starts at grade.all and stops before grade.max, so the "all" slot is copied as well as
        // each single grade. The attribute loop below works the same way.
        for (MakeCharacter.filter.grade i = MakeCharacter.filter.grade.all ; i < MakeCharacter.filter.grade.max ; i++ )
        {
            m_filter.m_filterGrade[(int)i] = _filter.m_filterGrade[(int)i];
        }

        for( MakeCharacter.filter.attr i = MakeCharacter.filter.attr.all ; i < MakeCharacter.filter.attr.max ; i++ )
        {
            m_filter.m_filterattr[(int)i] = _filter.m_filterattr [(int)i];
        }
       
        // Redraws right away so the buttons show the copied flags instead of the prefab's
        // defaults.
        changeResources();
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        // The toggle sound plays for every button name, including names that match no branch.
        ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01 );
        if (btn.gameObject.name.Equals("close") || btn.gameObject.name.Equals("cancle"))
        {
            Close();
        }
        else if (btn.gameObject.name.Equals("ok"))
        {
            Close(true);
        }
       else if (btn.gameObject.name.Equals("init") )
        {
            initFilterData();
        }
        else if (btn.gameObject.name.Equals("grade_all"))
        {
            // Flips the "all" flag, then copies its new value into every grade slot. For example,
            // pressing it while all five grades are on turns each grade off.
            m_filter.m_filterGrade[0] = !m_filter.m_filterGrade[0];
            for (MakeCharacter.filter.grade i = MakeCharacter.filter.grade.all ; i < MakeCharacter.filter.grade.max ; i ++ )
            {
                m_filter.m_filterGrade[(int)i]= m_filter.m_filterGrade[0];
            }
        }
        else if (btn.gameObject.name.Equals("grade_1"))
        {
            // Toggles one grade only. The grade "all" flag is corrected after the if-chain.
            m_filter.m_filterGrade[1] = !m_filter.m_filterGrade[1];

        }
        else if (btn.gameObject.name.Equals("grade_2"))
        {
            m_filter.m_filterGrade[2] = !m_filter.m_filterGrade[2];

        }
        else if (btn.gameObject.name.Equals("grade_3"))
        {
            m_filter.m_filterGrade[3] = !m_filter.m_filterGrade[3];

        }
        else if (btn.gameObject.name.Equals("grade_4"))
        {
            m_filter.m_filterGrade[4] = !m_filter.m_filterGrade[4];

        }
        else if (btn.gameObject.name.Equals("grade_5"))
        {
            m_filter.m_filterGrade[5] = !m_filter.m_filterGrade[5];

        }
        else if (btn.gameObject.name.Equals("attr_all"))
        {
            m_filter.m_filterattr[0] = !m_filter.m_filterattr[0];
            for (MakeCharacter.filter.attr i = MakeCharacter.filter.attr.all; i < MakeCharacter.filter.attr.max; i++)
            {
                m_filter.m_filterattr[(int)i] = m_filter.m_filterattr[0];
            }
        }
        else if (btn.gameObject.name.Equals("attr_1"))
        {
            m_filter.m_filterattr[1] = !m_filter.m_filterattr[1];
        }
        else if (btn.gameObject.name.Equals("attr_2"))
        {
            m_filter.m_filterattr[2] = !m_filter.m_filterattr[2];
        }
        else if (btn.gameObject.name.Equals("attr_3"))
        {
            m_filter.m_filterattr[3] = !m_filter.m_filterattr[3];
        }
        else if (btn.gameObject.name.Equals("attr_4"))
        {
            m_filter.m_filterattr[4] = !m_filter.m_filterattr[4];
        }

        // Runs after every branch, the close and ok branches included. Grade "all" is set only
        // when every slot from grade.normal up to grade.max is on. For example, grades 1 to 4 on
        // and 5 off gives false; turning 5 on then gives true.
        bool allSelected = true;
        for (MakeCharacter.filter.grade i = MakeCharacter.filter.grade.normal; i < MakeCharacter.filter.grade.max; i++)
        {
            if (!m_filter.m_filterGrade[(int)i])
                allSelected = false;
        }
        if (allSelected)
            m_filter.m_filterGrade[0] = true;
        else
            m_filter.m_filterGrade[0] = false;

        // Same rule for attributes, checking every slot from attr.water up to attr.max.
        allSelected = true ;

        for (MakeCharacter.filter.attr i = MakeCharacter.filter.attr.water; i < MakeCharacter.filter.attr.max; i++)
        {
            if (!m_filter.m_filterattr[(int)i])
                allSelected = false;
        }
        if (allSelected == true)
            m_filter.m_filterattr[0] = true;
        else
            m_filter.m_filterattr[0] = false;

        changeResources();
    }

    void initFilterData()
    {
        // The values the flags return to come from filter.init. The redraw that follows makes the
        // buttons match them.
        m_filter.init();
        changeResources();
    }

    /// <summary>
    /// Finds each button by name under filterSet/grade and filterSet/attr on every call, so
    /// renaming a child in the prefab makes a lookup return null. Flags that are on get sprite
    /// "button_03_2", and flags that are off get "gray_btn".
    /// </summary>
    public void changeResources()
    {
        Transform filterGrade = transform.Find("filterSet").Find("grade");
        Transform filterAttr = transform.Find("filterSet").Find("attr");
        UIButton btnGradeAll = filterGrade.Find("grade_all").GetComponent<UIButton>();
        UIButton btnGrade1 = filterGrade.Find("grade_1").GetComponent<UIButton>();
        UIButton btnGrade2 = filterGrade.Find("grade_2").GetComponent<UIButton>();
        UIButton btnGrade3 = filterGrade.Find("grade_3").GetComponent<UIButton>();
        UIButton btnGrade4 = filterGrade.Find("grade_4").GetComponent<UIButton>();
        UIButton btnGrade5 = filterGrade.Find("grade_5").GetComponent<UIButton>();
        UIButton btnAttrAll = filterAttr.Find("attr_all").GetComponent<UIButton>();
        UIButton btnAttrFire = filterAttr.Find("attr_1").GetComponent<UIButton>();
        UIButton btnAttrWater = filterAttr.Find("attr_2").GetComponent<UIButton>();
        UIButton btnAttrEarth = filterAttr.Find("attr_3").GetComponent<UIButton>();
        UIButton btnAttrElectric = filterAttr.Find("attr_4").GetComponent<UIButton>();

        btnGradeAll.normalSprite = m_filter.m_filterGrade[0] ? "button_03_2" : "gray_btn";
        btnGrade1.normalSprite = m_filter.m_filterGrade[1] ? "button_03_2" : "gray_btn";
        btnGrade2.normalSprite = m_filter.m_filterGrade[2] ? "button_03_2" : "gray_btn";
        btnGrade3.normalSprite = m_filter.m_filterGrade[3] ? "button_03_2" : "gray_btn";
        btnGrade4.normalSprite = m_filter.m_filterGrade[4] ? "button_03_2" : "gray_btn";
        btnGrade5.normalSprite = m_filter.m_filterGrade[5] ? "button_03_2" : "gray_btn";

        btnAttrAll.normalSprite = m_filter.m_filterattr[0] ? "button_03_2" : "gray_btn";
        btnAttrFire.normalSprite = m_filter.m_filterattr[1] ? "button_03_2" : "gray_btn";
        btnAttrWater.normalSprite = m_filter.m_filterattr[2] ? "button_03_2" : "gray_btn";
        btnAttrEarth.normalSprite = m_filter.m_filterattr[3] ? "button_03_2" : "gray_btn";
        btnAttrElectric.normalSprite = m_filter.m_filterattr[4] ? "button_03_2" : "gray_btn";

        // The table id for the label is the button's own id when its flag is on and the shared
        // 5977 when it is off. The third argument always reads the entry for the button's own id,
        // whatever the flag.
        ManageScript.setLabelfromTable(m_filter.m_filterGrade[0] ? 5971 : 5977, btnGradeAll.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5971].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterGrade[1] ? 5972 : 5977, btnGrade1.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5972].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterGrade[2] ? 5973 : 5977, btnGrade2.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5973].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterGrade[3] ? 5974 : 5977, btnGrade3.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5974].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterGrade[4] ? 5975 : 5977, btnGrade4.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5975].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterGrade[5] ? 5976 : 5977, btnGrade5.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5976].getString());

        ManageScript.setLabelfromTable(m_filter.m_filterattr[0] ? 5971 : 5977, btnAttrAll.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5971].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterattr[1] ? 5978 : 5977, btnAttrFire.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5978].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterattr[2] ? 5979 : 5977, btnAttrWater.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5979].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterattr[3] ? 5980 : 5977, btnAttrEarth.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5980].getString());
        ManageScript.setLabelfromTable(m_filter.m_filterattr[4] ? 5981 : 5977, btnAttrElectric.gameObject.GetComponentInChildren<UILabel>(), ManageScript.MyInformation.design.m_dicDesignLanguage[5981].getString());
    }

    /// <summary>
    /// isSave is true only from the "ok" button. setFilter receives the working filter object
    /// itself, not a copy.
    /// </summary>
    void Close(bool isSave = false)
    {
        if (isSave)
        {
            ManageScene.m_Instance.m_MakeCharacter.setFilter(m_filter);
        }
        
        PopupManager.Instance.Close(gameObject);
    }
}
