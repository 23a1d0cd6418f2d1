/*
 * Shows one creature's name and current/max HP, MP and SP as labels and fill bars. Init resolves
 * the creature from a logic object id; while enabled the row listens for attribute changes and
 * redraws when its creature's current HP, MP or SP changes.
 */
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

    Creature creature;

    public void Init(int logicObjectId)
    {
        LogicObject o = Singleton<LogicObjectManager>.instance.GetLogicObject(logicObjectId);
        // When no object matches, creature keeps whatever it held before and Refresh reads that.
        if (o != null)
            creature = o.GetComponent<Creature>();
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
        if (evt.logicObjectId == creature.logicObjectId)
        {
            if (evt.changedAttrType == AttributeTypeDef.CurHP)
                Refresh();
            if (evt.changedAttrType == AttributeTypeDef.CurMp)
                Refresh();
            if (evt.changedAttrType == AttributeTypeDef.CurSp)
                Refresh();
        }
    }

    void Refresh()
    {
        NameLabel.text = creature.Name;
        HpLabel.text = creature.HP + "/" + creature.MaxHP;
        HpSlider.fillAmount = creature.CurHpRate;
        MpLabel.text = creature.MP + "/" + creature.MaxMP;
        MpSlider.fillAmount = creature.GetCurMpRate();
        SpLabel.text = creature.SP + "/" + creature.MaxSP;
        SpSlider.fillAmount = creature.GetCurSpRate();
        // The SP bar is visible only once the role's own level reaches
        // MagicTowerUtils.SpriteLevel, whichever creature this row shows.
        SpSlider.gameObject.SetActive(Role.Instance.logicObject.GetComponent<Creature>().Level >= MagicTowerUtils.SpriteLevel);
    }

}
