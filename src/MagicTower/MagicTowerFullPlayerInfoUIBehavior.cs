/*
 * Holds the player and pet combat infos passed to Show. The attribute, skill, weapon and pet
 * panels read them from this singleton when they are enabled.
 */
using hcore;
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerFullPlayerInfoUIBehavior : SingletonUIBehaviour<MagicTowerFullPlayerInfoUIBehavior>
{
    public GameObject PetMenu;
    public CombatObjectInfo playerCombatInfo;
    public Dictionary<long, CombatObjectInfo> petCombatInfos;

    public static void Show(CombatObjectInfo playerCombatInfo, Dictionary<long, CombatObjectInfo> petCombatInfos)
    {
        ShowUIImp<MagicTowerFullPlayerInfoUIBehavior>(playerCombatInfo, petCombatInfos);
    }

    protected override void OnShowImp(params object[] args)
    {
        playerCombatInfo = (CombatObjectInfo)args[0];
        petCombatInfos = (Dictionary<long, CombatObjectInfo>)args[1];
        
        // A null pet dictionary, as passed for player-only ranks, hides the pet menu.
        PetMenu.SetActive(petCombatInfos != null);
    }
}
