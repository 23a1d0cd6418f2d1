/*
 * Singleton panel listing general package items whose table Category equals _category. The list is
 * rebuilt on enable, on each package change while active, and when a category toggle switches on.
 */
using FrameWork;
using System.Collections.Generic;

public class MagicTowerPackageToolPanel :SingletonUIMonoBehavior<MagicTowerPackageToolPanel>
{
    public UIWarpContainer ItemContainer;
    public int _category;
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
        foreach(var item in RolePackage.Instance.getAllItems()){
            if(item.Table.Category == _category){
                datas.Add(item);
            }
        }
        this.ItemContainer.listData = datas;
        this.ItemContainer.initializeItem = (go, data) => {
            go.GetComponent<MagicTowerPackageToolItem>().Init(data as Item);
        };
        this.ItemContainer.Refresh();
    }

    void OnPackageChanged(E_PackageChanged evt){
        if(isActiveAndEnabled){
            Refresh();
        }
    }

    public void OnCategoryToggled(UIToggle toggle){
        // Calls from a toggle whose value is false are ignored, so only the toggle that is on sets
        // the category.
        if(!toggle.value){
            return;
        }

        // The category number comes from the Index component on the toggle object, so every
        // category toggle needs one.
        var index = toggle.GetComponent<Index>();
        _category = index.index;
        this.Refresh();
    }
}
