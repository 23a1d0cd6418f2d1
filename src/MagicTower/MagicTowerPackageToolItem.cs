/*
 * Shows one general package item with its count and builds its popup menu on click. Use entries
 * exist only when the item has a Table_ItemLogic row. A single or batch entry passes a count to
 * use, which picks the target and hands off to useImp. useImp sends RolePackage.useItem and raises
 * a success notice. An exchange entry, a details entry and, where ItemExt names a recycle item, a
 * sell entry follow.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
public class MagicTowerPackageToolItem : MonoBehaviour
{
    public UILabel NameLabel;	
    public UILabel CountLabel;
    public Item item;

    public void Init(Item item){
        this.item = item;
        NameLabel.text = item.Table.Name;
        CountLabel.text = "x" + item.Count;
    }

    public void OnClickItem(){
        List<PopMenuItemInfo> itemList = new List<PopMenuItemInfo>();
        var tableItemLogic = Table_ItemLogic.getByItemId(item.ItemId);
        //使用道具
        var tableItemExt = Table_ItemExt.getByItemId(item.ItemId);
        // The verb used in menu labels, prompts and success notices defaults to 使用. It is replaced
        // by ItemExt.UseDesc when that text is non-empty.
        var useDesc = "使用";
        if (tableItemExt != null && !string.IsNullOrEmpty(tableItemExt.UseDesc)) {
            useDesc = tableItemExt.UseDesc;
        }
        if (tableItemLogic != null) {
            // useImp applies count items to the given owner uuid. Its success notice appends text
            // chosen by ItemLogic: 10005 adds a general attribute note, and 10006 to 10012 each
            // add one attribute's gain, taken from parameter 0.
            System.Action<long, int> useImp = (uuid, count) =>
                {
                    RolePackage.Instance.useItem(item.ItemId, count, uuid, -1, -1, () => 
                        {
                            string desc = useDesc + "成功！";
                            if (tableItemLogic.ItemLogic == 10005) {
                                desc += "目标各项属性随之提升，请打开属性面板查看！";
                            }
                            else if (tableItemLogic.ItemLogic == 10006) {
                                desc += "物理攻击+" + tableItemLogic.getParamValueByIndex(0);
                            }
                            else if (tableItemLogic.ItemLogic == 10007) {
                                desc += "物理防御+" + tableItemLogic.getParamValueByIndex(0);
                            }
                            else if (tableItemLogic.ItemLogic == 10008) {
                                desc += "魔法攻击+" + tableItemLogic.getParamValueByIndex(0);
                            }
                            else if (tableItemLogic.ItemLogic == 10009) {
                                desc += "魔法防御+" + tableItemLogic.getParamValueByIndex(0);
                            }
                            else if (tableItemLogic.ItemLogic == 10010) {
                                desc += "精神攻击+" + tableItemLogic.getParamValueByIndex(0);
                            }
                            else if (tableItemLogic.ItemLogic == 10011) {
                                desc += "精神防御+" + tableItemLogic.getParamValueByIndex(0);
                            }
                            else if (tableItemLogic.ItemLogic == 10012) {
                                desc += "敏捷+" + tableItemLogic.getParamValueByIndex(0);
                            }
                            EventManager.DispatchEvent(new E_MagicTowerCenterNotice(desc)); 
                        });
                };
            System.Action<int> use = (count) =>
                {
                    // Items usable by pets go straight to the tower role when no live pet exists;
                    // otherwise ChooseTarget supplies the target uuid. Items not usable by pets
                    // always go to the tower role.
                    if (tableItemLogic.CanUseByPet) {
                        if (RolePetPackage.Instance.GetLivePetCount(RoleMagicTower.Instance.Uuid) == 0) {
                            useImp.Invoke(RoleMagicTower.Instance.Uuid, count);
                            return;
                        }
                        MagicTowerUtils.ChooseTarget((uuid) => 
                            {
                                useImp.Invoke(uuid, count); 
                            });
                        return;
                    }
                    useImp.Invoke(RoleMagicTower.Instance.Uuid, count);
                };
            if (tableItemLogic.MultUse) {
                itemList.Add(new PopMenuItemInfo("批量" + useDesc, () =>
                {
                    // The batch count must parse as an integer, be at least 1 and not exceed the
                    // owned count. For example, 0 gets the wrong-count notice, and a number above
                    // the stock gets the shortage notice.
                    EventManager.DispatchEvent(new E_ShowMagicTowerInputBox("输入", 16, (string input) =>
                        {
                            int count = 0;
                            if (!int.TryParse(input, out count)) {
                                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("请输入数量！"));
                                return;
                            }
                            if (count < 1) {
                                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("输入数量错误！"));
                                return;
                            }
                            if (count > RolePackage.Instance.getItemCount(item.ItemId)) {
                                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("当前物品数量不足！"));
                                return;
                            }
                            // Item 102000001 accepts only multiples of 10: 30 passes, while 25 is
                            // rejected with a notice.
                            if (item.ItemId == 102000001 && count % 10 != 0) {
                                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("魔晶只能以10个为单位进行吸收，请输入10的倍数！"));
                                return;
                            }
                            use.Invoke(count);
                        }, "请输入" + useDesc + "数量", false));
                }));
            }
            else {
                itemList.Add(new PopMenuItemInfo(useDesc, () =>
                {
                    // Without MultUse, the entry always uses exactly one item.
                    use.Invoke(1);
                }));
            }
        }
        // An item with a Table_Exchange row also gets an entry that calls exchange, independent of
        // the ItemLogic entries. It is labelled 使用 too, so it can sit beside a use entry with the
        // same label.
        if (Table_Exchange.getById(item.ItemId) != null) {
            itemList.Add(new PopMenuItemInfo("使用", () =>
            {
                RolePackage.Instance.exchange(item.ItemId, (itemids, itemcounts) => 
                        {
                            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("使用成功！"));
                        });
            }));
        }
        itemList.Add(new PopMenuItemInfo("详细信息", () =>
        {
            MagicTowerItemInfoUIBehavior.Show(item.ItemId);
        }));
        if (tableItemExt != null && tableItemExt.RecycleItemId > 0) {
            itemList.Add(new PopMenuItemInfo("出售", () => {
                // RecycleItemCount is parsed here as a plain integer, so int.Parse throws on any
                // other text, unlike the level-based parse used for pets and skills. Each sale
                // recycles one item.
                EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("出售该物品将获得" + ItemUtils.GetItemDesc(tableItemExt.RecycleItemId, int.Parse(tableItemExt.RecycleItemCount)) + "，是否确定出售？", () => 
                    {
                        RolePackage.Instance.recycleItem(item.ItemId, 1, ()=> 
                            {
                                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("出售成功！"));
                            });
                    }));	
            }));
        }

        if (itemList.Count > 0) {
            EventManager.DispatchEvent(new E_ShowMagicTowerPopMenu(UICamera.currentCamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition), itemList));
        }
    }
}
