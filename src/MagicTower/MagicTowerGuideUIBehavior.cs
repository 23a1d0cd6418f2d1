/// <summary>
/// A window type that adds nothing to UIBehavior.
/// </summary>
public class MagicTowerGuideUIBehavior : UIBehavior
{

}
