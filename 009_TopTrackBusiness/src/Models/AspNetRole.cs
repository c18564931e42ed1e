/*
 * Role entity with a string key; ContactService finds roles by Name.
 */
namespace TopTrack.Business.Models
{
    public class AspNetRole
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
