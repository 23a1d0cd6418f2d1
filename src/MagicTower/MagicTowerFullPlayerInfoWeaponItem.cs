/*
 * One weapon row, showing the item name, the item's tips followed by a level-based weapon
 * description, and the weapon level.
 */
using UnityEngine;

public class MagicTowerFullPlayerInfoWeaponItem : UIMonoBehaviour 
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public UILabel LevelLabel;

    public void Init(WeaponData weaponData)
    {
        NameLabel.text = Table_Item.getById(weaponData.weaponid).Name;
        DescLabel.text = Table_Item.getById(weaponData.weaponid).Tips + MagicTowerUtils.GetWeaponDesc(weaponData.weaponid, weaponData.level);
        LevelLabel.text = weaponData.level.ToString();
    }
}
