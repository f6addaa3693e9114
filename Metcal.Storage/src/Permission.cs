namespace Metcal.Storage
{
    /// <summary>A security group (permission) a signed-in user belongs to.</summary>
    public class Permission
    {
        public string Name { get; set; }
    }
}
