/*
 * Lists the creatures belonging to camp CampId in a scrolling container, with the player's own
 * object placed first. Refresh gathers the ids of every logic object that has both a Creature and
 * a CampOwner with a matching camp, and rebuilds the container only when that list differs from
 * the one already shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrameWork.Event;
using hcore;
using MainLogic;
using UnityEngine;

public class MagicTowerCombatCampInfoPanel : UIMonoBehaviour
{
    public UIWarpContainer WarpContainer;
    public int CampId;

    void OnEnable()
    {
        // Clearing listData forces the check below to rebuild on every enable.
        WarpContainer.listData = null;
        Refresh();
    }

    void Update()
    {
        // Rebuilds every frame while the combat UI cannot be hidden; the check for the same ids
        // keeps it cheap.
        if (!MagicTowerCombatUIBehavior.CanHide)
            Refresh();
    }

    void Refresh()
    {
        List<int> objects = new List<int>();
        foreach (LogicObject o in Singleton<LogicObjectManager>.instance.AllLogicObjects.Values)
        {
            if (o.GetComponent<Creature>() != null)
            {
                CampOwner campOwner = o.GetComponent<CampOwner>();
                if (campOwner != null && campOwner.CampId == CampId)
                {
                    //主角排在第一个
                    if (o.GetComponent<Player>() != null)
                        objects.Insert(0, o.logicObjectId);
                    else
                        objects.Add(o.logicObjectId);
                }
            }
        }
        //进入职业系统后item高度+20
        if (WarpContainer.listData != null && WarpContainer.listData.Cast<int>().SequenceEqual(objects))
            return;
        // Rows are 120 high once the role's level reaches MagicTowerUtils.SpriteLevel, else 100;
        // the height is applied only when the id list changes, since equal lists return above.
        WarpContainer.ItemGrid.cellHeight = Role.Instance.logicObject.GetComponent<Creature>().Level >= MagicTowerUtils.SpriteLevel ? 120 : 100;
        WarpContainer.listData = objects;
        WarpContainer.initializeItem = (GameObject obj, object data) =>
        {
            // Each row receives its logic object id, stored in listData as a boxed int.
            obj.GetComponent<MagicTowerCombatCampItem>().Init((int)data);
        };
        WarpContainer.Refresh();
    }
}
