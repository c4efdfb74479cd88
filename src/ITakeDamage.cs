/// <summary>
/// Lets any implementing object receive damage described by a DamageStruct.
/// </summary>
public interface ITakeDamage
{
    void Take_Damage(DamageStruct _damage);
}
