namespace LogicModule { }

// The path-finding plug-in's namespace: ClientLogic.cs imports it and uses nothing from it.
namespace Pathfinding { }

/// <summary>
/// An object of the game's logic (player, pet, monster, furniture) with its components.
/// </summary>
public class LogicObject
{
}
