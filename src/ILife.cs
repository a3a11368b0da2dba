/// <summary>
/// A life component that can also be healed and damaged.
/// </summary>
public interface ILife:ILifeComponent {
    void Heal(int heal);
    void TakeDamage(int hitPower);
}
