/// <summary>Raised when a package's items change (synced, removed, dressed or undressed).</summary>
public class E_PackageChanged : ModuleEvent
{
    public E_PackageChanged() : base(null)
    {
    }
}

