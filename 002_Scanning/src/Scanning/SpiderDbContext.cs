using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;
using VelneRio.DomainModel.Entities;

namespace Scanning
{
    /// <summary>
    /// EF context over the SQLite file. Entity mappings are picked up from this assembly rather
    /// than listed by hand.
    /// </summary>
    internal sealed class SpiderDbContext : DbContext, IWritableDbContext
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="T:Scanning.SpiderDbContext"/>, используя указанное подключение к базе данных.
        /// </summary>
        /// <param name="connectionProvider">Поставщик подключения к базе данных, используемого для доступа к данным.</param>
        public SpiderDbContext(IDbConnectionProvider connectionProvider)
            : base(connectionProvider.GetConnection(), true)
        {
            // With lazy loading and automatic change detection off, modified entities must be
            // marked explicitly or changes are not saved.
            Configuration.LazyLoadingEnabled = false;
            Configuration.AutoDetectChangesEnabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // Any EntityTypeConfiguration in this assembly is registered, so a new mapping class
            // takes effect just by existing.
            modelBuilder.Configurations.AddFromAssembly(typeof(MigrationHistoryEntityConfiguration).Assembly);
            // Payload tables without a mapping class of their own take the conventional name.
            foreach (var type in typeof(SpiderDbContext).Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(BaseDataEntity))))
                modelBuilder.RegisterEntityType(type);
        }

        /// <summary>
        /// Reads without tracking, so what is read is never written back.
        /// </summary>
        public IQueryable<TEntity> Query<TEntity>() where TEntity : class => Set<TEntity>().AsNoTracking();

        public void Add<T>(T entity) where T : class => Set<T>().Add(entity);

        /// <summary>
        /// The rows are deleted by the next Push.
        /// </summary>
        public void Clear<T>() where T : class => Set<T>().RemoveRange(Set<T>());

        public void Push() => SaveChanges();
    }
}
