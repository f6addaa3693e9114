/*
 * Holds one settable name for a permission.
 */
namespace MetConnect.Storage
{
    class Permission
    {
        public string Name { get; set; }
    }
}
