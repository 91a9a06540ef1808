/*
 * Client-side repository that moves entities of one type to and from a web API over HTTP. Every
 * request URI is built at call time from the current user's database connection and a base route
 * chosen once from the entity type. Saves run the save pipeline, post the serialized list, copy
 * returned timestamps back and reset tracking state. Reads deserialize a list and pass it through
 * MakeEntitiesReadyForUseInApp, which runs the load pipeline and resets tracking.
 * LoadSaveHandlerEnabled switches both pipelines off together.
 */
using System.ComponentModel;
using System.Net.Http;
using System.Net.Mime;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

/// <summary>
/// This is a GenericRepository WebApi repository
/// </summary>
public class EntityWebApiRepository<TEntity> : IEntityWebApiRepository<TEntity>
   where TEntity : class, ITrackable, INotifyPropertyChanged
{
   internal readonly ISavePipeline<TEntity> SaveHandler;
   internal readonly ILoadPipeline<TEntity> LoadHandler;

   private readonly IColibriHttpClient colibriHttpClient;
   private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;
   private readonly ISerializationService serializationService;
   private readonly IColibriLoggerSingleton logger;
   private readonly IDataMonitor monitor;
   private readonly string baseRoute;
   private readonly UriCreationService uriCreationService;
   private readonly IObjectFactory objectFactory;

   /// <inheritdoc />
   public EntityWebApiRepository(
      ISavePipeline<TEntity> saveHandler, 
      ILoadPipeline<TEntity> loadHandler,
      IColibriLoggerSingleton logger, 
      IDataMonitor monitor, 
      UriCreationService uriCreationService,
      IObjectFactory objectFactory, 
      ISerializationService serializationService, 
      IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
   {
      this.logger = logger;
      this.monitor = monitor;
      this.uriCreationService = uriCreationService;
      this.objectFactory = objectFactory;
      // The HTTP client is created once here and reused for every request this repository sends.
      colibriHttpClient = objectFactory.Create<IColibriHttpClient>();
      this.serializationService = serializationService;
      this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;

      // The base route depends only on TEntity, so it is resolved once and shared by every URI
      // built later.
      baseRoute = WebApiRoute.GetByEntityType(typeof(TEntity));

      SaveHandler = saveHandler;
      LoadHandler = loadHandler;
   }

   private Uri CreateRequestUri()
   {
      // The user state is resolved per call, so each request targets whichever connection is
      // current when it is made.
      var dbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
      return uriCreationService.CreateRequestUri(dbConnection, baseRoute);
   }

   ///<inheritdoc/>
   public Uri CreateRequestUriWithAdditionalPath(string additionalPath)
   {
      var dbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
      // Joins with a slash: "Save" becomes baseRoute/Save, and an id becomes baseRoute/ followed
      // by the guid text.
      return uriCreationService.CreateRequestUri(dbConnection, baseRoute + "/" + additionalPath);
   }



   ///<inheritdoc/>
   public async Task<int> SaveAsync(TEntity entity, CancellationToken cancellationToken)
   {
      // A single entity goes through the list overload, so it gets the same pipeline, timestamp
      // and tracking handling.
      return await SaveAsync(new List<TEntity> { entity }, cancellationToken).ConfigureAwait(false);
   }

   ///<inheritdoc/>
   public async Task<int> SaveAsync(IEnumerable<TEntity> entities, CancellationToken cancellationToken)
   {
      // Null returns 0 without sending a request, while an empty sequence is still posted.
      if (entities is null)
      {
         logger.Debug("Cannot save anything!");
         return 0;
      }
      // Copying enumerates the input once, so the pipeline, the serialized body and the timestamp
      // loop all see the same items in the same order.
      var entitiesList = new List<TEntity>(entities);

      if (LoadSaveHandlerEnabled)
      {
         // The pipeline runs before serialization, so whatever it changes is what gets sent.
         SaveHandler.Process(entitiesList);
      }

      var saveAsync = colibriHttpClient.PostAsync(CreateRequestUriWithAdditionalPath("Save"), Serialize(entitiesList), cancellationToken);
      // The monitor receives the request task before it is awaited, so it can observe the save
      // while it runs.
      monitor.MonitorSave(typeof(TEntity), saveAsync);

      using var response = await saveAsync.ConfigureAwait(false);
      var content = await httpResponseMessageInterpreter.ReadAsStringAsync(response, cancellationToken).ConfigureAwait(false);
      
      var saveResponse = serializationService.Deserialize<WebApiSaveResponse>(content, SerializationContext.WebApi);
      // Timestamps are matched by position: entity i gets TimeStamps[i], so the response must list
      // them in request order with at least one per entity. Deleted items are cleared only inside
      // this branch, so a response without timestamps leaves them in place.
      if (saveResponse.TimeStamps != null)
      {
         int i = 0;
         foreach (var e in entitiesList)
         {
            if (e is ITimeStamp stampEntity)
            {
               //TimeStamps Property. 
               stampEntity.TimeStamp = saveResponse.TimeStamps[i];
            }

            // The index advances for every entity, including ones without ITimeStamp, so it stays
            // aligned with the response list.
            i++;
            if (e as IDeletableRootEntity is { } dre)
            {
               dre.ClearAllDeletedItemsAfterSuccessfulSave();
            }
         }
      }
      // Tracking is reset for all saved entities whether or not timestamps came back.
      entityRecursion.SetTrackingStateToUnchanged(entitiesList);

      // The result is the server's count, not the number of entities sent.
      return saveResponse.Count;
   }

   #region GET commands

   public Task<IList<TEntity>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
   {
      var json = Serialize(filterSet);
      return InternalGetByFilterAsync(json, cancellationToken);
   }

   public Task<IList<TEntity>> InternalGetByFilterAsync<T>(T filterSet, CancellationToken cancellationToken) where T : FilterSet
   {
      var json = Serialize(filterSet);
      return InternalGetByFilterAsync(json, cancellationToken);
   }

   private async Task<IList<TEntity>> InternalGetByFilterAsync(string filterSet, CancellationToken cancellationToken)
   {
      // Filter queries are posted to the base route itself, the same route GetAllAsync reads with
      // GET.
      using var response = await colibriHttpClient.PostAsync(CreateRequestUri(), filterSet, cancellationToken).ConfigureAwait(false);
      var content = await httpResponseMessageInterpreter.ReadAsStringAsync(response, cancellationToken).ConfigureAwait(false);
      IList<TEntity> entities = DeserializeItems(content);
      MakeEntitiesReadyForUseInApp(entities);
      return entities;
   }

   /// <inheritdoc />
   public async Task<IList<TEntity>> GetAllAsync(CancellationToken cancellationToken)
   {
      using var response = await colibriHttpClient.GetAsync(CreateRequestUri(), cancellationToken).ConfigureAwait(false);
      var content = await httpResponseMessageInterpreter.ReadAsStringAsync(response, cancellationToken).ConfigureAwait(false);

      IList<TEntity> entities = DeserializeItems(content);
      MakeEntitiesReadyForUseInApp(entities);
      return entities;
   }

   /// <inheritdoc />
   public async Task<TEntity> GetSingleAsync(Guid id, CancellationToken cancellationToken)
   {
      var requestUri = CreateRequestUriWithAdditionalPath(id.ToString());
      using var response = await colibriHttpClient.GetAsync(requestUri, cancellationToken).ConfigureAwait(false);
      var content = await httpResponseMessageInterpreter.ReadAsStringAsync(response, cancellationToken).ConfigureAwait(false);

      // SingleOrDefault yields null for an empty list and throws when the response holds more than
      // one item.
      var entity = DeserializeItems(content).SingleOrDefault()!;

      // Only a found entity is prepared; null goes back to the caller as is.
      if (entity != null!)
      {
         MakeEntitiesReadyForUseInApp(new[] { entity });
      }
      return entity;
   }

   /// <inheritdoc />
   public async Task<int> DeleteAsync(Guid id, CancellationToken cancellationToken)
   {
      var requestUri = CreateRequestUriWithAdditionalPath(id.ToString());
      using var response = await colibriHttpClient.DeleteAsync(requestUri, cancellationToken).ConfigureAwait(false);
      return await httpResponseMessageInterpreter.ReadAsTypeAsync<int>(response, cancellationToken).ConfigureAwait(false);
   }

   #endregion

   #region GenericRepository

   /// <summary>
   /// Defaults to true; switching it off skips both pipelines but not the tracking reset or the
   /// clearing of deleted items on load.
   /// </summary>
   private bool loadSaveHandlerEnabled = true;
   public bool LoadSaveHandlerEnabled { get => loadSaveHandlerEnabled; set => loadSaveHandlerEnabled = value; }

   #endregion

   #region COUNT

   public Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken)
   {
      var json = Serialize(filterSet);
      return InternalCountAsync(json, cancellationToken);
   }

   public Task<int> InternalCountAsync<T>(T filterSet, CancellationToken cancellationToken) where T : FilterSet
   {
      var json = Serialize(filterSet);
      return InternalCountAsync(json, cancellationToken);
   }

   private async Task<int> InternalCountAsync(string filterSet, CancellationToken cancellationToken)
   {
      // Counts are posted with the serialized filter as body to baseRoute/PostCount, and the reply
      // is read back as an int.
      var uri = CreateRequestUriWithAdditionalPath("PostCount");
      using var response = await colibriHttpClient.PostAsync(uri, filterSet, cancellationToken).ConfigureAwait(false);
      return await httpResponseMessageInterpreter.ReadAsTypeAsync<int>(response, cancellationToken).ConfigureAwait(false);
   }

   public async Task<IList<TEntity>> PostAsync(object parameter, string actionUrl, CancellationToken cancellationToken)
   {
      // actionUrl is appended to the base route, and the parameter is serialized with the same web
      // API context as entities.
      var uri = CreateRequestUriWithAdditionalPath(actionUrl);
      using var response = await colibriHttpClient.PostAsync(uri, Serialize(parameter), cancellationToken).ConfigureAwait(false);
      var content = await httpResponseMessageInterpreter.ReadAsStringAsync(response, cancellationToken).ConfigureAwait(false);

      IList<TEntity> entities = DeserializeItems(content);
      MakeEntitiesReadyForUseInApp(entities);
      return entities;
   }
   #endregion

   private void MakeEntitiesReadyForUseInApp(IList<TEntity> entities)
   {
      // The load pipeline and the clearing of deleted items run before tracking is reset, so the
      // reset comes after their changes. Convenience properties are set last, on entities already
      // marked unchanged.
      if (LoadSaveHandlerEnabled)
      {
         LoadHandler.Process(entities);
      }

      foreach (var entity in entities)
      {
         //DeletedItems Property
         (entity as IDeletableRootEntity)?.ClearAllDeletedItemsAfterSuccessfulSave();
      }
      entityRecursion.SetTrackingStateToUnchanged(entities); //Tracking Property

      foreach (var entity in entities)
      {
         if (entity is IHasConvenienceProperties convenientEntity)
         {
            //Convenience Properties
            convenientEntity.SetConvenienceProperties();
         }
      }
   }

   /// <summary>
   /// One instance serves every call on this repository for resetting tracking state.
   /// </summary>
   private readonly EntityRecursion<TEntity> entityRecursion = new();


   private string Serialize(object o)
   {
      return serializationService.Serialize(o, SerializationContext.WebApi);
   }

   private List<TEntity> DeserializeItems(string json)
   {
      // Every read path deserializes a list of TEntity, even GetSingleAsync, which then takes its
      // single element.
      return serializationService.Deserialize<List<TEntity>>(json, SerializationContext.WebApi);
   }
}
