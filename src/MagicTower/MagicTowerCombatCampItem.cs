using FrameWork.Event;
using MainLogic;
using UnityEngine;

public class MagicTowerCombatCampItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UISprite HpSlider;
    public UILabel HpLabel;
    public UISprite MpSlider;
    public UILabel MpLabel;
    public UISprite SpSlider;
    public UILabel SpLabel;

    /// <summary>
    /// Stays null if Init got an id with no logic object; OnAttrChanged and Refresh then throw.
    /// </summary>
    Creature creatre;

    public void Init(int logicObjectId)
    {
        LogicObject o = Singleton<LogicObjectManager>.instance.GetLogicObject(logicObjectId);
        if (o != null)
            creatre = o.GetComponent<Creature>();
        Refresh();
    }

    void OnEnable()
    {
        EventManager.RegisterEventHandler<E_AttrChanged>(OnAttrChanged);
    }

    void OnDisable()
    {
        EventManager.RemoveEventHandler<E_AttrChanged>(OnAttrChanged);
    }

    void OnAttrChanged(E_AttrChanged evt)
    {
        // Attribute types 3, 4 and 5 trigger a full redraw; other types are ignored.
        if (evt.logicObjectId == creatre.logicObjectId)
        {
            if (evt.changedAttrType == 3)
                Refresh();
            if (evt.changedAttrType == 4)
                Refresh();
            if (evt.changedAttrType == 5)
                Refresh();
        }
    }

    void Refresh()
    {
        NameLabel.text = creatre.Name;
        HpLabel.text = creatre.HP + "/" + creatre.MaxHP;
        HpSlider.fillAmount = creatre.CurHpRate;
        MpLabel.text = creatre.MP + "/" + creatre.MaxMP;
        MpSlider.fillAmount = creatre.GetCurMpRate();
        SpLabel.text = creatre.SP + "/" + creatre.MaxSP;
        SpSlider.fillAmount = creatre.GetCurSpRate();
        // The spirit bar shows only after the player's role reaches SpriteLevel, whichever
        // creature this row shows.
        SpSlider.gameObject.SetActive(Role.Instance.logicObject.GetComponent<Creature>().Level >= MagicTowerUtils.SpriteLevel);
    }

}
