/// <summary>The role's items: changes go to the server's RolePackage interface.</summary>
public class RolePackage
{
    public static RolePackage Instance = new RolePackage();

    /// <summary>Puts the media (a video of ownerUuid's, at path) on the video fitment item.</summary>
    public void setFitmentVideo(long itemUuid, long ownerUuid, long mediaUuid, string path)
    {
        ((RolePackageProxy)hcore.System.Instance.CreateProxy("RolePackage", Role.Instance.Uuid)).setFitmentVideo(itemUuid, ownerUuid, mediaUuid, path);
    }
}
