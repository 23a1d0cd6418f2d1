/*
 * Moves the player sprite across the tower grid one cell at a time. Move either jumps straight to
 * the path's last cell when MoveDirectly is set, or queues the cells for MoveNext, which starts a
 * tween to the next cell. OnTweenMoveComplete, whose summary marks the end of one cell's
 * animation, calls MoveNext again until the queue is empty. Every visited cell is collected in
 * mAllMovePath and sent as one message when movement ends. Init sets the gender prefix that all
 * sprite names use, so it must run before moving.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicTowerPlayerItem : MonoBehaviour
{
    public UISprite PlayerIcon;
    public UISpriteAnimation PlayerAnimation;
    public TweenPosition MoveTween;
    public int x;
    public int y;

    private string mPre;
    /// <summary>
    ///  要移动的路径格子
    /// </summary>
    private List<MagicTowerCellItem> mPaths;
    /// <summary>
    /// 当前移动的格子
    /// </summary>
    private MagicTowerCellItem mCurrStep;

    private Transform mTransform;
    public Transform Transform
    {
        get
        {
            // Looks up the component transform once and reuses it afterwards.
            if (mTransform == null) { mTransform = transform; }
            return mTransform;
        }
    }

    private bool mIsMoving = false;
    public bool IsMoving
    {
        get { return mIsMoving; }
    }

    private System.Action mMoveComplete;

    public void Init()
    {
        if (Role.Instance.Gender == (int)PlayerGender.Male)
            mPre = "m";
        else
            mPre = "f";
        // Shows the first downward frame, for example "mdown0" for a male role.
        PlayerIcon.spriteName = mPre + "down0";
        PlayerAnimation.enabled = false;
        MoveTween.enabled = false;
    }

    public void SetPosition(int x,int y)
    {
        this.x = x; this.y = y;
        Transform.localPosition = MagicTowerMainWnd.instance.GetCellPos(x, y);

        UIWarpContainer container = MagicTowerMainWnd.instance.CellContainer;
        float tweenX = Transform.localPosition.x;
        float tweenY = Transform.localPosition.y;
        // Half the grid's pixel size minus half the screen, for example 100 * 11 / 2 - 720 / 2 =
        // 190, bounds the view centre so the panel never scrolls past the grid edge.
        float limitX = container.ItemGrid.cellWidth * MagicTowerUtils.TowerWidth / 2 - UIManager.ScreenWidth / 2;
        float limitY = container.ItemGrid.cellHeight * MagicTowerUtils.TowerHeight / 2 - UIManager.ScreenHeight / 2;
        tweenX = Mathf.Min(tweenX, limitX);
        tweenX = Mathf.Max(tweenX, -limitX);
        tweenY = Mathf.Min(tweenY, limitY);
        tweenY = Mathf.Max(tweenY, -limitY);

        var pos = container.ItemScrollView.panel.cachedTransform.localPosition;
        // Shifting the panel opposite to the player while offsetting the clip by the same amount
        // keeps the visible window in place and centres it on the player.
        container.ItemScrollView.panel.cachedTransform.localPosition = new UnityEngine.Vector3(-tweenX, -tweenY, 0);
        container.ItemScrollView.panel.clipOffset = new Vector2(tweenX, tweenY);
    }
    
    public void Move(List<MagicTowerCellItem> paths,System.Action callback=null)
    {
        mMoveComplete = callback;

        if (MagicTowerMainWnd.instance.MoveDirectly)
        {
            mAllMovePath = new List<MagicTowerCellItem>(paths);
            SetPosition(paths[paths.Count - 1].x, paths[paths.Count - 1].y);
            SyncMoveStateToServer();
            if (mMoveComplete != null) { mMoveComplete(); }
            return;
        }
        // Copies the list because MoveNext removes entries with RemoveAt.
        mPaths = new List<MagicTowerCellItem>(paths);
        PlayerAnimation.enabled = true;
        MoveTween.enabled = true;

        // If a move is already running, the new queue simply replaces the old one, and the current
        // tween's completion carries on with it.
        if (!mIsMoving)
        {
            MoveNext();
        }
    }

    List<MagicTowerCellItem> mAllMovePath = new List<MagicTowerCellItem>();

    private void SyncMoveStateToServer()
    {
        List<Vector3f> path = new List<Vector3f>();
        // The current level id is carried in the third component.
        foreach(var item in mAllMovePath) { path.Add(new Vector3f(item.x, item.y, (float)MagicTowerMainWnd.instance.CurLevelId)); }
        RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerPlayerMove(path));
        mAllMovePath.Clear();
    }

    /// <summary>
    /// 一格移动动画完成
    /// </summary>
    public void OnTweenMoveComplete()
    {
        MoveNext();
    }


    private void MoveNext()
    {
        if (mPaths.Count==0)
        {
            mIsMoving = false;
            PlayerAnimation.ResetToBeginning();
            PlayerAnimation.enabled = false;
            MoveTween.enabled = false;
            SyncMoveStateToServer();
            if (mMoveComplete != null) { mMoveComplete(); return; }
        }
        else
        {
            mIsMoving = true;
            mCurrStep = mPaths[0];
            mPaths.RemoveAt(0);
            mAllMovePath.Add(mCurrStep);
            MoveTween.from = Transform.localPosition;
            MoveTween.to = mCurrStep.Transform.localPosition;
            MoveTween.ResetToBeginning();
            MoveTween.PlayForward();

            // Compares the new cell against the old coordinates before they are updated;
            // horizontal moves are checked first, and staying in the same cell keeps the previous
            // prefix.
            if (mCurrStep.x < x) PlayerAnimation.namePrefix = mPre + "left";
            else if (mCurrStep.x > x)PlayerAnimation.namePrefix = mPre + "right";
            else if (mCurrStep.y < y)PlayerAnimation.namePrefix = mPre + "front";
            else if (mCurrStep.y > y) PlayerAnimation.namePrefix = mPre + "down";

            // The grid position updates when the tween starts, not when it finishes.
            x = mCurrStep.x;
            y = mCurrStep.y;
        }
    }
}
