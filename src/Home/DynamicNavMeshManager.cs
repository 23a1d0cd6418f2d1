// Stand-in for the path-finding plug-in's dynamic navigation mesh: nothing navigates here, so a rebuild is only logged.

public class DynamicNavMeshManager : Singleton<DynamicNavMeshManager>
{
    public void RebuildNavMesh()
    {
        GameLog.Debug("navmesh rebuilt");
    }
}
