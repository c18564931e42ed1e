namespace TopTrack.Business.Models
{
    public partial class Area
    {
    }
}
