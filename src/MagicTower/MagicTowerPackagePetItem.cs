/*
 * Renders one pet in the tower package list and turns its buttons and popup menu into package
 * requests. Init caches the ItemPet and fills the labels, star flags and tag visibility, and every
 * handler reads that cached pet, so Init must run before any of them. Carry, relive and the menu
 * actions go through RolePetPackage with the tower role's Uuid. Notices, confirms and the menu
 * itself are raised as events rather than shown directly.
 */
using FrameWork;
using hcore;
using UnityEngine;
using System.Collections.Generic;
public class MagicTowerPackagePetItem : UIMonoBehaviour
{
    public UILabel NameLabel;	
    public UILabel DescLabel;	
    public UILabel LevelLabel;	
    public GameObject EquipedTag;	
    public GameObject UnEquipedTag;	
    public GameObject EquipButton;	
    public GameObject UnEquipButton;	
    public GameObject DieTag;	
    public GameObject ReliveButton;	
    public UISprite[] StarFlags;
    public ItemPet itemPet;

    public void Init(Item item){
        // Init expects an ItemPet: the cast gives null for any other item, and the following lines
        // dereference itemPet.
        this.itemPet = item as ItemPet;
        NameLabel.text = item.Table.Name;
        DescLabel.text = item.Table.Desc;
        Packet attrPacket = new Packet();
        // The shown level comes from the pet's serialized attribute data loaded into a Packet,
        // with 1 passed as the fallback, not from itemPet.level.
        attrPacket.Load(itemPet.petData.attrData);
        LevelLabel.text = attrPacket.Get<int>(AttributeTypeDef.Level, 1).ToString();
        // The star value follows Pet → GameObject → Creature and subtracts 2 from the creature
        // Type. Flags with an index up to that value stay opaque and the rest are dimmed to 0.4
        // alpha, so Type 4 gives star 2 and lights flags 0–2, while Type 2 lights only flag 0.
        int star = Table_Creature.getById(Table_GameObject.getById(Table_Pet.getById(itemPet.petData.petId).GameObjectId).CreatureId).Type - 2;
        for (int i = 0; i < StarFlags.Length; ++i) {
            StarFlags[i].color = new Color(1, 1, 1, (i <= star) ? 1 : 0.4f);
        }
        // A dead pet shows only the death tag and the relive button. A live pet shows exactly one
        // tag and one button, chosen by petData.carry.
        DieTag.SetActive(itemPet.die);
        ReliveButton.SetActive(itemPet.die);
        EquipedTag.SetActive(!itemPet.die && itemPet.petData.carry == true);
        UnEquipedTag.SetActive(!itemPet.die && itemPet.petData.carry == false);
        EquipButton.SetActive(!itemPet.die && itemPet.petData.carry == false);
        UnEquipButton.SetActive(!itemPet.die && itemPet.petData.carry == true);
    }

    public void OnBtnCarry(){
        int carryCount = RolePetPackage.Instance.GetCarryPetCount(RoleMagicTower.Instance.Uuid);
        var tbLevel = Table_Level.getById(RoleMagicTower.Instance.Level);
        // The cap comes from the Table_Level row for the tower role's level. Once the carried
        // count reaches it, a notice is raised and no carry request is sent.
        if (carryCount >= tbLevel.CarryPetCount) {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("当前出战宠物数量达到上限！"));
            return;
        }

        RolePetPackage.Instance.carry(RoleMagicTower.Instance.Uuid, itemPet.ItemUuid);
    }
    public void OnBtnUncarry(){
        RolePetPackage.Instance.uncarry(RoleMagicTower.Instance.Uuid, itemPet.ItemUuid);
    }
    public void OnBtnRelive(){
        // The item id and the diamond price both step every 10 levels. For level 25, (25-1)/10 = 2
        // selects item 102000142, and the price is 2^2 × 20 × (1 + 4/10) = 112. Level 1 costs 20
        // and level 11 costs 40.
        int itemId = 102000140 + (itemPet.level - 1) / 10;
        // Owning at least one of that item takes the item path; otherwise diamonds are offered.
        // The last relive argument is false on the item path and true on the diamond path.
        if (RolePackage.Instance.getItemCount(itemId) > 0) {
            EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("您确定消耗一个" + Table_Item.getById(itemId).Name + "复活该宠物吗？", () => {
                    RolePetPackage.Instance.relive(RoleMagicTower.Instance.Uuid, itemPet.ItemUuid, false);	
                }));	
        } else {
            int count = (int)(System.Math.Pow(2, (itemPet.level - 1) / 10) * 20 * (1 + (itemPet.level - 1) % 10 / 10f));
            EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("您确定消耗" + count + "钻石复活该宠物吗？", () => {
                // Diamonds are checked when the player confirms, not when the dialog opens, so the
                // balance at that moment decides.
                if (Role.Instance.RoleData.diamond < count) {
                    EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("#98"));
                    return;
                }

                RolePetPackage.Instance.relive(RoleMagicTower.Instance.Uuid, itemPet.ItemUuid, true);	
                }));	
        }
    }	
    public void OnClickItem(){
        // The entries read the itemPet field when they are chosen, not when the menu is built.
        List<PopMenuItemInfo> itemList = new List<PopMenuItemInfo>();
        itemList.Add(new PopMenuItemInfo("查看属性", () => {
            RoleScene.Instance.sendSimulationMessage(new MsgQueryCombatInfo(itemPet.ItemUuid));
        }));
        itemList.Add(new PopMenuItemInfo("升级", () => {
            var tbCreature = Table_Creature.getById(Table_GameObject.getById(Table_Pet.getById(itemPet.petData.petId).GameObjectId).CreatureId);
            Packet attrPacket = new Packet();
            attrPacket.Load(itemPet.petData.attrData);
            // The level-up view gets the creature Type, the MaxMp attribute from a freshly loaded
            // attribute packet, and itemPet.level.
            MagicTowerLevelUpUIBehavior.Show(itemPet.ItemUuid, tbCreature.Type, attrPacket.Get<int>(AttributeTypeDef.MaxMp, 1), 
                itemPet.level);
        }));
        itemList.Add(new PopMenuItemInfo("融合", () => {
            // Combining is refused while the pet is carried; the player must uncarry it first.
            if (itemPet.petData.carry) {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("目标宠物正在出战中，不能进行融合，请先取消出战！"));
                return;
            }
            MagicTowerPetCombineUIBehavior.Show(itemPet);	
        }));
        var tableItemExt = Table_ItemExt.getByItemId(itemPet.ItemId);
        // Selling is offered only when the ItemExt row names a recycle item. The payout count is
        // evaluated from RecycleItemCount using the pet's level.
        if (tableItemExt != null && tableItemExt.RecycleItemId > 0) {
            itemList.Add(new PopMenuItemInfo("出售", () => {
                    int recycleItemCount = SimulationUtil.parseComplexValue(tableItemExt.RecycleItemCount, 0, itemPet.level);
                    EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("出售该宠物将获得" + ItemUtils.GetItemDesc(tableItemExt.RecycleItemId, recycleItemCount) + "，是否确定出售？", () => 
                        {
                            RolePetPackage.Instance.recycle(itemPet.ItemUuid, () => 
                                {
                                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice("出售成功！"));
                                }
                                );
                        }));	
                    }));
        }
        // The menu is anchored at the mouse position, converted to world space through the UI
        // camera that handled the click.
        EventManager.DispatchEvent(new E_ShowMagicTowerPopMenu(UICamera.currentCamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition), itemList));
    }
}
