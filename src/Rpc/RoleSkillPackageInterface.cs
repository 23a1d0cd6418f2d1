/*
 * Declares the remote calls that manage skills: placing one on the skill bar, equipping and
 * unequipping it against a separate uuid, levelling up, enhancing, combining, and recycling.
 */
using hcore;
using hEngine;



public interface RoleSkillPackageInterface {
    [ProtoFunction(1, true, 10000)]
    void setSkillBarPosition([ProtoParam(1)]long skillUuid, [ProtoParam(2)]int pos);

    [ProtoFunction(2, false, 10000)]
    void equip([ProtoParam(1)]long uuid, [ProtoParam(2)]long skillUuid);

    [ProtoFunction(3, false, 10000)]
    void unequip([ProtoParam(1)]long uuid, [ProtoParam(2)]long skillUuid);

    [ProtoFunction(4, false, 10000)]
    void levelUpSkill([ProtoParam(1)]long skillUuid);

    [ProtoFunction(5, false, 10000)]
    bool enhanceSkill([ProtoParam(1)]long skillUuid);

    /// <summary>
    /// Takes an item uuid rather than a skill uuid, unlike the other calls here.
    /// </summary>
    [ProtoFunction(6, false, 10000)]
    void recycle([ProtoParam(1)]long itemUuid);

    /// <summary>
    /// Argument order matters: dstSkillUuid is tag 1 and skillUuid is tag 2.
    /// </summary>
    [ProtoFunction(7, false, 10000)]
    bool combineSkill([ProtoParam(1)]long dstSkillUuid, [ProtoParam(2)]long skillUuid);
}
