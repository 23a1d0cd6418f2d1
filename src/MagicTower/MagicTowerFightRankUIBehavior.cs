/*
 * Drives the fight rank window. Top toggles choose the area and left toggles choose the rank type,
 * and the properties below derive the rank id, the zone filter and the reward keys from whichever
 * toggles are on. Refresh loads the dynamic rank and places the result in one of three containers,
 * picking the row type by rank type. Challenges are sent as simulation messages, and an untargeted
 * challenge schedules one more refresh. The help text is built from the selected tab names and the
 * reward table.
 */
using hcore;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerFightRankUIBehavior : SingletonUIBehaviour<MagicTowerFightRankUIBehavior>
{
    public UIToggle[] RankTopMenu;
    public UIToggle[] RankLeftMenu;
    public UIWarpContainer RankContainer;
    public UIWarpContainer PetRankContainer;
    public UIWarpContainer CompleteGameRankContainer;
    public GameObject ChallengeButton;
    public UIToggle CompleteGameRankLeftMenu;

    private int RankAreaId
    {
        get
        {
            // Top tabs 0 and 2 restrict the rank to the current zone. Tabs 1 and 3, or no tab at
            // all, give -1, which getRewardDescs turns into the _g key part.
            if (RankTopMenu[0].value || RankTopMenu[2].value)
            {
                return IdentityGenerator.ZoneId;
            }

            return -1;
        }
    }
    private int RankAreaType
    {
        get
        {
            // Returns the index of the first selected top tab, or 0 when none is selected.
            for (int i = 0; i < RankTopMenu.Length; ++i)
            {
                if (RankTopMenu[i].value)
                {
                    return i;
                }
            }

            return 0;
        }
    }
    private string RankAreaTypeName
    {
        get
        {
            for (int i = 0; i < RankTopMenu.Length; ++i)
            {
                if (RankTopMenu[i].value)
                {
                    return RankTopMenu[i].GetComponentInChildren<UILabel>().text;
                }
            }

            return "";
        }
    }
    private int RankType
    {
        get
        {
            // The rank type comes from the Index component on the selected left toggle, not from
            // the toggle's position in the array.
            for (int i = 0; i < RankLeftMenu.Length; ++i)
            {
                if (RankLeftMenu[i].value)
                {
                    return RankLeftMenu[i].GetComponent<Index>().index;
                }
            }

            return 0;
        }
    }
    private string RankTypeName
    {
        get
        {
            for (int i = 0; i < RankLeftMenu.Length; ++i)
            {
                if (RankLeftMenu[i].value)
                {
                    return RankLeftMenu[i].GetComponentInChildren<UILabel>().text;
                }
            }

            return "";
        }
    }
    private int RankDynamicType
    {
        get 
        {
            // Top tabs 0 and 1 fold the player's level into the id. For example, rank type 3 at
            // level 40 gives 8880000 + 600 + 40 = 8880640. Other tabs give 8888000 plus the rank
            // type, e.g. 8888003. Levels below 200 keep the ids of different rank types apart.
            if (RankTopMenu[0].value || RankTopMenu[1].value)
            {
                return 8880000 + RankType * 200 + Role.Instance.logicObject.GetComponent<Creature>().Level;
            }
            return 8888000 + RankType;
        }    
    }

    protected override void OnShowImp(params object[] args)
    {
        // Each opening resets the window to top tab 1 and the first left tab before loading.
        RankTopMenu[1].Set(true);
        RankLeftMenu[0].Set(true);
        Refresh();
    }

    private void Refresh()
    {
        RoleRank.Instance.loadDynamicRank(RankDynamicType, RankAreaId, delegate (List<DynamicRankFullPlayerData> ranks)
        {
            // The callback reads the toggles again when the rank arrives. Only the container for
            // that type stays active, and it gets the list and a builder for its own row
            // component.
            if (RankType == (int)MagicTowerFightRankSubType.PetOnly
                || RankType == (int)MagicTowerFightRankSubType.MultiplePet)
            {
                PetRankContainer.gameObject.SetActive(true);
                RankContainer.gameObject.SetActive(false);
                CompleteGameRankContainer.gameObject.SetActive(false);

                PetRankContainer.listData = ranks;
                PetRankContainer.initializeItem = delegate (GameObject obj, object data)
                {
                    obj.GetComponent<MagicTowerFightRankPetItem>().Init((DynamicRankFullPlayerData)data);
                };
                PetRankContainer.Refresh();
            }
            else if (RankType == (int)MagicTowerFightRankSubType.CompleteGame)
            {
                PetRankContainer.gameObject.SetActive(false);
                RankContainer.gameObject.SetActive(false);
                CompleteGameRankContainer.gameObject.SetActive(true);

                CompleteGameRankContainer.listData = ranks;
                CompleteGameRankContainer.initializeItem = delegate (GameObject obj, object data)
                {
                    obj.GetComponent<MagicTowerFightRankCompleteGameItem>().Init((DynamicRankFullPlayerData)data);
                };
                CompleteGameRankContainer.Refresh();
            }
            else
            {
                PetRankContainer.gameObject.SetActive(false);
                RankContainer.gameObject.SetActive(true);
                CompleteGameRankContainer.gameObject.SetActive(false);

                RankContainer.listData = ranks;
                RankContainer.initializeItem = delegate (GameObject obj, object data)
                {
                    obj.GetComponent<MagicTowerFightRankItem>().Init((DynamicRankFullPlayerData)data);
                };
                RankContainer.Refresh();
            }

            // The untargeted challenge button appears only for an empty list outside the
            // completed-game type. The completed-game left tab appears only on top tabs 2 and 3.
            ChallengeButton.SetActive(ranks.Count == 0 && RankType != (int)MagicTowerFightRankSubType.CompleteGame);
            CompleteGameRankLeftMenu.gameObject.SetActive(RankAreaType == 2 || RankAreaType == 3);
        });        
    }

    public void OnClickRankTopMenu()
    {
        if (RankAreaType == 0 || RankAreaType == 1)
        {
            // Top tabs 0 and 1 hide the completed-game tab, so if that tab was selected the first
            // left tab is selected instead.
            if (CompleteGameRankLeftMenu.gameObject.activeSelf && CompleteGameRankLeftMenu.value)
            {
                RankLeftMenu[0].Set(true);
            }
        }

        // Refresh is queued through MainLogic.Post rather than run inside the click handler.
        MainLogic.Instance.Post(delegate ()
        {
            Refresh();
        });
    }
    
    public void OnClickRankLeftMenu()
    {
        MainLogic.Instance.Post(delegate ()
        {
            Refresh();
        });
    }

    public void OnBtnChallenge()
    {
        Challenge(0);
    }

    public void Challenge(long targetUuid)
    {
        Action refresh = delegate ()
        {
            // A targetUuid of 0 means an untargeted challenge from the window's own button. Only
            // in that case is the list refreshed again by a timer. The timer is given this
            // component and skips Refresh if the component is no longer valid.
            if (targetUuid == 0)
            {
                Singleton<TimerManager>.instance.AddTimer(delegate (object obj)
                {
                    if (!Expand.IsValid(obj))
                    {
                        return;
                    }

                    Refresh();
                }, this, 1f, 1, 0f);
            }
        };

        if (RankType == (int)MagicTowerFightRankSubType.PetOnly
            || RankType == (int)MagicTowerFightRankSubType.MultiplePet)
        {
            // Pet ranks need a pet to be chosen first. A pet that is not carried is refused with a
            // notice, and nothing is sent.
            MagicTowerUtils.ChoosePet(delegate (long uuid)
            {
                if (RolePetPackage.Instance.getByUuid(uuid).petData.carry == false)
                {
                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice("该魔宠未出战，无法进行角斗！"));
                    return;
                }

                RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerChallenge(RankAreaType, RankType, uuid, targetUuid));
                refresh();
            });
        }
        else
        {
            // Other rank types challenge with the player's tower uuid.
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerChallenge(RankAreaType, RankType, RoleMagicTower.Instance.Uuid, targetUuid));
            refresh();
        }
    }

    public void OnBtnHelp()
    {
        if (RankType == (int)MagicTowerFightRankSubType.CompleteGame)
        {
            EventManager.DispatchEvent(new E_ShowMagicTowerHelpBox("#165", "#942"));
            return;
        }

        // Outside the completed-game type, the help text is string 942 followed by a parsed
        // template filled with the tab names and the rewards for ranks 3 and 10.
        string decContent = "#968#" + RankAreaTypeName + "#" + RankTypeName + "#"
            + getRewardDescs(3) + "#"
            + getRewardDescs(10);

        EventManager.DispatchEvent(new E_ShowMagicTowerHelpBox("#165", StrDictionary.GetStr(942)+"\n"+StrDictionary.ParseStr(decContent)));
    }

    private string getRewardDescs(int rank)
    {
        // The key is built from the rank type, then _g when the area id is -1, then _l for top
        // tabs 0 and 1, then the rank. Rank type 2 at rank 3 gives 2_g_l_3 on tab 1, 2_l_3 on tab
        // 0, 2_3 on tab 2 and 2_g_3 on tab 3.
        string rewardIdStr = RankType.ToString();
        if (RankAreaId == -1)
        {
            rewardIdStr += "_g";
        }
        if (RankAreaType == 0 || RankAreaType == 1)
        {
            rewardIdStr += "_l";
        }
        rewardIdStr += "_" + rank;
        Table_MagicTowerRankReward tableReward = Table_MagicTowerRankReward.getByRankRewardId(rewardIdStr);

        List<int> itemIds = new List<int>();
        List<int> itemCounts = new List<int>();

        int level = Role.Instance.logicObject.GetComponent<Creature>().Level;
        // Item ids and counts are resolved against the player's level, and the first id of zero or
        // below ends the list.
        for (int i = 0; i < tableReward.GetRewardItemId_Count(); ++i)
        {
            int itemId = SimulationUtil.parseItemId(tableReward.getRewardItemId_ByIndex(i), level);
            if (itemId <= 0)
            {
                break;
            }
            int itemCount = SimulationUtil.parseComplexValue(tableReward.getRewardItemCount_ByIndex(i), 0, level);
            itemIds.Add(itemId);
            itemCounts.Add(itemCount);
        }

        return ItemUtils.GetItemsDesc(itemIds, itemCounts);
    }
}
