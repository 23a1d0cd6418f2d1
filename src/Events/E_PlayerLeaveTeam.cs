/// <summary>
/// Carries one member uuid, set by the constructor, on a ModuleEvent built with null.
/// </summary>
public class E_PlayerLeaveTeam : ModuleEvent 
{
        public long memberUuid;
        
        public E_PlayerLeaveTeam(long memberUuid) : base(null) {
          this.memberUuid = memberUuid;
        }
}
