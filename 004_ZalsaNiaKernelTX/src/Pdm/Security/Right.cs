/*
 * Lists access rights as int values numbered in order from Administrate = 0 to Managing = 12, so
 * inserting a member renumbers every member after it.
 */
namespace ZalsaNia.Kernel.TX.Pdm.Security
{
    public enum Right : int
    {
        Administrate,
        Create,
        Read,
        Modify,
        ModifyReferences,
        Export,
        Delete,
        ChangeLifeCycleState,
        PublishToPlm,
        Print,
        ExportForDelivery,

        /// <summary>
        /// Rights on projects.
        /// </summary>
        AddProject,
        Managing
    }
}
