/*
 * Names the two mob kinds, Green and Yellow, as an enum.
 */
namespace Assets.Common.Entities
{
    public enum MobTypes  { Green, Yellow }
}
