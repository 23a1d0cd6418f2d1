/*
 * Shows the level-up panel for a magic tower creature and sends the level-up request. Show opens
 * the panel only when the creature table has a row for level + 1. OnShowImp stores the uuid,
 * creature type, current max MP and level it receives through ShowUIImp, then fills the labels
 * from the current level's row. OnBtnLevelUp reads that row again and checks manual level-up, the
 * MP cap and item counts before sending MsgLevelUp with the stored uuid. OnBtnLevelUp uses the
 * fields that OnShowImp sets, so it only works after the panel has been shown.
 */
using FrameWork;

public class MagicTowerLevelUpUIBehavior : UIBehavior
{
    public UILabel LevelLabel;
    public UILabel MaxMpLabel;
    public UILabel NextLevelLabel;
    public UILabel NeedMaxMpLabel;
    public UILabel NeedItemLabel;

    long uuid;
    int creatureType;
    int maxMp;
    int level;

    /// <summary>
    /// When getByKey finds no row for level + 1, this posts a center notice and returns without
    /// opening the panel. Otherwise the four arguments reach OnShowImp in this order.
    /// </summary>
    public static void Show(long uuid ,int creatureType, int maxMp, int level)
    {
        var nextLevelAttr = Table_CreatureLevel.getByKey(creatureType, level + 1);
        if(nextLevelAttr == null)
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("当前已经达到最高等级，无法升级！"));
            return;
        }
        ShowUIImp<MagicTowerLevelUpUIBehavior>(uuid, creatureType, maxMp, level);
    }

    protected override void OnShowImp(params object[] args)
    {
        uuid = (long) args[0];
        creatureType = (int)args[1];
        maxMp = (int)args[2];
        level = (int)args[3];

        LevelLabel.text = level.ToString();
        MaxMpLabel.text = maxMp.ToString();
        var levelAttr = Table_CreatureLevel.getByKey(creatureType, level);
        NextLevelLabel.text = (level + 1).ToString();
        // The required MP shown is the current level's MaxPower minus one, which is the same value
        // OnBtnLevelUp compares maxMp against. For example, MaxPower 100 shows 99.
        NeedMaxMpLabel.text = (levelAttr.MaxPower - 1).ToString();
        System.Collections.Generic.List<int> itemIds = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> itemCounts = new System.Collections.Generic.List<int>();

        // Cost slots are read in order and reading stops at the first id of -1, so ids and counts
        // stay paired by index. When the list is empty, the label shows the fixed no-item text.
        for (int i = 0; i < levelAttr.GetLevelUpCostItemIdCount(); i++)
        {
            var itemId = levelAttr.getLevelUpCostItemIdByIndex(i);
            if (itemId == -1)
            {
                break;
            }
            itemIds.Add(itemId);
            itemCounts.Add(levelAttr.getLevelUpCostItemCountByIndex(i));
        }
        if (itemIds.Count == 0)
        {
            NeedItemLabel.text = "无";
        }
        else
        {
            NeedItemLabel.text = ItemUtils.GetItemsDesc(itemIds, itemCounts);
        }
    }

    public void OnBtnLevelUp()
    {
        var levelAttr = Table_CreatureLevel.getByKey(creatureType, level);

        // Three checks run in order, and each one posts a notice and returns if it fails. The
        // level row must allow manual level-up. maxMp must equal MaxPower - 1. Every cost item
        // before the first -1 id must be held in at least the listed count.
        if (!levelAttr.ManualLevelUp)
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("请前往道具包裹吸收魔晶进行升级！"));
            return;
        }
        if(maxMp != levelAttr.MaxPower - 1)
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("请前往道具包裹吸收魔晶达到当前等级上限后再进行升级！"));
            return;
        }


        for (int i = 0; i < levelAttr.GetLevelUpCostItemIdCount(); i++)
        {
            var itemId = levelAttr.getLevelUpCostItemIdByIndex(i);
            if(itemId == -1)
            {
                break;
            }
            if (RolePackage.Instance.getItemCount(itemId) < levelAttr.getLevelUpCostItemCountByIndex(i))
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("当前升级所需物品不足！"));
                return;
            }
            
        }

        // The request goes out only after all checks pass, using the uuid stored by OnShowImp, and
        // then the panel hides.
        RoleScene.Instance.sendSimulationMessage(new MsgLevelUp(this.uuid));
        Hide();
    }

}
