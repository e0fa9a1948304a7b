/*
 * A tenant with an int key, a tenancy name and a display name.
 */
namespace Peltafen.Compliance.MultiTenancy;

public class Tenant : Entity
{
    public virtual string TenancyName { get; set; }

    public virtual string Name { get; set; }
}
