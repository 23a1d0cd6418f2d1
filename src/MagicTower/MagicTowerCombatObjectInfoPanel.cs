/*
 * Shows one combatant's portrait, HP/MP/SP bars and attack, defense and agility labels. Init
 * copies a MagicTowerCombatObjectInfo into the panel, setting each maximum before its current
 * value so the property setters compute fill ratios against the new maximum. The player gets a
 * portrait chosen by gender; other objects get their monster head icon, loaded by Update once the
 * logic object can be found.
 */
using System;
using MainLogic;
using UnityEngine;

public class MagicTowerCombatObjectInfoPanel : MonoBehaviour
{
    public UILabel NameLabel;
    public UITexture Icon;
    public UISprite HpSlider;
    public UILabel HpLabel;
    public UISprite MpSlider;
    public UILabel MpLabel;
    public UISprite SpSlider;
    public UILabel SpLabel;
    public UILabel AttackLabel;
    public UILabel DefenseLabel;
    public UILabel AgilityLabel;
    public UITable Table;
    public int logicObjectId;

    int maxHp;
    int _curHp;
    int _maxMp;
    int _curMp;
    int _maxSp;
    int _curSp;
    string _name;

    public int curHp
    {
        get { return _curHp; }
        set
        {
            _curHp = value;
            // Ratio of current to maximum, e.g. 30 of 120 fills a quarter of the bar.
            HpSlider.fillAmount = (float)_curHp / maxHp;
            HpLabel.text = _curHp + "/" + maxHp;
        }
    }

    public int curMp
    {
        get { return _curMp; }
        set
        {
            _curMp = value;
            // The null checks let prefabs without MP widgets use this panel; a zero maximum shows
            // an empty bar instead of dividing by zero.
            if (MpSlider != null)
                MpSlider.fillAmount = _maxMp == 0 ? 0 : (float)_curMp / _maxMp;
            if (MpLabel != null)
                MpLabel.text = _curMp + "/" + _maxMp;
        }
    }

    public int curSp
    {
        get { return _curSp; }
        set
        {
            _curSp = value;
            if (SpSlider != null)
                SpSlider.fillAmount = _maxSp == 0 ? 0 : (float)_curSp / _maxSp;
            if (SpLabel != null)
                SpLabel.text = _curSp + "/" + _maxSp;
        }
    }

    /// <summary>
    /// This property hides the inherited UnityEngine.Object.name for code that uses this type.
    /// </summary>
    public string name
    {
        get
        {
            // A missing object or creature returns an empty string without caching, so a later
            // call tries again; a found name is cached from then on.
            if (string.IsNullOrEmpty(_name))
            {
                LogicObject o = Singleton<LogicObjectManager>.instance.GetLogicObject(logicObjectId);
                if (o == null)
                    return "";
                Creature creature = o.GetComponent<Creature>();
                if (creature == null)
                    return "";
                _name = creature.Name;
            }
            return _name;
        }
    }

    public void Init(MagicTowerCombatObjectInfo info,bool player)
    {
        logicObjectId = info.logicObjectId;

        maxHp = info.maxHp;
        curHp = info.curHp;
        _maxMp = info.maxMp;
        curMp = info.curMp;
        _maxSp = info.maxSp;
        curSp = info.curSp;

        AttackLabel.text = info.attack.ToString();
        DefenseLabel.text = info.defense.ToString();
        AgilityLabel.text = info.agility.ToString();
        SpSlider.gameObject.SetActive(Role.Instance.logicObject.GetComponent<Creature>().Level >= MagicTowerUtils.SpriteLevel);

        NameLabel.gameObject.SetActive(false);
        Icon.gameObject.SetActive(true);

        if (player)
        {
            string sex = "male";
            if (Role.Instance.Gender==(int)PlayerGender.Female)
                sex = "female";
            // The portrait loads asynchronously; until it lands Icon has no texture, and Update
            // skips creatures whose type is PLAYER rather than loading a monster icon.
            Singleton<AssetLoader>.instance.LoadTexture("UI/Texture/MagicTower/" + sex, (Texture2D obj) =>
            {
                Icon.mainTexture = obj;
            });
        }
        else
        {
            Icon.mainTexture = null;
            // Called directly so the icon load is tried at once instead of waiting for the next
            // frame.
            Update();
        }
        Table.Reposition();
    }

    void Update()
    {
        // Retries each frame while the icon is shown without a texture, which covers objects not
        // yet present in the logic object manager.
        if (Icon.gameObject.activeSelf&&Icon.mainTexture == null)
        {
            LogicObject o = Singleton<LogicObjectManager>.instance.GetLogicObject(logicObjectId);
            if (o == null)
                return;
            Creature creature = o.GetComponent<Creature>();
            if (creature == null)
                return;
            if (creature.tableCreature.Type != (int)CreatureType.PLAYER)
                Singleton<AssetLoader>.instance.LoadTexture("UI/Texture/MagicTower/Monster/" + creature.tableCreature.HeadIcon, (Texture2D tex) =>
                {
                    Icon.mainTexture = tex;
                });
        }
    }
}
