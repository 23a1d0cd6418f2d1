/*
 * Defines the event payloads the mini-games pass around as ModuleEvent: level setup with box
 * layouts for the bounce and run games, the jump force, end-of-jump and failure signals, run
 * moves, collider switching and joystick visibility. Each constructor passes null to the
 * ModuleEvent base and stores its arguments in public fields. The events without data carry
 * meaning only by their type, so a receiver tests the type, as Entity.OnEvent does with an as-cast
 * for E_EnableCollider.
 */
using System.Collections.Generic;

// The mini-games' events: what their game screens raise, and the results the scene managers send back.

public class E_BounceLevelStart : ModuleEvent
{
    public bool startGame = false;
    public List<float> boxSizes;
    public List<float> boxPosX;
    public List<float> boxPosY;
    /// <summary>
    /// The three lists are stored as the same references the caller passed, with no copy and no
    /// length check, so later changes the caller makes to them show through the event.
    /// </summary>
    public E_BounceLevelStart(List<float> boxSizes, List<float> boxPosX, List<float> boxPosY, bool startGame) : base(null)
    {
        this.startGame = startGame;
        this.boxSizes = boxSizes;
        this.boxPosX = boxPosX;
        this.boxPosY = boxPosY;
    }
}

public class E_BounceForceChanged : ModuleEvent
{
    public float force = 0;
    public E_BounceForceChanged(float force) : base(null)
    {
        this.force = force;
    }
}

/// <summary>
/// Carries no data; a receiver can tell it apart only by its type.
/// </summary>
public class E_BounceJumpToLast : ModuleEvent
{
    public E_BounceJumpToLast() : base(null)
    {
    }
}

public class E_BounceJumpFailed : ModuleEvent
{
    public E_BounceJumpFailed() : base(null)
    {
    }
}

public class E_FastBounceJumpToLast : ModuleEvent
{
    public E_FastBounceJumpToLast() : base(null)
    {
    }
}

public class E_FastBounceJumpFailed : ModuleEvent
{
    public E_FastBounceJumpFailed() : base(null)
    {
    }
}

public class E_RunLevelStart : ModuleEvent
{
    public bool startGame = false;
    public List<float> boxSizes;
    public List<float> boxPosX;
    public List<float> boxPosY;
    /// <summary>The lane of each box: -1, 0 or 1.</summary>
    public List<int> boxDir;
    /// <summary>
    /// As in E_BounceLevelStart, the lists are kept as passed, and boxDir is simply stored
    /// alongside them.
    /// </summary>
    public E_RunLevelStart(List<float> boxSizes, List<float> boxPosX, List<float> boxPosY, List<int> boxDir, bool startGame) : base(null)
    {
        this.startGame = startGame;
        this.boxSizes = boxSizes;
        this.boxPosX = boxPosX;
        this.boxPosY = boxPosY;
        this.boxDir = boxDir;
    }
}

public class E_RunStartMove : ModuleEvent
{
    public int dir = 0;
    /// <summary>
    /// The direction is stored as given; the constructor does not check its range.
    /// </summary>
    public E_RunStartMove(int dir) : base(null)
    {
        this.dir = dir;
    }
}

public class E_RunToLast : ModuleEvent
{
    public E_RunToLast() : base(null)
    {
    }
}

public class E_RunFailed : ModuleEvent
{
    public E_RunFailed() : base(null)
    {
    }
}

/// <summary>Sent to one logic object: switches its colliders on or off.</summary>
public class E_EnableCollider : ModuleEvent
{
    /// <summary>
    /// Entity.OnEvent applies this value to every Collider on the object's transform, including the
    /// capsule that Entity.Start adds.
    /// </summary>
    public bool enable;
    public E_EnableCollider(bool enable) : base(null)
    {
        this.enable = enable;
    }
}

public class E_ShowJoyStick : ModuleEvent
{
    public E_ShowJoyStick() : base(null)
    {
    }
}

public class E_HideJoyStick : ModuleEvent
{
    public E_HideJoyStick() : base(null)
    {
    }
}
