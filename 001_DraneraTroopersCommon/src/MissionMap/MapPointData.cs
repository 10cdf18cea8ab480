/*
 * Data holder that carries only an integer id for a map point.
 */
namespace Dranera.Troopers.Common.MissionMap
{
    public class MapPointData
    {
        public int Id { get; set; }
    }
}
