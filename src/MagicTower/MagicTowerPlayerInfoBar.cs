/*
 * Shows the player status bar for the tower. OnShow binds to the role's Creature component, fills
 * the name, level, portrait and HP/MP/SP bars, and subscribes to attribute events that keep them
 * current until OnHide. Current values arrive as E_AttrChanged and maxima as E_CombatAttrChanged;
 * both redraw the same bar, and events for other logic objects are ignored.
 */
using FrameWork.Event;
using UnityEngine;

public class MagicTowerPlayerInfoBar : UIMonoBehaviour
{
    public UILabel NameLabel;
    public UISprite HPSprite;
    public UILabel HPLabel;
    public UISprite MPSprite;
    public UILabel MPLabel;
    public UISprite SPSprite;
    public UILabel SPLabel;
    public UILabel LevelLabel;
    public UISprite Icon;

    private Creature _creature;

    protected void OnShow()
    {
        EventManager.RegisterEventHandler<E_AttrChanged>(OnAttrChanged);
        EventManager.RegisterEventHandler<E_CombatAttrChanged>(OnCombatAttrChanged);

        // The creature is looked up each time the bar is shown, before the bar updates below first
        // read it.
        _creature = Role.Instance.logicObject.GetComponent<Creature>();

        OnHPChanged();
        OnMPChanged();
        OnSPChanged();

        NameLabel.text = _creature.Name;
        LevelLabel.text = _creature.Level.ToString();
        // The SP bar is shown only once the creature's level reaches MagicTowerUtils.SpriteLevel;
        // level-change events re-evaluate this.
        SPSprite.gameObject.SetActive(_creature.Level >= MagicTowerUtils.SpriteLevel);

        // The portrait depends only on the role's gender; any value other than male gets the
        // female sprite.
        if (Role.Instance.Gender == (int)PlayerGender.Male)
        {
            Icon.spriteName = "mdown0";	            
	    }
        else
        {
            Icon.spriteName = "fdown0";	
        }
    }

    protected void OnHide()
    {
        EventManager.RemoveEventHandler<E_AttrChanged>(OnAttrChanged);
        EventManager.RemoveEventHandler<E_CombatAttrChanged>(OnCombatAttrChanged);
    }

    private void OnAttrChanged(E_AttrChanged evt)
    {
        if (evt.logicObjectId == _creature.logicObjectId)
        {
            if (evt.changedAttrType == AttributeTypeDef.CurHP)
            {
                OnHPChanged();
            }
            if (evt.changedAttrType == AttributeTypeDef.CurMp)
            {
                OnMPChanged();
            }
            if (evt.changedAttrType == AttributeTypeDef.CurSp)
            {
                OnSPChanged();
            }
            if (evt.changedAttrType == AttributeTypeDef.Level)
            {                
                LevelLabel.text = _creature.Level.ToString();
                SPSprite.gameObject.SetActive(_creature.Level >= MagicTowerUtils.SpriteLevel);
            }
        }
    }

    private void OnCombatAttrChanged(E_CombatAttrChanged evt)
    {
        if (evt.logicObjectId == _creature.logicObjectId)
        {
            if (evt.changedAttrType == CombatAttrTypeDef.MaxHP)
            {
                OnHPChanged();
            }
            if (evt.changedAttrType == CombatAttrTypeDef.MaxMp)
            {
                OnMPChanged();
            }
            if (evt.changedAttrType == CombatAttrTypeDef.MaxSp)
            {
                OnSPChanged();
            }
        }
    }

    public void OnHPChanged()
    {
        // Fill is the current/max ratio computed in float; for example, 30 of 120 HP fills 0.25
        // and shows "30/120".
        HPSprite.fillAmount = (float)_creature.HP / (float)_creature.MaxHP;
        HPLabel.text = string.Format("{0}/{1}", _creature.HP, _creature.MaxHP);
    }

    public void OnMPChanged()
    {
        MPSprite.fillAmount = (float)_creature.MP / (float)_creature.MaxMP;
        MPLabel.text = string.Format("{0}/{1}", _creature.MP, _creature.MaxMP);
    }

    public void OnSPChanged()
    {
        SPSprite.fillAmount = (float)_creature.SP / (float)_creature.MaxSP;
        SPLabel.text = string.Format("{0}/{1}", _creature.SP, _creature.MaxSP);
    }

    public void OnBtnPlayerInfoBar()
    {
        // Requests attribute info for the tower role's uuid through the scene's simulation message
        // channel.
        RoleScene.Instance.sendSimulationMessage(new MsgQueryAttrInfo(RoleMagicTower.Instance.Uuid));
    }
}
