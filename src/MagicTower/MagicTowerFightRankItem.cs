/*
 * One row of the fight rank list. Both Init and the pop menu's view action decode the row's extra
 * data according to its sub type. Player-only and multiple rows hold one player's combat info,
 * complete rows hold a player with pets, and pet-only and multiple-pet rows hold one pet. Init
 * shows the level from the decoded attributes. The view action opens the full player window, or
 * for pets it first queries combat attributes and then opens the pet window. The challenge button
 * hands this row's uuid to the rank window.
 */
using hcore;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerFightRankItem : MonoBehaviour 
{
    public UILabel NameLabel;
    public UILabel LevelLabel;

    private DynamicRankFullPlayerData m_rankData;
    
    public void Init(DynamicRankFullPlayerData score)
    {
        m_rankData = score;
        NameLabel.text = score.name;
        
        // Sub types not matched by these branches set only the name.
        if (m_rankData.subType == (int)MagicTowerFightRankSubType.PlayerOnly
            || m_rankData.subType == (int)MagicTowerFightRankSubType.Multiple)
        {
            NetInStream netIn = new NetInStream(m_rankData.extData);
            MagicTowerPlayerOnlyRankData rankData = Serializer.Load<MagicTowerPlayerOnlyRankData>(netIn);
            // The attribute buffer is loaded into a Packet so the level can be read by attribute
            // key.
            Packet playerAttr = new Packet();
            playerAttr.Load(rankData.combatInfo.attrData);

            LevelLabel.text = "Lv " + playerAttr.Get<int>(AttributeTypeDef.Level);
        }
        else if (m_rankData.subType == (int)MagicTowerFightRankSubType.Complete)
        {
            NetInStream netIn = new NetInStream(m_rankData.extData);
            MagicTowerPlayerCompleteRankData rankData = Serializer.Load<MagicTowerPlayerCompleteRankData>(netIn);
            Packet playerAttr = new Packet();
            playerAttr.Load(rankData.playerCombatInfo.attrData);

            LevelLabel.text = "Lv " + playerAttr.Get<int>(AttributeTypeDef.Level);
        }
        else if(m_rankData.subType == (int)MagicTowerFightRankSubType.PetOnly
            || m_rankData.subType == (int)MagicTowerFightRankSubType.MultiplePet)                    
        {
            NetInStream netIn = new NetInStream(m_rankData.extData);
            MagicTowerPetOnlyRankData rankData = Serializer.Load<MagicTowerPetOnlyRankData>(netIn);
            Packet petAttr = new Packet();
            petAttr.Load(rankData.combatInfo.attrData);

            LevelLabel.text = "Lv " + petAttr.Get<int>(AttributeTypeDef.Level);
        }
    }

    public void OnClickItem()
    {
        var items = new List<PopMenuItemInfo>();
        items.Add(new PopMenuItemInfo("查看信息", delegate ()
        {            
            if (m_rankData.subType == (int)MagicTowerFightRankSubType.PlayerOnly 
                || m_rankData.subType == (int)MagicTowerFightRankSubType.Multiple)                    
            {
                NetInStream netIn = new NetInStream(m_rankData.extData);
                MagicTowerPlayerOnlyRankData rankData = Serializer.Load<MagicTowerPlayerOnlyRankData>(netIn);
                
                // Passing null for the pets makes the full player window hide its pet menu.
                MagicTowerFullPlayerInfoUIBehavior.Show(rankData.combatInfo, null);
            }
            else if (m_rankData.subType == (int)MagicTowerFightRankSubType.Complete)
            {
                NetInStream netIn = new NetInStream(m_rankData.extData);
                MagicTowerPlayerCompleteRankData rankData = Serializer.Load<MagicTowerPlayerCompleteRankData>(netIn);
                
                MagicTowerFullPlayerInfoUIBehavior.Show(rankData.playerCombatInfo, rankData.petsCombatInfo);
            }
            else if (m_rankData.subType == (int)MagicTowerFightRankSubType.PetOnly
                || m_rankData.subType == (int)MagicTowerFightRankSubType.MultiplePet)                    
            {
                NetInStream netIn = new NetInStream(m_rankData.extData);
                MagicTowerPetOnlyRankData rankData = Serializer.Load<MagicTowerPetOnlyRankData>(netIn);

                // The pet window needs combat attributes derived from the raw ones, so it opens
                // only when this query's callback returns them.
                RoleScene.Instance.queryCombatInfoByAttr(rankData.combatInfo.gameObjectId, rankData.combatInfo.attrData, delegate (NetBuffer combatAttrData)
                {
                    MagicTowerPetInfoUIBehavior.Show(-1, rankData.combatInfo.gameObjectId, rankData.combatInfo.attrData, combatAttrData, rankData.combatInfo.skillData.skillDatas);
                });
            }
        }));

        EventManager.DispatchEvent(new E_ShowMagicTowerPopMenu(UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition), items, 2, true));
    }

    public void OnBtnChallenge()
    {
        // Challenges are refused with a notice while the current tower table row has a non-zero
        // Type.
        if (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower.Type != 0)
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("秘境中无法进行挑战！"));
        }
        else
        {
            // A non-zero uuid makes this a targeted challenge, for which the rank window schedules
            // no follow-up refresh.
            SingletonUIBehaviour<MagicTowerFightRankUIBehavior>.instance.Challenge(m_rankData.uuid);
        }
    }
}
