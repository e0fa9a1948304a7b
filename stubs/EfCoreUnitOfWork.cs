// Stand-in for Abp.EntityFrameworkCore's unit of work.
using Abp.Domain.Uow;

namespace Abp.EntityFrameworkCore;

public class EfCoreUnitOfWork : UnitOfWorkBase, ITransientDependency
{
    private readonly IIocResolver _iocResolver;
    private AbpDbContext _dbContext;

    public EfCoreUnitOfWork(IIocResolver iocResolver, IConnectionStringResolver connectionStringResolver, IUnitOfWorkDefaultOptions defaultOptions, IUnitOfWorkFilterExecuter filterExecuter)
        : base(connectionStringResolver, defaultOptions, filterExecuter)
    {
        _iocResolver = iocResolver;
    }

    public AbpDbContext DbContext
    {
        get
        {
            if (_dbContext == null)
            {
                _dbContext = _iocResolver.Resolve<AbpDbContext>();
                _dbContext.Database.BeginTransaction();
            }

            return _dbContext;
        }
    }

    public override void SaveChanges() => _dbContext?.SaveChanges();

    /// <summary>
    /// Saves synchronously; Abp's unit of work awaits the context's SaveChangesAsync.
    /// </summary>
    public override Task SaveChangesAsync() => Task.FromResult(_dbContext?.SaveChanges());

    protected override void CompleteUow()
    {
        SaveChanges();
        _dbContext?.Database.CommitTransaction();
    }

    protected override Task CompleteUowAsync()
    {
        CompleteUow();
        return Task.CompletedTask;
    }

    protected override void DisposeUow() => _iocResolver.Release(_dbContext);
}
