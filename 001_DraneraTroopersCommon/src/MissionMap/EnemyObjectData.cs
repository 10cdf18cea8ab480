/*
 * Interaction object data extended with an integer rating and a skill-name weapon.
 */
namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class EnemyObjectData: InteractionObjectData
    {
        public int Rating { get; set; }
        
        public SkillName Weapon { get; set; }
    }
}
