// Stand-in for Abp.EntityFrameworkCore's repository.
namespace Abp.EntityFrameworkCore;

public class EfCoreRepository<TEntity, TPrimaryKey> : AbpRepositoryBase<TEntity, TPrimaryKey>
    where TEntity : class, IEntity<TPrimaryKey>
{
    private AbpDbContext Context => ((EfCoreUnitOfWork)UnitOfWorkManager.Current).DbContext;

    public override IQueryable<TEntity> GetAll() => Context.Set<TEntity>();

    public override Task<IQueryable<TEntity>> GetAllAsync() => Task.FromResult(GetAll());

    public override TEntity Insert(TEntity entity)
    {
        Context.Add(entity);
        // Saves immediately; Abp's Insert only adds, saving when the unit of work completes.
        Context.SaveChanges();
        return entity;
    }

    public override TEntity Update(TEntity entity) => Context.Update(entity).Entity;

    public override void Delete(TEntity entity) => Context.Remove(entity);

    public override void Delete(TPrimaryKey id) => Delete(Get(id));
}
