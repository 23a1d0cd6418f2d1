/// <summary>
/// Carries the TeamMemberData reference given to its constructor, with null passed to base.
/// </summary>
public class E_PlayerJoinTeam : ModuleEvent 
{
        public TeamMemberData memberData;
        
        public E_PlayerJoinTeam(TeamMemberData memberData) : base(null) {
          this.memberData = memberData;
        }
}
