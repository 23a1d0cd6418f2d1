/*
 * Lists the tower role's skill items in a warp container with equipped ones first. It rebuilds the
 * list on enable and on each package change while the panel is active. The change handler is
 * registered in OnShow and removed in OnHide.
 */
using FrameWork;
using System.Collections.Generic;
public class MagicTowerPackageSkillPanel : UIMonoBehaviour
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
        foreach(var item in RoleSkillPackage.Instance.getAllItems()){
            // Items must be of the skill subtype and owned by the tower role; skills held by other
            // owners in the same package are left out.
            if(item.Table.SubType == (int)ItemSubType.IST_skill && item.OwnerUuid == RoleMagicTower.Instance.Uuid){
                datas.Add(item);
            }
        }
        datas.Sort((l, r) => {
            return r.Dressed.CompareTo(l.Dressed);
        });
        this.ItemContainer.listData = datas;
        this.ItemContainer.initializeItem = (go, data) => {
            go.GetComponent<MagicTowerPackageSkillItem>().Init(data as Item);
        };
        this.ItemContainer.Refresh();
    }

    void OnPackageChanged(E_PackageChanged evt){
        if(isActiveAndEnabled){
            Refresh();
        }
    }
}
