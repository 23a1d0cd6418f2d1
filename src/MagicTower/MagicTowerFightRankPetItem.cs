/*
 * A pet rank row. It runs the base Init, then shows the pet's object name as the name and the
 * rank's player as the owner. Because Init is declared with new, only calls made through this
 * class reach it.
 */
using hcore;
using UnityEngine;

public class MagicTowerFightRankPetItem : MagicTowerFightRankItem 
{
    public UILabel OwnerNameLabel;

    new public void Init(DynamicRankFullPlayerData score)
    {
        base.Init(score);
        NetInStream netIn = new NetInStream(score.extData);
        MagicTowerPetOnlyRankData rankData = Serializer.Load<MagicTowerPetOnlyRankData>(netIn);

        NameLabel.text = Table_GameObject.getById(rankData.combatInfo.gameObjectId).Name;
        OwnerNameLabel.text = score.name;
    }
}
