/// <summary>
/// Holds a uuid set at construction; level stays zero until something assigns it.
/// </summary>
public class E_GetLevel : ModuleEvent 
{
        public long uuid;
        
        public int level;
        
        public E_GetLevel(long uuid) : base(null) {
          this.uuid = uuid;
        }
}
