using UnityEngine;

/// <summary>The role's look: the model it wears.</summary>
public class Avatar
{
    public int modelId;
}

/// <summary>The role's avatar.</summary>
public class RoleAvatar
{
    public static RoleAvatar Instance = new RoleAvatar();

    readonly Avatar mAvatar = new Avatar();

    public Avatar getAvatar()
    {
        return mAvatar;
    }
}

/// <summary>The mini-game being played: its mode and level, set by the game's screen before a level starts.</summary>
public class RoleGame
{
    public static RoleGame Instance = new RoleGame();

    public int curMode;
    public int curLevel;
}

/// <summary>The object's body: its model (art, a blank here) with the body's capsule collider. E_EnableCollider
/// switches its colliders.</summary>
public class Entity : LogicComponent
{
    public readonly int modelId;

    public Entity(int modelId)
    {
        this.modelId = modelId;
    }

    public override void Start()
    {
        logicObject.gameObject.AddComponent<CapsuleCollider>();
    }

    public override void OnEvent(ModuleEvent evt)
    {
        E_EnableCollider enable = evt as E_EnableCollider;
        if (enable != null)
        {
            foreach (Collider collider in logicObject.gameObjectTransform.GetComponents<Collider>())
            {
                collider.enabled = enable.enable;
            }
        }
    }
}

/// <summary>The avatar the object is dressed in.</summary>
public class AvatarOwner : LogicComponent
{
    public readonly Avatar avatar;

    public AvatarOwner(Avatar avatar)
    {
        this.avatar = avatar;
    }
}

/// <summary>What the object has equipped.</summary>
public class EquipOwner : LogicComponent
{
}

/// <summary>The object's animations: played by its AnimateGfx.</summary>
public class Animate : LogicComponent
{
    public override void Start()
    {
        logicObject.gameObject.AddComponent<AnimateGfx>();
    }
}
