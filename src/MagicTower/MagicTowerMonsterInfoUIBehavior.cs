/*
 * Shows a monster's name, level, combat stats, skills and star rating when the server answers a
 * monster info query. Init registers the reply handler. The handler opens the panel only inside
 * the magic tower scene and passes the monster node id, the attribute buffer and the skill map.
 * OnShowImp fills the labels and sets up the skill container, and OnShow refreshes it so the skill
 * rows are built.
 */
using hcore;
using UnityEngine;
using FrameWork;
using ProtoCommon;
using System.Collections.Generic;

public class MagicTowerMonsterInfoUIBehavior : UIBehavior
{    
	public UILabel NameLabel;
	public UILabel LevelLabel;

	public UILabel HpLabel;
	public UILabel SpLabel;

	public UILabel HAttackLabel;
	public UILabel HDefenseLabel;
	public UILabel MAttackLabel;
	public UILabel MDefenseLabel;
	public UILabel SAttackLabel;
	public UILabel SDefenseLabel;

	public UILabel AgilityLabel;

	public UISprite[] StarFlags;
	public UIWarpContainer SkillContainer;

	[InitOnLoadAttribute]
	static void Init()
	{
		MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgMagicTowerQueryMonsterInfoRet>((ushort)ServerMessageDef.SMSG_MAGICTOWER_QUERY_MONSTER_INFO_RET, delegate (MsgMagicTowerQueryMonsterInfoRet msg)
		{
			if(Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
			{
				ShowUIImp<MagicTowerMonsterInfoUIBehavior>(msg.monsterId, msg.combatAttrData, msg.skills);
			}
		});
	}

	protected override void OnShowImp(params object[] args)
	{
		// The node's first param is the game object id, and its second param is the level shown on
		// the panel.
		Table_MagicTowerNode node = Table_MagicTowerNode.getById((int)args[0]);
		NetBuffer buffer = (NetBuffer)args[1];
		Dictionary<int,int> skills = (Dictionary<int, int>)args[2];

		Table_GameObject monster = Table_GameObject.getById(node.getParamByIndex(0));
		NameLabel.text = monster.Name;
		LevelLabel.text = node.getParamByIndex(1).ToString();
		// The attribute buffer is loaded into a Packet, and each stat is read by its combat
		// attribute key as an int.
		Packet packet = new Packet();
		packet.Load(buffer);
		HpLabel.text = packet.Get<int>(CombatAttrTypeDef.MaxHP).ToString();
		SpLabel.text = packet.Get<int>(CombatAttrTypeDef.MaxSp).ToString();
		HAttackLabel.text = packet.Get<int>(CombatAttrTypeDef.HAttack).ToString();
		HDefenseLabel.text = packet.Get<int>(CombatAttrTypeDef.HDefense).ToString();
		MAttackLabel.text = packet.Get<int>(CombatAttrTypeDef.MAttack).ToString();
		MDefenseLabel.text = packet.Get<int>(CombatAttrTypeDef.MDefense).ToString();
		SAttackLabel.text = packet.Get<int>(CombatAttrTypeDef.SAttack).ToString();
		SDefenseLabel.text = packet.Get<int>(CombatAttrTypeDef.SDefense).ToString();
		AgilityLabel.text = packet.Get<int>(CombatAttrTypeDef.Agility).ToString();

		SkillContainer.listData = skills;
		// Each skill entry arrives as a KeyValuePair of skill id to level. That pair is passed to
		// the row's Init.
		SkillContainer.initializeItem = delegate (GameObject obj, object data)
		{
			var item = obj.GetComponent<MagicTowerMonsterSkillItem>();
			var kv = (KeyValuePair<int, int>)data;
			item.Init(kv.Key, kv.Value);
		};

		// Flags up to index Type - 2, inclusive, are lit and the rest are dimmed to alpha 0.4. For
		// example, Type 4 gives starCount 2, which lights flags 0 to 2.
		int starCount = Table_Creature.getById(monster.CreatureId).Type - 2;
		for(int i = 0; i < StarFlags.Length; ++i)
		{
			StarFlags[i].color = new Color(1, 1, 1, i <= starCount ? 1f : 0.4f);
		}
	}

	protected void OnShow()
	{
		SkillContainer.Refresh();
	}
}
