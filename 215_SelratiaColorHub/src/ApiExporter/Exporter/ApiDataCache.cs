/*
 * Holds ten bounded producer/consumer queues for export DTOs and alias ids, each created with a
 * capacity of 100, so a producer blocks whenever its queue is full until a consumer catches up.
 * Callers read the queues through properties, and only this class can replace them. Reset and the
 * single-buffer reset methods dispose the current collection and install a new empty one, which
 * drops anything still queued. Dispose disposes all ten and does not replace them.
 */
using System.Collections.Concurrent;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.ApiExporter.Exporter
{
    /// <summary>
    /// Owns every collection it exposes: because the setters are private, instances are created and
    /// disposed only here, in the constructor, Dispose and the reset methods.
    /// </summary>
    public class ApiDataCache : IDisposable
    {
        #region CONTRUCTORS
        public ApiDataCache()
        {

            // The argument is a bounded capacity, not an initial size: once 100 items are held,
            // Add blocks the producer until a consumer takes one, which caps memory while export
            // stages run at different speeds.
            ProductBuffer = new BlockingCollection<ProductApiDto>(ProductBlockingCollectionBufferSize);
            CollectionBuffer = new BlockingCollection<CollectionApiDto>(CollectionBlockingCollectionBufferSize);
            ShadeBuffer = new BlockingCollection<ShadeApiDto>(ShadeBlockingCollectionBufferSize);
            ProductAliasIdsBuffer = new BlockingCollection<Guid>(ProductAliasIdsBlockingCollectionBufferSize);
            CollectionAliasIdsBuffer = new BlockingCollection<Guid>(CollectionAliasIdsBlockingCollectionBufferSize);
            SingleShadeBuffer = new BlockingCollection<SingleShadeAliasDetail>(SingleShadeBlockingCollectionBufferSize);
            // The single-shade alias-id buffer uses the single-shade capacity constant, so
            // changing that constant resizes both buffers.
            SingleShadeAliasIdsBuffer = new BlockingCollection<Guid>(SingleShadeBlockingCollectionBufferSize);
            // Likewise, the collections-with-shades buffer uses the collection capacity constant.
            CollectionWithShadesBuffer = new BlockingCollection<CollectionWithShadesApiDto>(CollectionBlockingCollectionBufferSize);
            ColorAssignmentBuffer = new BlockingCollection<ColorAssignmentApiDto>(ColorAssignmentBlockingCollectionBufferSize);
            RecipeBuffer = new BlockingCollection<RecipeApiDto>(RecipeBlockingCollectionBufferSize);
        }


        #endregion
        #region PUBLIC PROPERTIES
        public BlockingCollection<ProductApiDto> ProductBuffer { get; private set; }
        public BlockingCollection<Guid> ProductAliasIdsBuffer { get; private set; }
        public BlockingCollection<SingleShadeAliasDetail> SingleShadeBuffer { get; private set; }
        public BlockingCollection<Guid> SingleShadeAliasIdsBuffer { get; private set; }
        public BlockingCollection<CollectionApiDto> CollectionBuffer { get; private set; }
        public BlockingCollection<Guid> CollectionAliasIdsBuffer { get; private set; }
        public BlockingCollection<CollectionWithShadesApiDto> CollectionWithShadesBuffer { get; private set; }
        public BlockingCollection<ColorAssignmentApiDto> ColorAssignmentBuffer { get; private set; }
        public BlockingCollection<RecipeApiDto> RecipeBuffer { get; private set; }
        public BlockingCollection<ShadeApiDto> ShadeBuffer { get; private set; }
        #endregion PUBLIC PROPERTIES

        #region BufferSizes

        /// <summary>
        /// Every capacity is 100, and each constant bounds only its own buffer except where the
        /// constructor and the resets share one between two buffers.
        /// </summary>
        private const int ProductBlockingCollectionBufferSize = 100;
        private const int CollectionBlockingCollectionBufferSize = 100;
        private const int ShadeBlockingCollectionBufferSize = 100;
        private const int ProductAliasIdsBlockingCollectionBufferSize = 100;
        private const int CollectionAliasIdsBlockingCollectionBufferSize = 100;
        private const int SingleShadeBlockingCollectionBufferSize = 100;
        private const int ColorAssignmentBlockingCollectionBufferSize = 100;
        private const int RecipeBlockingCollectionBufferSize = 100;
        #endregion BufferSizes
        #region PUBLIC METHODS
        /// <summary>
        /// Disposes all ten buffers without replacing them, so the properties keep pointing at
        /// disposed collections and any later Add or Take on them throws ObjectDisposedException;
        /// the cache cannot be used again afterwards.
        /// </summary>
        public void Dispose()
        {
            ProductBuffer.Dispose();
            CollectionBuffer.Dispose();
            ShadeBuffer.Dispose();
            ProductAliasIdsBuffer.Dispose();
            CollectionAliasIdsBuffer.Dispose();
            SingleShadeBuffer.Dispose();
            SingleShadeAliasIdsBuffer.Dispose();
            CollectionWithShadesBuffer.Dispose();
            ColorAssignmentBuffer.Dispose();
            RecipeBuffer.Dispose();

        }

        /// <summary>
        /// Replaces all ten buffers with empty ones of the same capacities and drops any queued
        /// items; each old instance is disposed first so its wait handles are released before the
        /// reference is overwritten.
        /// </summary>
        public void Reset()
        {
            ProductBuffer.Dispose();
            CollectionBuffer.Dispose();
            ShadeBuffer.Dispose();
            ProductAliasIdsBuffer.Dispose();
            CollectionAliasIdsBuffer.Dispose();
            SingleShadeBuffer.Dispose();
            SingleShadeAliasIdsBuffer.Dispose();
            CollectionWithShadesBuffer.Dispose();
            ColorAssignmentBuffer.Dispose();
            RecipeBuffer.Dispose();

            // These constructions must match the constructor's, including the shared capacity
            // constants, or a reset cache would behave differently from a new one.
            ProductBuffer = new BlockingCollection<ProductApiDto>(ProductBlockingCollectionBufferSize);
            CollectionBuffer = new BlockingCollection<CollectionApiDto>(CollectionBlockingCollectionBufferSize);
            ShadeBuffer = new BlockingCollection<ShadeApiDto>(ShadeBlockingCollectionBufferSize);
            ProductAliasIdsBuffer = new BlockingCollection<Guid>(ProductAliasIdsBlockingCollectionBufferSize);
            CollectionAliasIdsBuffer = new BlockingCollection<Guid>(CollectionAliasIdsBlockingCollectionBufferSize);
            SingleShadeBuffer = new BlockingCollection<SingleShadeAliasDetail>(SingleShadeBlockingCollectionBufferSize);
            SingleShadeAliasIdsBuffer = new BlockingCollection<Guid>(SingleShadeBlockingCollectionBufferSize);
            CollectionWithShadesBuffer = new BlockingCollection<CollectionWithShadesApiDto>(CollectionBlockingCollectionBufferSize);
            ColorAssignmentBuffer = new BlockingCollection<ColorAssignmentApiDto>(ColorAssignmentBlockingCollectionBufferSize);
            RecipeBuffer = new BlockingCollection<RecipeApiDto>(RecipeBlockingCollectionBufferSize);
        }

        /// <summary>
        /// Each single-buffer reset disposes and replaces only one queue, so one export stage can
        /// start over while the other buffers keep their contents; a caller that stored the old
        /// reference must read the property again.
        /// </summary>
        public void ResetShadeBuffer()
        {
            ShadeBuffer.Dispose();
            ShadeBuffer = new BlockingCollection<ShadeApiDto>(ShadeBlockingCollectionBufferSize);
        }

        public void ResetCollectionBuffer()
        {
            CollectionBuffer.Dispose();
            CollectionBuffer = new BlockingCollection<CollectionApiDto>(CollectionBlockingCollectionBufferSize);
        }

        public void ResetCollectionAliasIdBuffer()
        {
            CollectionAliasIdsBuffer.Dispose();
            CollectionAliasIdsBuffer = new BlockingCollection<Guid>(CollectionAliasIdsBlockingCollectionBufferSize);
        }

        public void ResetProductsBuffer()
        {
            ProductBuffer.Dispose();
            ProductBuffer = new BlockingCollection<ProductApiDto>(ProductBlockingCollectionBufferSize);
        }

        public void ResetSingleShadeBuffer()
        {
            SingleShadeBuffer.Dispose();
            SingleShadeBuffer = new BlockingCollection<SingleShadeAliasDetail>(SingleShadeBlockingCollectionBufferSize);
        }

        /// <summary>
        /// Uses the single-shade capacity, matching the constructor.
        /// </summary>
        public void ResetSingleShadeAliasIdBuffer()
        {
            SingleShadeAliasIdsBuffer.Dispose();
            SingleShadeAliasIdsBuffer = new BlockingCollection<Guid>(SingleShadeBlockingCollectionBufferSize);
        }

        public void ResetColorAssignmentBuffer()
        {
            ColorAssignmentBuffer.Dispose();
            ColorAssignmentBuffer = new BlockingCollection<ColorAssignmentApiDto>(ColorAssignmentBlockingCollectionBufferSize);
        }


        /// <summary>
        /// Uses the collection capacity, matching the constructor.
        /// </summary>
        public void ResetCollectionWithShadesBuffer()
        {
            CollectionWithShadesBuffer.Dispose();
            CollectionWithShadesBuffer = new BlockingCollection<CollectionWithShadesApiDto>(CollectionBlockingCollectionBufferSize);
        }

        public void ResetRecipeBuffer()
        {
            RecipeBuffer.Dispose();
            RecipeBuffer = new BlockingCollection<RecipeApiDto>(RecipeBlockingCollectionBufferSize);
        }
        #endregion PUBLIC METHODS
    }
}
