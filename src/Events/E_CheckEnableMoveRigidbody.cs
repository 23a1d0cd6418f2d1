/// <summary>
/// Carries one enable flag from its constructor, passing null to ModuleEvent's constructor.
/// </summary>
public class E_CheckEnableMoveRigidbody : ModuleEvent 
{
        public bool enable;
        
        public E_CheckEnableMoveRigidbody(bool enable) : base(null) {
          this.enable = enable;
        }
}
