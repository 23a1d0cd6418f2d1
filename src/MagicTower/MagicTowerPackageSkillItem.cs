/*
 * Shows one skill item and builds its popup menu of equip or unequip, upgrade, combine, details
 * and sell entries. Init caches the ItemSkill and fills the labels. Each menu entry reads that
 * cached skill when chosen, then sends a request through RoleSkillPackage or opens another tower
 * view, passing the tower role's Uuid where an owner is needed.
 */
using FrameWork;
using UnityEngine;
using System.Collections.Generic;
public class MagicTowerPackageSkillItem : UIMonoBehaviour
{
    public UILabel NameLabel;	
    public UILabel DescLabel;	
    public UILabel LevelLabel;	
    public GameObject EquipedTag;	
    public ItemSkill itemSkill;

    public void Init(Item item){
        // Init expects an ItemSkill: the cast gives null otherwise, and the next line dereferences
        // itemSkill.
        this.itemSkill = item as ItemSkill;
        NameLabel.text = Table_Skill.getById(itemSkill.skillId).Name;
        DescLabel.text = MagicTowerUtils.GetSkillDesc(itemSkill.skillId, itemSkill.level);
        LevelLabel.text = itemSkill.level.ToString();
        EquipedTag.SetActive(item.Dressed);
    }

    public void OnClickItem(){
        List<PopMenuItemInfo> itemList = new List<PopMenuItemInfo>();
        // Exactly one of the two entries appears, chosen by the Dressed flag.
        if(this.itemSkill.Dressed){
            itemList.Add(new PopMenuItemInfo("收起", () =>
                {
                    RoleSkillPackage.Instance.unequip(RoleMagicTower.Instance.Uuid, itemSkill.ItemUuid);
                }
                ));
        }
        else{
            itemList.Add(new PopMenuItemInfo("使用", () =>
                {
                    // The equip cap comes from Table_Level for the tower role's level and is
                    // checked when the entry is chosen. At or above the cap, a notice is raised
                    // and no request is sent.
                    var cnt = RoleSkillPackage.Instance.GetEquipSkillCount(RoleMagicTower.Instance.Uuid);
                    var tbLevel = Table_Level.getById(RoleMagicTower.Instance.Level);
                    if (cnt >= tbLevel.EquipSkillCount) {
                        EventManager.DispatchEvent(new E_MagicTowerCenterNotice("当前使用技能数量达到上限！"));
                        return;
                    }

                    RoleSkillPackage.Instance.equip(RoleMagicTower.Instance.Uuid, itemSkill.ItemUuid);
                }));
        }

        var tbSkillEnhance = Table_SkillEnhance.getById(this.itemSkill.skillId);
        // Upgrade is offered only for skills that have a SkillEnhance row. The max-level check
        // looks the row up again when chosen, so a skill already at MaxLevel gets a notice instead
        // of the enhance view.
        if (tbSkillEnhance != null) {
            itemList.Add(new PopMenuItemInfo("升级", () =>
                {
                    if (this.itemSkill.level >= Table_SkillEnhance.getById(this.itemSkill.skillId).MaxLevel) {
                        EventManager.DispatchEvent(new E_MagicTowerCenterNotice("当前已经达到最高等级，无法升级！"));
                        return;
                    }
                    MagicTowerSkillEnhanceUIBehavior.Show(RoleMagicTower.Instance.Uuid, itemSkill.skillData);
                }));
        }
        itemList.Add(new PopMenuItemInfo("融合", () =>
            {
                MagicTowerSkillCombineUIBehavior.Show(itemSkill);
            }));
        itemList.Add(new PopMenuItemInfo("详细信息", () =>
            {
                MagicTowerSkillInfoUIBehavior.Show(this.itemSkill);
            }));
        var tableItemExt = Table_ItemExt.getByItemId(this.itemSkill.ItemId);
        // Selling appears only when the ItemExt row names a recycle item. The payout count is
        // evaluated from RecycleItemCount using the skill's level.
        if (tableItemExt != null && tableItemExt.RecycleItemId > 0) {
            itemList.Add(new PopMenuItemInfo("出售", () => {
                    var recycleItemCount = SimulationUtil.parseComplexValue(tableItemExt.RecycleItemCount, 0, itemSkill.level);
                    EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("出售该技能珠将获得" + ItemUtils.GetItemDesc(tableItemExt.RecycleItemId, recycleItemCount) + "，是否确定出售？", () => 
                        {
                            RoleSkillPackage.Instance.recycle(itemSkill.ItemUuid, () => 
                                {
                                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice("出售成功！"));
                                }
                                );
                        }));	
                    }));
        }

        if (itemList.Count > 0) {
            EventManager.DispatchEvent(new E_ShowMagicTowerPopMenu(UICamera.currentCamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition), itemList));
        }
    }
}
