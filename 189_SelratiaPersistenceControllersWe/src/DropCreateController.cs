/*
 * Exposes endpoints that rebuild or delete the database through IDbDropCreator. The Put action
 * runs the rebuild on the thread pool and turns the outcome into a status code, while Delete lets
 * exceptions from IDbDropCreator reach the caller.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Route("api/DropCreate")]
    [Authorize]
    public class DropCreateController : ControllerBase
    {
        private readonly IDbDropCreator dbCreator;

        public DropCreateController(IDbDropCreator creator)
        {
            dbCreator = creator;
        }

        [HttpGet]
        public void GetDropCreate(CancellationToken cancellationToken)
        {
        }

        [HttpPut("Complex")]
        public async Task<HttpResponseMessage> PutDropCreateAsync(bool fillInitialData, CancellationToken cancellationToken) 
        {
            try
            {
                // An invalid model state is answered with 403 before any database work is
                // attempted.
                if (!ModelState.IsValid)
                {
                    return new HttpResponseMessage(HttpStatusCode.Forbidden);
                }
                
                // The synchronous Create call is moved to the thread pool so the action can await
                // it.
                await Task.Run(() =>
                {
                    // Always passes true as the first argument; fillInitialData is taken from the
                    // request.
                    dbCreator.Create(true, fillInitialData);
                });
            }
            catch (Exception)
            {
                // Any exception becomes a 500 response without being logged or rethrown.
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }
            return new HttpResponseMessage(HttpStatusCode.Created);
        }

        [HttpDelete("DeleteDropCreate")]
        public async Task<HttpResponseMessage> DeleteDropCreateAsync(CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                // Unlike the Put action, exceptions from Delete are not caught here.
                dbCreator.Delete();
            });
            return new HttpResponseMessage(HttpStatusCode.Created);
        }
    }
}
