/// <summary>
/// A hero upgrade that is a skill with a mana cost.
/// </summary>
public interface IVikingSkillUpgrade : IVikingUpgrade
{
    int ManaCost { get; }
}
