/*
 * Lists the six pet ability kinds, numbered from zero in declaration order.
 */
namespace DorraVex
{
    public enum PetAbilityType
    {
        ShootingAddition,
        Snowstorm,
        Fireball,
        BlackHole,
        Stick,
        ArrowShooting
    }
}
