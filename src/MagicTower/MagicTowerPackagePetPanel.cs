/*
 * Lists the role's pet items (table Type 5) in a warp container with carried pets first. It
 * rebuilds the list on enable and on every package change while active. The change handler is
 * registered in OnShow and removed in OnHide.
 */
using FrameWork;
using System.Collections.Generic;

public class MagicTowerPackagePetPanel : UIMonoBehaviour
{
    public UIWarpContainer ItemContainer;
    protected void OnShow()
    {
        EventManager.RegisterEventHandler<E_PackageChanged>(OnPackageChanged);	
    }	

    protected void OnHide()
    {
        EventManager.RemoveEventHandler<E_PackageChanged>(OnPackageChanged);	
    }	

    void OnEnable(){
        Refresh();
    }

    void Refresh(){
        var datas = new List<Item>();
        foreach(var item in RolePetPackage.Instance.getAllItems()){
            if(item.Table.Type == 5){
                datas.Add(item);
            }
        }
        // Booleans compare true above false, so swapping the operands puts carried pets ahead.
        // Order among equal pets is not kept, because List.Sort is unstable.
        datas.Sort((l, r) => {
            var lItem = l as ItemPet;   
            var rItem = r as ItemPet;   
            return rItem.petData.carry.CompareTo(lItem.petData.carry);
        });
        this.ItemContainer.listData = datas;
        this.ItemContainer.initializeItem = (go, data) => {
            go.GetComponent<MagicTowerPackagePetItem>().Init(data as Item);
        };
        this.ItemContainer.Refresh();
    }

    void OnPackageChanged(E_PackageChanged evt){
        if(isActiveAndEnabled){
            Refresh();
        }
    }
}
