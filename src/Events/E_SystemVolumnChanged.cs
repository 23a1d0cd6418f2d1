/// <summary>
/// Carries one volumn value from its constructor, passing null to the ModuleEvent base.
/// </summary>
public class E_SystemVolumnChanged : ModuleEvent 
{
        public float volumn;
        
        public E_SystemVolumnChanged(float volumn) : base(null) {
          this.volumn = volumn;
        }
}
