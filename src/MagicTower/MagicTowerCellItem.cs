/*
 * Represents one cell of the tower map grid: Init sets the node id, which loads the node row and
 * icon, stores the grid coordinates and marks the cell explored when the main window's
 * exploredNodes holds that id. Clicks go to the main window, which can read canMoveTo and pos,
 * whose third component is the window's current level id.
 */
using UnityEngine;
using table;

public class MagicTowerCellItem : MonoBehaviour
{
    public UITexture ItemTexture;
    public UITextureAnimation TextureAnimation;
 
    public int Id
    {
        set
        {
            // Re-enables the texture that the Explored setter switches off, since setting Explored
            // to false never turns it back on.
            ItemTexture.enabled = true;
            MagicTowerUtils.SetCellIcon(ItemTexture,TextureAnimation,Table_MagicTowerNode.getById(value));
            node = Table_MagicTowerNode.getById(value);
        }
        get
        {
            // Before the setter has run, this reads the default node created by the field
            // initializer.
            return node.Id;
        }
    }
    public int x;
    public int y;
    bool _explored;
    public bool Explored
    {
        get{return _explored;}
        set
        {
            _explored=value;
            if (value)
            {
                ItemTexture.enabled = false;
                TextureAnimation.enabled = false;
            }

        }
    }

    public int type
    {
        get{return node.Type;}
    }

    public Table_MagicTowerNode node = new Table_MagicTowerNode();

    public Vector3f pos{
        get{ return new Vector3f(x,y, SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId); }
    }

    Transform _tr;
    public Transform Transform
    {
        get { if (_tr == null) _tr = transform; return _tr;}
    }

    public bool canMoveTo
    {
        get{return Id == MagicTowerNodeStandId.Road||node.Type==(int)MagicTowerNodeTypeDef.Exchange||node.Type==(int)MagicTowerNodeTypeDef.Shop||node.Type==(int)MagicTowerNodeTypeDef.Copy || Explored;}
    }


    public void Init(int id,int x,int y){
        Id  = id;
        this.x=x;
        this.y=y;
        Explored =(SingletonUIBehaviour<MagicTowerMainWnd>.instance.exploredNodes.Contains(Id) );
    }

    public void OnClickItem()
    {
        SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(this);
    }
    
}
