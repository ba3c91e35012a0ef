/*
 * Maps the scanner's entity types to database tables for Entity Framework 6 code-first. Each
 * configuration class takes its table name from StringTable by a fixed index and declares the
 * primary key and mapped columns. The five payload mappings all derive from BaseDataEntity and map
 * the same shape: an Id key plus LinkId and Data. The migration-history mapping instead marks its
 * long Id as a database identity and maps Version. SpiderDbContext loads these classes through
 * AddFromAssembly when the model is built.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using VelneRio.DomainModel.Entities;

namespace Scanning
{
    internal sealed class ContentEntityConfiguration : EntityTypeConfiguration<ContentEntity>
    {
        public ContentEntityConfiguration()
        {
            ToTable(StringTable.Get(2390));
            HasKey(item => item.Id);
            // These Property calls add no settings, so column type and nullability come from EF
            // conventions for int and byte[].
            Property(item => item.LinkId);
            Property(item => item.Data);
        }
    }

    internal sealed class ResourceEntityConfiguration : EntityTypeConfiguration<ResourceEntity>
    {
        public ResourceEntityConfiguration()
        {
            ToTable(StringTable.Get(2313));
            HasKey(item => item.Id);
            Property(item => item.LinkId);
            Property(item => item.Data);
        }
    }

    internal sealed class InternalLinksEntityConfiguration : EntityTypeConfiguration<InternalLinksEntity>
    {
        public InternalLinksEntityConfiguration()
        {
            ToTable(StringTable.Get(2357));
            HasKey(item => item.Id);
            Property(item => item.LinkId);
            Property(item => item.Data);
        }
    }

    internal sealed class MigrationHistoryEntityConfiguration : EntityTypeConfiguration<MigrationHistoryEntity>
    {
        public MigrationHistoryEntityConfiguration()
        {
            // Version is the only column mapped besides the key, so this table records a schema
            // version per row.
            ToTable(StringTable.Get(60213));
            HasKey(item => item.Id);
            Property(item => item.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(item => item.Version);
        }
    }

    internal sealed class IncomingLinksEntityConfiguration : EntityTypeConfiguration<IncomingLinksEntity>
    {
        public IncomingLinksEntityConfiguration()
        {
            ToTable(StringTable.Get(2343));
            HasKey(item => item.Id);
            Property(item => item.LinkId);
            Property(item => item.Data);
        }
    }

    internal sealed class DocumentEntityConfiguration : EntityTypeConfiguration<DocumentEntity>
    {
        public DocumentEntityConfiguration()
        {
            ToTable(StringTable.Get(2429));
            HasKey(item => item.Id);
            Property(item => item.LinkId);
            Property(item => item.Data);
        }
    }
}
