namespace TopTrack.Business.Models
{
    public partial class Application
    {
    }
}
