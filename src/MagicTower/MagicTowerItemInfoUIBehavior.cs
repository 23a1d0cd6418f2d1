/*
 * Item info window. Show passes an item id, and OnShowImp fills in the name, a type word and the
 * item tips from the item table.
 */
using UnityEngine;

public class MagicTowerItemInfoUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel TypeLabel;
    public UILabel DescLabel;
    
    public static void Show(int itemId)
    {
        ShowUIImp<MagicTowerItemInfoUIBehavior>(itemId);
    }

    protected override void OnShowImp(params object[] args)
    {        
        var itemInfo = Table_Item.getById((int)args[0]);

        NameLabel.text = itemInfo.Name;
        // Skill books, cards and equipment each get their own type word, and every other sub type
        // gets the general item word.
        if (itemInfo.SubType == (int)ItemType.SkillBook)
        {
            TypeLabel.text = "技能";
        }
        else if (itemInfo.SubType == (int)ItemType.Card)
        {
            TypeLabel.text = "宠物";
        }
        else if (itemInfo.SubType == (int)ItemType.Equipment)
        {
            TypeLabel.text = "装备";
        }
        else
        {
            TypeLabel.text = "道具";
        }
        DescLabel.text = itemInfo.Tips;
    }
}
