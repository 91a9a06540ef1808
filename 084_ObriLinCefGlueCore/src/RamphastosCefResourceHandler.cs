using Newtonsoft.Json;
using ObriLin.CefGlue.Core.Parameters;
using ObriLin.Core;
using ObriLin.Core.ApiBridge;
using ObriLin.Core.Commands;
using ObriLin.Core.Configuration;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Files;
using ObriLin.Core.MediaType;
using ObriLin.Core.Routing;
using ObriLin.Core.Sync;
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Core.Threading;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xilium.CefGlue;
using RamphastosLogging = ObriLin.Core.Logging.RamphastosLogging;

namespace ObriLin.CefGlue.Core
{
	/// <summary>
	/// This class handles http requests originating from the application and will try to resolve these request with the
	/// <see cref="RamphastosRequestHandler"/> class or the <see cref="RoutingHandler"/> class.
	/// </summary>
	internal class RamphastosCefResourceHandler : CefResourceHandler
	{
		/// <summary>
		/// The logger used to log debug messages.
		/// </summary>
		private static readonly ObriLin.Core.Logging.IRamphastosLogger Logger = RamphastosLogging.GetLogger<RamphastosCefResourceHandler>();

		/// <summary>
		/// The <see cref="CefGlueParser"/> instance used to parse JSON objects to CS-Commands.
		/// </summary>
		private static readonly IRamphastosParser Parser = new CefGlueParser();

		/// <summary>
		/// This is the url to the CefGlue bridge to execute commands.
		/// </summary>
		public const string CefGlueBridgeUrlExecuteCommand = "ramphastos/CefGlueBridge/executeCommand";

		/// <summary>
		/// This is the url to the CefGlue bridge to execute commands in the second version, which will introduce something
		/// like request-response behavior.
		/// </summary>
		public const string CefGlueBridgeUrlExecuteCommandV2 = "ramphastos/CefGlueBridge/executeCommandV2";

		/// <summary>
		/// This is the url to the CefGlue bridge to apply a jsondiffpatch object as model-diff.
		/// </summary>
		public const string CefGlueBridgeUrlApplyClientDiff = "ramphastos/CefGlueBridge/applyClientDiff";

		/// <summary>
		/// This is the url to the CefGlue bridge to update routings if the pushState in HTML5 history API is used.
		/// </summary>
		public const string CefGlueBridgeUrlUpdateRoutingUrlFromClient = "ramphastos/CefGlueBridge/updateRoutingUrlFromClient";

		/// <summary>
		/// This is the url to the CefGlue bridge to request a total view model resync.
		/// </summary>
		public const string CefGlueBridgeUrlRequestResync = "ramphastos/CefGlueBridge/requestResync";

		/// <summary>
		/// This is the url to the CefGlue bridge to upload files.
		/// </summary>
		public const string CefGlueBridgeUrlUploadFile = "ramphastos/CefGlueBridge/uploadFile";

		/// <summary>
		/// This is the url to the CefGlue bridge to download files.
		/// </summary>
		public const string CefGlueBridgeUrlDownloadFile = "ramphastos/CefGlueBridge/downloadFile/";

		/// <summary>
		/// This is the url to the CefGlue bridge to request the return of a html snapshot.
		/// </summary>
		public const string CefGlueBridgeUrlReturnHtmlDomSnapShot = "ramphastos/CefGlueBridge/returnHtmlDomSnapShot";

		/// <summary>
		/// This is the url to the CefGlue bridge to update the focus state.
		/// </summary>
		public const string CefGlueBridgeUrlUpdateHasFocus = "ramphastos/CefGlueBridge/updateHasFocus";

		/// <summary>
		/// This is the url to the CefGlue bridge to bootstrap Ramphastos.
		/// </summary>
		public const string CefGlueBridgeUrlBootstrap = "ramphastos/ramphastosBootstrap";

		/// <summary>
		/// Contains the response as bytes. May throw an exception otherwise.
		/// </summary>
		protected byte[] ResponseData;

		/// <summary>
		/// The exception containing the error which occured while retrieving the response data.
		/// </summary>
		protected Exception Exception;

		/// <summary>
		/// The mime type of the response from the backend.
		/// </summary>
		protected string MediaType;

		/// <summary>
		/// The current read position within the response data.
		/// </summary>
		private int pos;

		/// <summary>
		/// Indicates if cross origin headers are added to the response.
		/// </summary>
		protected bool AllowCrossOrigin;

		/// <summary>
		/// Indicates the name of a file to be download.
		/// </summary>
		private string headerFilename;

		/// <summary>
		/// This is the application url that should be translated internally.
		/// </summary>
		private readonly string applicationUrl;

		/// <summary>
		/// The custom index file extender used to modify the index file.
		/// </summary>
		private readonly IRamphastosIndexFileExtender customIndexFileExtender;

		/// <summary>
		/// The <see cref="IRamphastosController"/> instance bound to this <see cref="CefGlueRamphastosWebView"/> instance.
		/// </summary>
		protected readonly IRamphastosController RamphastosController;

		/// <summary>
		/// The <see cref="JsonDiffPatchSyncClient"/> used to apply diffs of the view model.
		/// </summary>
		private readonly JsonDiffPatchSyncClient syncClient;

		/// <summary>
		/// Instantiates this <see cref="RamphastosCefResourceHandler"/>.
		/// </summary>
		/// <param name="applicationUrl">The application url that should be translated internally.</param>
		/// <param name="ramphastosController">The <see cref="IRamphastosController"/> instance bound to this <see cref="CefGlueRamphastosWebView"/> instance.</param>
		public RamphastosCefResourceHandler(string applicationUrl, IRamphastosController ramphastosController)
		{
			// Stored as given and used as a plain prefix, so a trailing slash must match the way
			// request URLs are formed.
			this.applicationUrl = applicationUrl;
			RamphastosController = ramphastosController;
			customIndexFileExtender = new RamphastosCefGlueRequestHandler();
			// The sync client is fetched once here; the apply-diff, routing, resync and focus
			// endpoints all use this one instance.
			syncClient = ramphastosController.GetSyncClient<JsonDiffPatchSyncClient>();
		}

		/// <summary>
		/// Overriden to handle the request on CefGlue's IO-thread.
		/// </summary>
		/// <param name="request">The CefGlue request.</param>
		/// <param name="callback">The CefGlue callback.</param>
		/// <param name="handleRequest">Indicates if the request should be handled at all.</param>
		protected override bool Open(CefRequest request, out bool handleRequest, CefCallback callback)
		{
			// Requests outside the application URL get an empty body and handleRequest false, so
			// they are reported as opened but not served by this handler.
			if (!request.Url.StartsWith(applicationUrl))
			{
				ResponseData = new byte[] { };
				callback.Continue();
				handleRequest = false;
				return true;
			}

			// Everything after the application URL prefix is compared against the bridge
			// constants, so these constants must not start with a slash.
			var url = request.Url.Substring(applicationUrl.Length);
			try
			{
				if (url == CefGlueBridgeUrlExecuteCommand)
				{
					if (request.PostData != null)
					{
						// A large body can arrive as several post elements, so all of them are
						// decoded and joined before the JSON is parsed.
						var arr = request
							.PostData
							.GetElements()
							.Select(i => i.GetBytes())
							.Select(i => Encoding.UTF8.GetString(i))
							.ToArray();
						var json = string.Join("", arr);
						var parameters = JsonConvert.DeserializeObject<CommandExecutionParameters>(json);
						RamphastosController.ExecuteCommand(
							parameters.CommandId,
							parameters.Parameters,
							Parser);

						// The warning is written only after the command has run, so a split body
						// is still executed.
						if (request.PostData.Count > 1)
						{
							Logger.Warn($"Your executeCommand data exceeded the size of one chunk of Data, please consider refactoring the update mechanism of this object: {json}");
						}
					}
					else
					{
						throw new Exception($"Reading postData from HTTP request to execute command failed!");
					}

					ResponseData = new byte[] { };
					callback.Continue();
					handleRequest = true;
					return true;
				}

				if (url == CefGlueBridgeUrlExecuteCommandV2)
				{
					if (request.PostData != null)
					{
						var arr = request
							.PostData
							.GetElements()
							.Select(i => i.GetBytes())
							.Select(i => Encoding.UTF8.GetString(i))
							.ToArray();
						var json = string.Join("", arr);
						var V2RequestParameters = JsonConvert.DeserializeObject<RamphastosCommandV2ExecuteModel>(json);
						
						if (request.PostData.Count > 1)
						{
							Logger.Warn($"Your applyClientDiff data exceeded the size of one chunk of Data, please consider refactoring the update mechanism of this object: {json}");
						}
						
						// The IO thread blocks here until the command finishes, because the
						// response bytes must exist before the callback continues.
						var resultTask = RamphastosController.ExecuteCommandV2(V2RequestParameters, CancellationToken.None);
						resultTask.Wait();

						// A null result falls through to the empty response below rather than
						// producing an error.
						if (resultTask.Result != null)
						{
							ResponseData = RamphastosRequestHandler.GetBytes(resultTask.Result);
							
							callback.Continue();
							handleRequest = true;
							return true;
						}
					}
					else
					{
						throw new Exception($"Reading postData from HTTP request to forward ClientPropertyChanged event failed!");
					}

					ResponseData = new byte[] { };
					callback.Continue();
					handleRequest = true;
					return true;
				}
				
				if (url == CefGlueBridgeUrlApplyClientDiff)
				{
					if (request.PostData != null)
					{
						var arr = request
							.PostData
							.GetElements()
							.Select(i => i.GetBytes())
							.Select(i => Encoding.UTF8.GetString(i))
							.ToArray();
						var json = string.Join("", arr);
						var parameters = JsonConvert.DeserializeObject<ApplyDiffParameters>(json);
						// The delta is wrapped before the size check, so invalid delta text throws
						// before anything is logged or applied.
						var jsonDelta = new JsonDiffPatchDelta(parameters.Delta);
						if (request.PostData.Count > 1)
						{
							Logger.Warn($"Your applyClientDiff data exceeded the size of one chunk of Data, please consider refactoring the update mechanism of this object: {json}");
						}

						syncClient.ApplyClientDiff(parameters.RamphastosPath, jsonDelta, null);
					}
					else
					{
						throw new Exception($"Reading postData from HTTP request to forward ClientPropertyChanged event failed!");
					}

					ResponseData = new byte[] { };
					callback.Continue();
					handleRequest = true;
					return true;
				}

				if (url == CefGlueBridgeUrlUpdateRoutingUrlFromClient)
				{
					// Only a single post element is accepted here; a body split into chunks is
					// rejected with an exception.
					if (request.PostData != null && request.PostData.Count == 1)
					{
						var bytes = request.PostData.GetElements()[0].GetBytes();
						var parameters = JsonConvert.DeserializeObject<UpdateRoutingParameter>(Encoding.UTF8.GetString(bytes));
						syncClient.UpdateRoutingUrlFromClient(parameters.RoutingUrl);
					}
					else
					{
						throw new Exception($"Reading postData from HTTP request to forward ClientPropertyChanged event failed!");
					}

					ResponseData = new byte[] { };
					callback.Continue();
					handleRequest = true;
					return true;
				}

				if (url == CefGlueBridgeUrlRequestResync)
				{
					if (request.PostData != null && request.PostData.Count == 1)
					{
						var bytes = request.PostData.GetElements()[0].GetBytes();
						var parameters = JsonConvert.DeserializeObject<RequestResyncParameter>(Encoding.UTF8.GetString(bytes));
						syncClient.ResyncViewModel(parameters.RamphastosPath);
					}
					else
					{
						throw new Exception($"Reading postData from HTTP request to forward ClientPropertyChanged event failed!");
					}

					ResponseData = new byte[] { };
					callback.Continue();
					handleRequest = true;
					return true;
				}

				if (url == CefGlueBridgeUrlUploadFile)
				{
					// Each file takes two elements, a header part followed by a file part, plus
					// one trailing element. Three elements is the smallest upload that carries one
					// file.
					if (request.PostData != null && request.PostData.Count >= 3)
					{
						var headerMap = request.GetHeaderMap();
						var ramphastosPath = headerMap.Get("ramphastosPath");
						var fileLoaderFunction = headerMap.Get("fileLoaderFunction");
						var elements = request.PostData.GetElements();

						// The trailing element is left out of the count, for example 5 elements
						// hold (5 - 1) / 2 = 2 files.
						var fileLoadResults = new List<FileLoadResult>((elements.Length - 1) / 2);
						var streams = new List<Stream>((elements.Length - 1) / 2);

						// Extract all file streams, each file is described by two elements.
						for (int i = 0; i < elements.Length - 1; i += 2)
						{
							var bytesOfFilenameElement = elements[i].GetBytes();
							var stringOfFilenameElement = Encoding.UTF8.GetString(bytesOfFilenameElement);
							// If the header has no filename, the group is empty and the file is
							// passed on with an empty name.
							var filename = Regex.Match(stringOfFilenameElement, "filename=\"([^;=\n]*)\"").Groups[1].ToString();
							// The file part refers to a file on disk rather than inline bytes,
							// which is why a non-zero byte count is only logged and not used.
							var filestreamPath = elements[i + 1].GetFile();
							var filestreamPathBytesCount = elements[i + 1].BytesCount;

							// Some validation here, this case should never happen.
							if (filestreamPathBytesCount != 0)
							{
								RamphastosLogging.GetLogger(typeof(RamphastosCefResourceHandler)).Warn($"There is formdata included in the post where i didn't expect it. Please check.");
							}

							// Copying the file into a memory stream.
							var memoryStream = new MemoryStream();
							using (var filestream = File.OpenRead(filestreamPath))
							{
								filestream.CopyTo(memoryStream);
								// The position is reset so the controller reads the copy from the
								// start.
								memoryStream.Position = 0;
							}

							streams.Add(memoryStream);
							var fileLoadResult =
								new FileLoadResult(
									filename,
									memoryStream);
							fileLoadResults.Add(fileLoadResult);
						}

						// The streams are closed after this call returns, so the controller must
						// read them synchronously and must not keep them.
						RamphastosController.UploadFile(ramphastosPath, fileLoaderFunction, fileLoadResults);

						// Disposing the filestreams since the controller does not have a way to take over
						// control of the filestreams.
						foreach (var stream in streams)
						{
							stream.Dispose();
						}
					}
					else
					{
						throw new Exception($"Reading postData from HTTP request to forward ClientPropertyChanged event failed!");
					}
					ResponseData = new byte[] { };
					callback.Continue();
					handleRequest = true;
					return true;
				}

				// This is an exact match against a constant that ends in a slash, so a URL with
				// anything after the slash does not reach this branch.
				if (url == CefGlueBridgeUrlDownloadFile)
				{
					var headerMap = request.GetHeaderMap();
					var ramphastosPath = headerMap.Get("ramphastosPath");
					var fileProviderFunction = headerMap.Get("fileProviderFunction");

					var fileProviderResult = RamphastosController.DownloadFile(ramphastosPath, fileProviderFunction);

					ResponseData = RamphastosRequestHandler.GetBytes(fileProviderResult.Filestream);
					// The text after the last dot picks the MIME type; a name without a dot passes
					// the whole name in.
					string fileextension = fileProviderResult.Filename.Split('.').Last();
					MediaType = MimeTypeMap.GetMimeType(fileextension);
					// Setting this makes GetResponseHeaders add a content-disposition attachment
					// header.
					headerFilename = fileProviderResult.Filename;
					callback.Continue();
					handleRequest = true;
					return true;
				}

				if (url == CefGlueBridgeUrlReturnHtmlDomSnapShot)
				{
					if (request.PostData != null && request.PostData.Count >= 1)
					{
						var parameters = JsonConvert.DeserializeObject<ReturnHtmlDomSnapshotParameters>(GetPostData(request));
						// The Id must be in Guid format, otherwise the Guid constructor throws and
						// the request ends with status 500.
						RamphastosController.ReturnHtmlDomSnapShot(new Guid(parameters.Id), parameters.Chunck, parameters.NumChuncks, parameters.Html);
					}
					else
					{
						throw new Exception($"Reading postData from HTTP request to forward Html DOM snapshot failed!");
					}

					ResponseData = new byte[] { };
					callback.Continue();
					handleRequest = true;
					return true;
				}
				
				if (url == CefGlueBridgeUrlUpdateHasFocus)
				{
					if (request.PostData != null && request.PostData.Count == 1)
					{
						var bytes = request.PostData.GetElements()[0].GetBytes();
						var parameters = JsonConvert.DeserializeObject<UpdateHasFocusParameter>(Encoding.UTF8.GetString(bytes));
						syncClient.SetHasFocus(parameters.HasFocus);
					}
					else
					{
						throw new Exception($"Reading postData from HTTP request to forward to updateHasFocus has failed!");
					}

					ResponseData = new byte[] { };
					callback.Continue();
					handleRequest = true;
					return true;
				}

				if (url == CefGlueBridgeUrlBootstrap)
				{
					var ramphastosConfig = new RamphastosBootstrapConfig();
					ResponseData = RamphastosRequestHandler.GetBytes(ramphastosConfig);
					MediaType = "application/json";
					
					callback.Continue();
					handleRequest = true;
					return true;
				}

				// Static content is tried first, then the API bridge, and only then routing with
				// the index page as the fallback, so an API path that matches a static resource
				// never reaches the API.
				if (!RamphastosRequestHandler.HandleRequest(url, out ResponseData, out MediaType, customIndexFileExtender, RamphastosController.WindowModel))
				{
					if (TryHandleApiCall(request, url, out var apiResponse))
					{
						ResponseData = RamphastosRequestHandler.GetBytes(apiResponse.ResponseStream);
						MediaType = apiResponse.MediaType;
						callback.Continue();
						handleRequest = true;
						return true;
					}

					RoutingHandler.Route(RamphastosController.WindowModel, url);
					RamphastosRequestHandler.CreateIndexResponse(out ResponseData, out MediaType, RamphastosController.WindowModel, customIndexFileExtender);
				}
			}
			catch (Exception ex)
			{
				// Storing the exception switches the headers to status 500; the response body
				// carries the message only.
				Exception = ex;
				ResponseData = RamphastosRequestHandler.GetBytes(ex.Message);

				RamphastosLogging
					.GetLogger(typeof(RamphastosCefResourceHandler))
					.Error($"Exception while trying to handle request url  '{url}'", ex);
			}

			callback.Continue();
			handleRequest = true;

			return true;
		}

		/// <summary>
		/// Tries to handle requests targeting the internal api server.
		/// </summary>
		/// <param name="request">The request send by the web application.</param>
		/// <param name="apiCall">The URL path (whitout leading slashes).</param>
		/// <param name="apiResponse">The response which will be returned if the result is true.</param>
		/// <returns>True on success, otherwise false.</returns>
		protected bool TryHandleApiCall(CefRequest request, string apiCall, out ApiResponse apiResponse)
		{
			// An unknown HTTP method skips the API bridge completely, and the caller then falls
			// back to routing.
			if (TryParseRequestType(request, out RequestType requestType))
			{
				RequestData requestData;
				if (request.PostData != null && request.PostData.Count >= 1)
				{
					requestData = new RequestData(GetPostData(request));
				}
				else
				{
					requestData = null;
				}

				if (RamphastosConfig.ApiBridgeConfig.HandleApiCall(apiCall, requestType, requestData, out apiResponse))
				{
					return true;
				}
			}

			apiResponse = null;
			return false;
		}

		/// <summary>
		/// Overriden to return response metadata to the CefGlue framework.
		/// </summary>
		/// <param name="response">The CefGlue response.</param>
		/// <param name="responseLength">The length of response content data.</param>
		/// <param name="redirectUrl">A URl for redirection.</param>
		protected override void GetResponseHeaders(CefResponse response, out long responseLength, out string redirectUrl)
		{
			// Both branches reuse MediaType, which may still be null when the request failed
			// before it was set.
			if (Exception == null)
			{
				response.MimeType = MediaType;
				response.Status = 200;
				response.StatusText = "OK";
			}
			else
			{
				response.MimeType = MediaType;
				response.Status = 500;
				response.StatusText = "Internal Error";
			}

			var headers = new NameValueCollection(StringComparer.InvariantCultureIgnoreCase);

			if (AllowCrossOrigin)
			{
				// The CORS headers allow only this fixed origin, and only when AllowCrossOrigin is
				// set.
				headers.Add("Access-Control-Allow-Origin", "http://www.ramphastos.ramphastos");
				headers.Add("Access-Control-Allow-Credentials", "true");
				headers.Add("Access-Control-Allow-Headers", "Origin, Content-Type, Accept");
			}

			if (headerFilename != null)
			{
				headers.Add("content-disposition", "attachment; filename=\"" + headerFilename + "\"");
			}

			response.SetHeaderMap(headers);
			// The length must match ResponseData, because ReadResponse streams exactly these
			// bytes.
			responseLength = ResponseData.Length;
			redirectUrl = null;
		}

		/// <summary>
		/// Overriden to skip response data. No bytes are skipped.
		/// </summary>
		/// <param name="bytesToSkip">The number of bytes to skip.</param>
		/// <param name="bytesSkipped">The number of bytes skipped, always zero.</param>
		/// <param name="callback">The CefGlue skip callback.</param>
		/// <returns>Always <c>true</c>.</returns>
		protected override bool Skip(
			long bytesToSkip,
			out long bytesSkipped,
			CefResourceSkipCallback callback)
		{
			// Skipping is not supported; reporting zero bytes makes CEF keep reading from the
			// current position.
			bytesSkipped = 0;
			callback.Continue(bytesSkipped);
			return true;
		}

		/// <summary>
		/// Overriden for asynchronousl reading, or returning <c>false</c> to stop reading and automatically call
		/// <c>Cancel()</c>.
		/// </summary>
		/// <param name="response">A CefGlue response.</param>
		/// <param name="bytesToRead">Number of bytes waiting to be read.</param>
		/// <param name="bytesRead">Number of bytes read.</param>
		/// <param name="callback">The CefGlue callback.</param>
		/// <returns>Returns <c>true</c> on success.</returns>
		protected override bool Read(Stream response, int bytesToRead, out int bytesRead, CefResourceReadCallback callback)
		{
			// Not used since we're processing request synchronously
			// by starting continuation. So just dispose a callback.
			bytesRead = -1;
			// Returning false here sends all reading through ReadResponse.
			callback.Dispose();

			return false;
		}

		/// <summary>
		/// Overriden for synchronous response handling.
		/// </summary>
		/// <param name="response">The stream the response data is written to.</param>
		/// <param name="bytesToRead">The maximum number of bytes to write.</param>
		/// <param name="bytesRead">The number of bytes written.</param>
		/// <param name="callback">The CefGlue callback.</param>
		/// <returns>Returns <c>true</c> on success.</returns>
		[Obsolete]
		protected override bool ReadResponse(Stream response, int bytesToRead, out int bytesRead, CefCallback callback)
		{
			// Returning false with zero bytes read tells CEF the response is complete. An empty
			// ResponseData ends the read at once.
			if (bytesToRead == 0 || pos >= ResponseData.Length)
			{
				bytesRead = 0;
				return false;
			}
			if (bytesToRead + pos > ResponseData.Length)
			{
				// The last read is clamped, for example 100 bytes left with a 4096-byte buffer
				// writes 100.
				bytesToRead = ResponseData.Length - pos;
			}

			response.Write(ResponseData, pos, bytesToRead);
			pos += bytesToRead;
			bytesRead = bytesToRead;

			return true;
		}

		/// <summary>
		/// Overriden to cancel processing requests.
		/// </summary>
		protected override void Cancel()
		{
		}

		/// <summary>
		/// Returns the content of the request as string.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>The content.</returns>
		protected string GetPostData(CefRequest request)
		{
			if (request.PostData != null && request.PostData.Count >= 1)
			{
				var builder = new StringBuilder();
				for (var i = 0; i < request.PostData.Count; i++)
				{
					// The elements are fetched again on each pass; chunks are decoded one at a
					// time, so a multi-byte character split across two chunks would not decode
					// correctly.
					var bytes = request.PostData.GetElements()[i].GetBytes();
					builder.Append(Encoding.UTF8.GetString(bytes));
				}

				return builder.ToString();
			}

			return null;
		}

		/// <summary>
		/// Retrieves the <see cref="RequestType"/> of the specified <see cref="CefRequest"></see>.
		/// </summary>
		/// <param name="request">The request send by the web application.</param>
		/// <param name="requestType">The parsed request type.</param>
		/// <returns>True if parsing successed, otherwise false.</returns>
		protected bool TryParseRequestType(CefRequest request, out RequestType requestType)
		{
			// The method names are matched exactly and case-sensitively.
			if (request.Method == "HEAD")
			{
				requestType = RequestType.Head;
				return true;
			}

			if (request.Method == "GET")
			{
				requestType = RequestType.Get;
				return true;
			}

			if (request.Method == "POST")
			{
				requestType = RequestType.Post;
				return true;
			}

			if (request.Method == "PUT")
			{
				requestType = RequestType.Put;
				return true;
			}

			if (request.Method == "PATCH")
			{
				requestType = RequestType.Patch;
				return true;
			}

			if (request.Method == "DELETE")
			{
				requestType = RequestType.Delete;
				return true;
			}

			if (request.Method == "CONNECT")
			{
				requestType = RequestType.Connect;
				return true;
			}

			if (request.Method == "OPTIONS")
			{
				requestType = RequestType.Options;
				return true;
			}

			if (request.Method == "TRACE")
			{
				requestType = RequestType.Trace;
				return true;
			}

			requestType = RequestType.Unknown;
			return false;
		}
	}

	/// <summary>
	/// This resource handler return http status code 200 on ANY (also unknown) requests.
	/// This is a test implementation that shouldn't be used for production code.
	/// </summary><inheritdoc />
	internal class RamphastosCefEmptyResourceHandler : RamphastosCefResourceHandler
	{
		/// <summary>
		/// Instantiates this <see cref="RamphastosCefResourceHandler"/>.
		/// </summary>
		public RamphastosCefEmptyResourceHandler(string applicationUrl, IRamphastosController ramphastosController) : base(applicationUrl, ramphastosController)
		{
			// Nothing to do here.
		}

		/// <summary>
		/// Overriden to process request synchronously on CefGlue's UI thread.
		/// </summary>
		/// <param name="request">The rquest.</param>
		/// <param name="callback">The callback.</param>
		[Obsolete]
		protected override bool ProcessRequest(CefRequest request, CefCallback callback)
		{
			// Any request gets an empty body with status 200, which FakeResult uses to silence a
			// blocked cross-domain call.
			ResponseData = new byte[] { };
			callback.Continue();
			return true;
		}
	}
}
