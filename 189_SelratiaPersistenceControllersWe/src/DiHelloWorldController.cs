/*
 * Serves anonymous GET endpoints that show dependency injection is working: each call builds a
 * fixed Example object, serializes it through the injected ISerializationService and returns it
 * together with the requested id.
 */
using System.Runtime.Serialization;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Route("api/DiHelloWorld")]
    public class DiHelloWorldController : ControllerBase
    {
        private readonly ISerializationService serializationService;

        public DiHelloWorldController(ISerializationService serializationService)
        {
            this.serializationService = serializationService;
        }

        /// <summary>
        /// Anonymous, so it also answers requests that carry no credentials.
        /// </summary>
        [HttpGet]
        [AllowAnonymous]
        public ActionResult<DiHelloWorld> GetHelloWorld()
        {
            // The route without an id uses an empty string as the id.
            return new ActionResult<DiHelloWorld>(CreateDiHelloWorld(""));
        }

        [HttpGet("{id}")]
        [AllowAnonymous]
        public ActionResult<DiHelloWorld> GetHelloWorldId(string id)
        {
            return new ActionResult<DiHelloWorld>(CreateDiHelloWorld(id));
        }

        private DiHelloWorld CreateDiHelloWorld(string id)
        {
            // BlobDeblob selects the serialization context used for the embedded object.
            return new DiHelloWorld { Id = id, SerializedObject = serializationService.Serialize(Example.Create(), SerializationContext.BlobDeblob) };
        }
    }

   /// <summary>
   /// As a data contract, only the DataMember properties are serialized.
   /// </summary>
   [DataContract]
   public class DiHelloWorld
   {
       [DataMember]
       public string Id { get; set; }

       [DataMember]
       public string SerializedObject { get; set; }
   }

   public class Example
   {
       public string Name { get; set; }
       /// <summary>
       /// Always returns the same Name, so responses differ only by id.
       /// </summary>
       public static Example Create()
       {
           return new Example { Name = "DependencyInjection" };
       }
   }
}
