/*
 * Declares the stored entity types. BaseDataEntity gives each payload table an int Id, an int
 * LinkId and a byte array Data. Its subclasses are empty and differ only by type, which lets each
 * one map to its own table. MigrationHistoryEntity stands apart, with a long Id and an int
 * Version.
 */
namespace VelneRio.DomainModel.Entities
{
    public abstract class BaseDataEntity
    {
        protected BaseDataEntity()
        {
        }

        public int Id { get; set; }

        public int LinkId { get; set; }

        /// <summary>
        /// The payload is kept as raw bytes and is not interpreted by these types.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public class ExternalLinksEntity : BaseDataEntity
    {
    }

    public class InternalLinksEntity : BaseDataEntity
    {
    }

    public class IncomingLinksEntity : BaseDataEntity
    {
    }

    public class MigrationHistoryEntity
    {
        public long Id { get; set; }

        public int Version { get; set; }
    }
}

namespace Scanning
{
    using VelneRio.DomainModel.Entities;

    /// <summary>
    /// These subclasses have no configuration class of their own. Through SpiderDbContext's
    /// reflection loop over BaseDataEntity subclasses they can enter the model under conventional
    /// table names.
    /// </summary>
    internal sealed class ScriptEntity : BaseDataEntity
    {
    }

    internal sealed class StylesheetEntity : BaseDataEntity
    {
    }

    internal sealed class ImageEntity : BaseDataEntity
    {
    }

    internal sealed class FontEntity : BaseDataEntity
    {
    }

    internal sealed class RedirectEntity : BaseDataEntity
    {
    }

    internal sealed class CanonicalEntity : BaseDataEntity
    {
    }

    internal sealed class ContentEntity : BaseDataEntity
    {
    }

    internal sealed class ResourceEntity : BaseDataEntity
    {
    }

    internal sealed class DocumentEntity : BaseDataEntity
    {
    }
}
