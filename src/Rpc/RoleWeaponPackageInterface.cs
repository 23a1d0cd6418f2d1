/*
 * Declares the weapon remote calls: equipping and unequipping against a separate uuid, enhancing
 * and combining with a bool result, and recycling by item uuid.
 */
using hcore;
using hEngine;



public interface RoleWeaponPackageInterface {
    [ProtoFunction(1, false, 10000)]
    void equip([ProtoParam(1)]long uuid, [ProtoParam(2)]long weaponUuid);

    [ProtoFunction(2, false, 10000)]
    void unequip([ProtoParam(1)]long uuid, [ProtoParam(2)]long weaponUuid);

    [ProtoFunction(3, false, 10000)]
    bool enhanceWeapon([ProtoParam(1)]long weaponUuid);

    [ProtoFunction(4, false, 10000)]
    bool combineWeapon([ProtoParam(1)]long dstWeaponUuid, [ProtoParam(2)]long weaponUuid);

    /// <summary>
    /// Takes an item uuid, not a weapon uuid, as in the skill interface.
    /// </summary>
    [ProtoFunction(5, false, 10000)]
    void recycle([ProtoParam(1)]long itemUuid);
}
