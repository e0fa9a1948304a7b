/*
 * Exposes every user as a query through the injected user repository.
 */
namespace Peltafen.Compliance.Authorization.Users;

public class UserManager : DomainService
{
    public IRepository<User, long> UserRepository { get; set; }

    public IQueryable<User> Users => UserRepository.GetAll();
}
