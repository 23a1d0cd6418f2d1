/*
 * One skill row in the pet info window: it shows the skill's name, full description and level, and
 * keeps the owner uuid and skill data so a level-up click can open the skill enhance window for
 * that skill.
 */
using UnityEngine;

public class MagicTowerPetSkillItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public UILabel LevelLabel;

    private long ownerUuid = 0;
    private SkillData _skillData = null;

    public void Init(long ownerUuid, SkillData skillData)
    {
        this.ownerUuid = ownerUuid;
        _skillData = skillData;

        NameLabel.text = Table_Skill.getById(skillData.skillid).Name;
        DescLabel.text = MagicTowerUtils.GetSkillFullDesc(skillData.skillid, skillData.level);
        LevelLabel.text = "Lv " + skillData.level;
    }

    public void OnClickLevelUp()
    {
        // another player's pet (owner 0): its skills are not the player's to enhance
        if (ownerUuid == 0)
        {
            return;
        }
        MagicTowerSkillEnhanceUIBehavior.Show(ownerUuid, _skillData);
    }
}
