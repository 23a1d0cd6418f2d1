/*
 * Represents one editable cell of a magic tower map editor grid, holding its own node object and
 * its grid position. A cell is filled either from a table node id through Init or SetNodeId, or
 * with an item through SetItem, and clicks are passed to the editor window singleton.
 */
using UnityEngine;

public class MagicTowerEditorItem : MonoBehaviour
{
    public UITexture ItemTexture;
    public UITextureAnimation TextureAnimation;
    public GameObject NavDot;
    public UILabel IndexLabel;

    /// <summary>
    /// Each cell has its own node; Init and SetNodeId replace it with a new instance and copy the
    /// table values into it field by field.
    /// </summary>
    public Table_MagicTowerNode node = new Table_MagicTowerNode();

    public int Id
    {
        get { return node.Id; }

        // Setting Id redraws the icon from the table row for that id before storing it.
        set
        {
            MagicTowerUtils.SetCellIcon(ItemTexture, TextureAnimation, Table_MagicTowerNode.getById(value));
            node.Id = value;
        }
    }

    public int x;//索引
    public int y;//索引
    
    public bool canMoveTo
    {
        get {
            // Id 1 and the up and down stair nodes cannot be moved onto.
            return this.Id != 1 && this.Id != MagicTowerNodeStandId.DownLevel && this.Id != MagicTowerNodeStandId.UpLevel;
        }
    }

    public void Init(int id, int x, int y)
    {
        node = new Table_MagicTowerNode();
        this.SetNodeId(id);
        this.x = x;
        this.y = y;
        NavDot.SetActive(false);
    }

    public void SetNodeId(int id)
    {
        node = new Table_MagicTowerNode();
        // Id is set through the property first so the icon is drawn from the table row; the lines
        // below copy type, params and count, and Icon is cleared.
        Id = id;
        Table_MagicTowerNode tableNode = Table_MagicTowerNode.getById(id);
        this.node.Id = id;
        this.node.Type = tableNode.Type;
        this.node.Param[0] = tableNode.Param[0];
        this.node.Param[1] = tableNode.Param[1];
        this.node.Count = tableNode.Count;
        this.node.Icon = "";
    }

    public void SetItem(int itemId, int type, int itemCount, int param = -1)
    {
        // Id -1 marks a cell holding an item that is not taken from the node table, so the icon is
        // drawn from this node's own fields; LevelId is taken from the editor's current level.
        node.Id = -1;
        node.Type = type;
        node.Param[0] = itemId;
        node.Param[1] = param;
        node.Count = itemCount;
        node.LevelId = MagicTowerEditorWnd.instance.CurLevelId;
        MagicTowerUtils.SetCellIcon(ItemTexture, TextureAnimation, node);
    }

    public void OnClickItem()
    {
        MagicTowerEditorWnd.instance.OnCellItemClick(this);
    }
}
