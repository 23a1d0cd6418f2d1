/// <summary>
/// Carries one enable flag, set in the constructor, with a null base argument.
/// </summary>
public class E_CheckEnableControlMoveRigidbody : ModuleEvent 
{
        public bool enable;
        
        public E_CheckEnableControlMoveRigidbody(bool enable) : base(null) {
          this.enable = enable;
        }
}
